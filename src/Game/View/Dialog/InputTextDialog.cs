/*
 * Name entry dialog built on YesNoDialog. Show prefills the field and stores the decide callback,
 * plus a cancel callback if one is given. Deciding passes on the typed text, or the default when
 * the field is empty, and then hides the dialog.
 */
namespace Client.Game.View.Dialog
{
    using Client.Game.Dialog;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class InputTextDialog : YesNoDialog
    {
        [SerializeField]
        private InputField inputField;

        [SerializeField]
        private Text inputTextField;

        [SerializeField]
        private Text defaultTextField;

        public Action<string> onClickedDecide = delegate
        {
        };

        public void Show(string defaultText, Action<string> onClickedDecide, Action onClickedCancel = null)
        {
            this.SetDefaultText(defaultText);
            this.onClickedDecide = onClickedDecide;
            // Cancel is replaced only when given; otherwise the no callback from an earlier Show
            // stays in effect.
            if (onClickedCancel != null)
            {
                this.onClickedNoButton = onClickedCancel;
            }

            base.Show(null);
        }

        public void SetDefaultText(string defaultText)
        {
            this.defaultTextField.text = defaultText;
            this.inputField.text = defaultText;
        }

        public void SetTitle(string title)
        {
            titleText.text = title;
        }

        /// <summary>
        /// Reads the displayed text; if it is empty, the default text is returned instead, so
        /// clearing the field keeps the old name.
        /// </summary>
        public string GetInputText()
        {
            string text = this.inputTextField.text;
            if (string.IsNullOrEmpty(text))
            {
                return this.defaultTextField.text;
            }
            return text;
        }

        public void OnTextChange()
        {
        }

        public void OnTextDecide()
        {
            this.onClickedDecide(this.GetInputText());
            this.Hide(null);
        }

        public void OnClickedCancel()
        {
            // Calls the no callback without a null check; the field starts as an empty delegate.
            this.onClickedNoButton();
            base.Hide(null);
        }
    }
}
