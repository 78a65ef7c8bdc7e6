/*
 * Choice node that restores patience in proportion to maximum patience, giving less at higher
 * difficulty.
 */
using UnityEngine;

namespace IL
{
    public class ChoiceNode_休息片刻 : ChoiceNodeView
    {
        protected override string Content => string.Format("耐心+{0}", addPatience);

        protected override string FirstButtonText => "休息";

        /// <summary>
        /// Recomputed on each read. For example, PatienceMax 50 at DifficultLevelNormal 0 gives
        /// RoundToInt(14) = 14.
        /// </summary>
        int addPatience => GameUtils.OnAddPatience(Mathf.RoundToInt(GameData.PatienceMax * 0.28f * (1 - GameData.DifficultLevelNormal / 2f)));

        protected override async void OnFirstButtonClick()
        {
            GameData.AddPatience(addPatience);
            Main.ShowAddPatienceTip(addPatience);
            await ExitAndEnterNextLevel();
        }
    }
}
