/*
 * Choice node that trades half of maximum patience for four copies of one card, with a second
 * button that opens that card's info dialog.
 */
using SelroVan;

namespace IL
{
    public class ChoiceNode_不屈不挠 : ChoiceNodeView
    {
        protected override string Content => "获得4张<" + GameUtils.OnObtainCard("坚强不屈") + ">卡牌，耐心上限值减少50%。";

        protected override string FirstButtonText => "选择";

        protected override bool ShowSecondButton => true;

        protected override string SecondButtonText => "查看卡牌:<" + GameUtils.OnObtainCard("坚强不屈") + ">";
        protected override async void OnFirstButtonClick()
        {
            await ExitCurrentLevel();
            // Half the current maximum is rounded and subtracted. For example, 45 becomes 45 - 22
            // = 23, because RoundToInt(22.5) rounds to the even 22.
            GameData.AddPatienceMax(-UnityEngine.Mathf.RoundToInt(GameData.PatienceMax * 0.5f));
            for (int i = 0; i < 4; i++)
            {
                // Each copy is made and animated before it joins AllCards, one at a time.
                Card card = GameManager.Ins.CardLister.GetCopiedCard(GameUtils.OnObtainCard("坚强不屈"));
                await CardAnimateLayer.Create().AddNewCard(card);
                GameData.AllCards.Add(card);
            }
            await EnterNextLevel();
        }
        protected override void OnSecondButtonClick()
        {
            Dialog_CardInfo.Create().SetCard(GameUtils.OnObtainCard("坚强不屈"));
        }
    }
}
