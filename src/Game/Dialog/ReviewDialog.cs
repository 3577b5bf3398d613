/*
 * Counts calls to Resume in saved data and shows a store review prompt when the count reaches one
 * of the milestones. After the player accepts once, it never shows the prompt again.
 */
namespace Client.Game.Dialog
{
    using UnityEngine;
    using Client.Framework.Dao;

    public static class ReviewDialog
    {
        private const string SAVE_KEY = "ReviewDialogResumeCount";
        private const string HIDE_KEY = "ReviewDialogHide";
        /// <summary>
        /// Milestone counts; after the 40th call the prompt no longer appears.
        /// </summary>
        private static int[] DIALOG_COUNT = { 10, 20, 30, 40 };

        public static bool Resume(string decide, string cancel,
            string title, string comment)
        {
            int hidden = UserData.Instance.GetInt(HIDE_KEY, 0);
            if (hidden != 0)
            {
                return false;
            }

            // The counter is incremented and saved before the milestone check, so the 10th call is
            // the first to show the prompt.
            int resumeCount = UserData.Instance.GetInt(SAVE_KEY, 0) + 1;
            UserData.Instance.SetInt(SAVE_KEY, resumeCount);

            foreach (int dialogCount in DIALOG_COUNT)
            {
                if (resumeCount == dialogCount)
                {
                    DialogManager.Instance.SetLabel(decide, cancel, "Close");
                    DialogManager.Instance.ShowSelectDialog(
                        title, comment, (bool result) =>
                    {
                        if (result == true)
                        {
                            // Accepting sets the hide flag permanently and opens the store page;
                            // declining leaves the flag alone, so the next milestone asks again.
                            UserData.Instance.SetInt(HIDE_KEY, 1);
                            Application.OpenURL(GameConfig.StoreURL);
                        }
                    });
                    // true means the prompt was shown on this call.
                    return true;
                }
            }
            return false;
        }
    }
}
