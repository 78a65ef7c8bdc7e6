/*
 * Lists difficulty levels 1 to 10, built from a template, and gives the selected, unlocked and
 * locked levels different backgrounds. Only unlocked levels get a click handler. The handler
 * stores the choice in user data, saves, closes the dialog and runs the done action. A click on
 * the dialog's root object closes it without making a choice.
 */
using UnityEngine;
using UnityEngine.UI;
using SelroVan;
using Zero;

namespace IL {
    public class Dialog_SelectGameLevel : Dialog {
        Transform ListView;

        UserData userData;

        System.Action doneAction;

        int UnlockGameLevel;

        public static Dialog_SelectGameLevel Create() { return CreateDialog<Dialog_SelectGameLevel>("SelectGameLevel"); }

        protected override void OnInit() {
            ListView = GetChildComponent<Transform>("Panel/Scroll View/Viewport/Content");
            var template = ListView.GetChild(0);
            userData = GameManager.Ins.UserData;
            UnlockGameLevel = userData.UnlockGameLevel;

            for (var i = 1; i <= 10; i++) {
                var item = GameObject.Instantiate(template, ListView);
                item.gameObject.SetActive(true);
                // Example: with UnlockGameLevel 3, level 4 reads as needing level 3 cleared, and
                // it gets no click handler.
                item.Find("Text").GetComponent<Text>().text = $"游戏难度: {i}" + (i > UnlockGameLevel ? $" (需打通难度{i - 1}才能解锁)" : "");
                // Runs after Instantiate, so the new item is child i while the template stays at
                // child 0.
                UpdateView(i);

                // Copied so that each handler keeps its own level instead of the loop's final
                // value.
                var level = i;
                if (i <= UnlockGameLevel) {
                    item.GetComponent<Button>().onClick.AddListener(() => {
                        OnClick(level);
                    });
                }
            }

            PointerClickEventListener.Get(gameObject).onEvent += _ => Close();
        }

        void UpdateView(int level) {
            var item = ListView.GetChild(level);
            item.Find("LockBack").gameObject.SetActive(false);
            item.Find("NormalBack").gameObject.SetActive(false);
            item.Find("SelectedBack").gameObject.SetActive(false);
            item.Find("Selected").gameObject.SetActive(false);
            // All four markers are cleared first so that only one background shows. The selected
            // state takes priority over unlocked or locked.
            if (level == userData.SelectedGameLevel) {
                item.Find("SelectedBack").gameObject.SetActive(true);
                item.Find("Selected").gameObject.SetActive(true);
            }
            else if (level <= UnlockGameLevel) {
                item.Find("NormalBack").gameObject.SetActive(true);
            }
            else {
                item.Find("LockBack").gameObject.SetActive(true);
            }
        }
        
        void OnClick(int level)
        {
            userData.SelectedGameLevel = level;
            GameManager.Ins.SaveUserData();
            Close();
            doneAction?.Invoke();
        }

        public Dialog_SelectGameLevel SetDoneAction(System.Action doneAction) {
            this.doneAction = doneAction;
            return this;
        }
    }
}
