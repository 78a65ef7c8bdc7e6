/*
 * Choice node that grants a random amount of money, computed once at start so the shown text and
 * the granted amount agree.
 */
using System;

namespace IL
{
    public class ChoiceNode_不劳而获 : ChoiceNodeView
    {
        protected override string Content => string.Format("金钱+{0}", addMoney);

        protected override string FirstButtonText => "选择";

        int addMoney;
        public override void OnStart()
        {
            // Grows with section index and shrinks with difficulty, then varies by ±20%.
            // SectionIndex 6 at DifficultLevelNormal 0 gives (1 + 1) * 35 = 70 before the random
            // factor.
            float money = ((GameData.SectionIndex - 1) / 5.0f + 1) * 35 * (1 - GameData.DifficultLevelNormal / 2f);
            money *= UnityEngine.Random.Range(0.8f, 1.2f);
            addMoney = GameUtils.OnObtainMoney((int)money);
            // Must run after addMoney is set, because the base reads Content to fill the text.
            base.OnStart();
        }

        protected override async void OnFirstButtonClick()
        {
            GameData.AddMoney(addMoney);
            await ExitAndEnterNextLevel();
        }
    }
}
