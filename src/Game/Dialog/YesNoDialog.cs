/*
 * Text dialog with yes and no actions. Show stores both callbacks, replacing earlier ones, and the
 * button handlers call them without hiding the dialog, which is left to the callbacks.
 */
namespace Client.Game.Dialog
{
    using System;

    public class YesNoDialog : TextDialog
    {
        /// <summary>
        /// Starts as an empty delegate so the field is never null by default; Show may still store
        /// null, which the handlers check for.
        /// </summary>
        public Action onClickedYesButton = delegate
        {
        };

        public Action onClickedNoButton = delegate
        {
        };

        public void Show(string title, string message, Action onClickedYes, Action onClickedNo)
        {
            this.onClickedYesButton = onClickedYes;
            this.onClickedNoButton = onClickedNo;
            base.Show(title, message, null);
        }

        public void OnClickedYes()
        {
            if (this.onClickedYesButton != null)
            {
                this.onClickedYesButton();
            }
        }

        public void OnClickedNo()
        {
            if (this.onClickedNoButton != null)
            {
                this.onClickedNoButton();
            }
        }
    }
}
