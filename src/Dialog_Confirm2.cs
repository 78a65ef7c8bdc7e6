/*
 * Two-button yes/no dialog. Confirm completes the task with true and Cancel with false, each after
 * closing the dialog. The title, content and both button labels can be set by chaining after
 * Create. The caller then awaits WaitForDone for the answer, as the menu does before giving up or
 * leaving a battle.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace IL {
    public class Dialog_Confirm2 : Dialog {
        private Text TitleText;

        private Text ContentText;

        private Button ConfirmButton;

        private Button CancelButton;

        private TaskCompletionSource<bool> result = new TaskCompletionSource<bool>();

        public static Dialog_Confirm2 Create() { return CreateDialog<Dialog_Confirm2>("Confirm2"); }

        protected override void OnInit() {
            TitleText = GetChildComponent<Text>("Panel/Title");
            ContentText = GetChildComponent<Text>("Panel/Content");
            ConfirmButton = GetChildComponent<Button>("Panel/Confirm");
            // Closing first means that whatever the awaiting code does with the answer happens
            // with this dialog already closed.
            ConfirmButton.onClick.AddListener(() => {
                Close();
                result.SetResult(true);
            });
            CancelButton = GetChildComponent<Button>("Panel/Cancel");
            CancelButton.onClick.AddListener(() => {
                Close();
                result.SetResult(false);
            });
        }

        public Dialog_Confirm2 SetTitle(string title) {
            TitleText.text = title;
            return this;
        }

        public Dialog_Confirm2 SetContent(string content) {
            ContentText.text = content;

            return this;
        }

        //设置按钮的文本 
        public Dialog_Confirm2 SetConfirmText(string confirmText) {
            ConfirmButton.GetComponentInChildren<Text>().text = confirmText;
            return this;
        }

        //设置按钮的文本 
        public Dialog_Confirm2 SetCancelText(string cancelText) {
            // Like SetConfirmText, this sets the first Text found under the button.
            CancelButton.GetComponentInChildren<Text>().text = cancelText;
            return this;
        }

        public Task<bool> WaitForDone() { return result.Task; }
    }
}
