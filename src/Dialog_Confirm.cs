/*
 * Single-button message dialog with a title, content text and settable button text. The button
 * completes the task and closes the dialog, so awaiting WaitForDone waits until the player
 * acknowledges the message. Callers that never await it still get a message the player can
 * dismiss.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace IL {
    public class Dialog_Confirm : Dialog {
        private Text TitleText;

        private Text ContentText;

        private Button ConfirmButton;

        private TaskCompletionSource<int> result = new TaskCompletionSource<int>();

        public static Dialog_Confirm Create() { return CreateDialog<Dialog_Confirm>("Confirm"); }

        protected override void OnInit() {
            TitleText = GetChildComponent<Text>("Panel/Title");
            ContentText = GetChildComponent<Text>("Panel/Content");
            ConfirmButton = GetChildComponent<Button>("Panel/Button");
            ConfirmButton.onClick.AddListener(() => {
                result.SetResult(0);
                Close();
            });
        }

        public Dialog_Confirm SetTitle(string title) {
            TitleText.text = title;
            return this;
        }

        public Dialog_Confirm SetContent(string content) {
            ContentText.text = content;

            return this;
        }

        //设置按钮的文本 
        public Dialog_Confirm SetConfirmText(string confirmText) {
            // GetComponentInChildren returns the first Text on the button or its children. That
            // Text is the one relabelled.
            ConfirmButton.GetComponentInChildren<Text>().text = confirmText;
            return this;
        }

        public Task WaitForDone() { return result.Task; }
    }
}
