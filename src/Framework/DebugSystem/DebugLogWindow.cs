/*
 * Keeps the latest lineCount log lines and, while shown, draws them as an on-screen overlay with a
 * close button. Logger pushes messages in through Log, SetActive shows or hides the overlay, and
 * Initialize builds the text style used for the lines.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Core;

namespace Client.Framework.DebugSystem
{
    public class DebugLogWindow : SceneSingleton<DebugLogWindow>
    {
        [SerializeField]
        private int lineCount = 35;
        [SerializeField]
        private int fontSize = 16;

        private bool _disp;

        private List<string> logMsg = new List<string>();

        private GUIStyle style;

        /// <summary>
        /// アクティブになっているかどうか
        /// </summary>
        public bool activeSelf
        {
            get
            {
                return _disp;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            style = new GUIStyle();
            style.fontSize = fontSize;
            style.fontStyle = FontStyle.Normal;
            style.normal.textColor = Color.white;
        }

        /// <summary>
        /// アクティブを設定
        /// </summary>
        /// <param name="active">If set to <c>true</c> active.</param>
        public void SetActive( bool active)
        {
            _disp = active;
        }

        public void Log(object msg)
        {
            // Logger passes objects straight through in its single-argument Log.
            logMsg.Add (System.Convert.ToString(msg));
            // Drops the oldest line once the count goes over lineCount; with 35, the 36th message
            // removes the first, leaving 35.
            if (lineCount < logMsg.Count)
            {
                logMsg.RemoveAt (0);
            }
        }

        void OnGUI()
        {
            if (!_disp)
            {
                return;
            }

            // The panel covers 96% of the screen width and 90% of its height, centred.
            float width = Screen.width * 0.96f;
            float height = Screen.height * 0.9f;
            Rect rect = new Rect((Screen.width-width)/2,(Screen.height-height)/2,width,height);
            GUI.Box(rect,string.Empty);

            GUI.backgroundColor = Color.black;
            GUI.color = Color.white;


            // Close Button
            bool closeBtn = GUI.Button (
                new Rect 
                (Screen.width * 0.9f,
                    Screen.height * 0.03f,
                    Screen.width * 0.06f,
                    Screen.width * 0.06f),
                "X");

            // Clicking X only hides the overlay; the stored lines stay.
            if (closeBtn)
            {
                _disp = false;
            }

            string msg = string.Empty;

            // Lines are joined oldest first on every GUI event.
            foreach (var msgTemp in logMsg)
            {
                msg += msgTemp + System.Environment.NewLine;
            }
                
            var inputArea = new Rect((Screen.width-width)/2,(Screen.height-height)/2,width,height);
            GUI.Label (inputArea,msg,style);
        }
    }
}
