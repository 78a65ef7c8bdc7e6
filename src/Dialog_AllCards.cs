/*
 * Shows every card the user has, unlocked or locked, in one scrolling list with the unlocked cards
 * placed first. Unlocked entries get a full card view and locked ones a locked view. The title
 * shows the unlocked count out of the total.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SelroVan;

namespace IL {
    public class Dialog_AllCards : Dialog {
        public static Dialog_AllCards Create() { return CreateDialog<Dialog_AllCards>("AllCards"); }

        protected override void OnInit() {
            var content = GetChildComponent<Transform>("Panel/ListView/Viewport/Content");
            // OrderBy is a stable sort, so the original order is kept within each group.
            var pairs = GameManager.Ins.UserData.AllUnlockAndLockCards.OrderBy(kv => kv.Value ? 0 : 1).ToList();
            foreach (var kv in pairs) {
                var card = GameManager.Ins.CardLister.GetCard(kv.Key);
                if (kv.Value) ViewFactory.Create<Panel_Card>(content, card);
                else ViewFactory.Create<Panel_LockedCard>(content, card);
            }

            var unlockCount = pairs.Sum(kv => kv.Value ? 1 : 0);
            GetChildComponent<Text>("Panel/Title/Text").text = $"卡牌图鉴({unlockCount}/{pairs.Count})";
            GetChildComponent<Button>("Panel/Close").onClick.AddListener(Close);
        }
    }
}
