/*
 * Animated dialog with a title and a message. It sets its panel height from the two text boxes
 * before showing and hides itself when clicked.
 */
namespace Client.Game.Dialog
{
    using Client.Framework.View;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class TextDialog : AnimationDialog
    {
        [SerializeField]
        protected RectTransform dialog;

        [SerializeField]
        protected Text titleText;

        [SerializeField]
        protected Text messageText;

        public void SetTextAnchor(TextAnchor anchor)
        {
            this.messageText.alignment = anchor;
        }

        public void Show(string title, string message, Action onClosed = null)
        {
            SetText(title, message);
            this.UpdateSize();
            base.Show(onClosed);
        }

        /// <summary>
        /// Either text may be unassigned, in which case it is skipped.
        /// </summary>
        public void SetText(string title, string message)
        {
            if (titleText != null)
            {
                this.titleText.text = title;
            }
            if (messageText != null)
            {
                this.messageText.text = message;
            }
        }

        public void UpdateSize()
        {
            if (this.messageText == null)
            {
                return;
            }
            RectTransform rectTransform = this.messageText.GetComponent<RectTransform>();
            Debug.Log("sizeDelta.y:" + rectTransform.sizeDelta.y);

			const float space = 20f;
			// Height is the title height plus 20 spacing plus the message height plus a fixed 160;
			// title 60 and message 200 give 440. The width is kept, and titleText must be assigned
			// here.
			float height = titleText.GetComponent<RectTransform>().sizeDelta.y + space + messageText.GetComponent<RectTransform>().sizeDelta.y + 60f + 100f;
            dialog.sizeDelta = new Vector2(dialog.sizeDelta.x, height);
        }

        /// <summary>
        /// Any click on the dialog hides it after the base handling.
        /// </summary>
        public override void OnClick()
        {
            base.OnClick();
            this.Hide(null);
        }
    }
}
