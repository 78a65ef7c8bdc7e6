/*
 * Choice node that leaves the level, opens the card shop dialog, and enters the next level from
 * the shop's done callback.
 */
namespace IL
{
    public class ChoiceNode_卡牌商店 : ChoiceNodeView
    {
        protected override string Content => "花费金钱购买卡牌";

        protected override string FirstButtonText => "购买";

        protected override async void OnFirstButtonClick()
        {
            await ExitCurrentLevel();
            Dialog_CardShop.Create().SetOnDoneAction(() =>
            {
                EnterNextLevel();
            });
        }
    }
}
