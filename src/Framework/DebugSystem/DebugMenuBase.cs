/*
 * Shows an IMGUI debug menu in debug builds. While closed, it draws an invisible hotspot in the
 * top-left corner and optional memory and FPS figures; while open, it draws a full-screen panel of
 * items. Subclasses override SetupDebugMenu to register buttons, labels, lines and input fields;
 * Start calls it once and then sets initialized, and only after that does OnGUI draw. Buttons and
 * text fields are packed into rows of ButtonColNum, with elementCount and isHorizontal tracking
 * the open row across calls, and labels and lines close that row. Opening the menu deactivates the
 * child EventSystem so clicks do not reach the UI beneath.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Framework.Core;
using UnityEngine.EventSystems;
using System.Diagnostics;
using System.Text;

namespace Client.Framework.DebugSystem
{
    /// <summary>
    /// Debug menu.
    /// </summary>
    public class DebugMenuBase : SystemBehaviour
    {
        private const int FontSize = 20;

        /// <summary>
        /// One registered menu entry: its type decides how _DrawDebugMenuOnGUI draws it, and Run
        /// invokes the callback when one was given.
        /// </summary>
        protected class DebugItem
        {
            public enum ItemType{
                Button,
                Line,
                InputField,
                Label,
            }

            public ItemType type;
            public string name;

            private System.Action _callback;

            public DebugItem(ItemType type,string name,System.Action callback)
            {
                this.type = type;
                this.name = name;
                this._callback = callback;
            }

            public void Run()
            {
                if (_callback != null)
                {
                    _callback ();
                }
            }
        }

        /// <summary>
        /// Statistics are refreshed only every 0.5 s of deltaTime. SizeMB is 1024*1024, converting
        /// bytes to MB.
        /// </summary>
        // FPS関連
        private const float UpdateTime = 0.5f;
        private const float SizeMB     = 1048576.0f;

        private const int LayoutMergin = 10;

		/// <summary>
		/// allocMem and fps refresh once _waitTime passes UpdateTime, while lastCollect,
		/// lastCollectNum and delta follow generation-0 garbage collections.
		/// </summary>
		private float allocMem, delta, fps, lastCollect, lastCollectNum, _waitTime;

        private List<DebugItem> debugItems = new List<DebugItem>();

        private bool initialized;
        private bool debugOpened;

        private GUIStyle staticticsStyle;
        private GUIStyle debugButtonStyle;
        private GUIStyle debugLabelStyle;

        /// <summary>
        /// Holds the current text of each input field by id, replaced on every GUI pass in which
        /// the field is drawn.
        /// </summary>
        protected Hashtable textValues = new Hashtable();

        /// <summary>
        /// Static, so the FPS toggle is shared by every menu instance.
        /// </summary>
        private static bool SHOW_FPS = true;


		[Conditional("Debug")]
        private void Start()
        {
            // Outside a debug build, initialized stays false and OnGUI draws nothing.
            if (!Debug.isDebugBuild)
            {
                return;
            }

            GUIStyle fontStyle = new GUIStyle ();
            fontStyle.fontSize = FontSize;
            GUIStyleState styleState = new GUIStyleState ();
            styleState.textColor = Color.white;
            fontStyle.normal = styleState;

            SetupDebugMenu ();
            this.initialized = true;
        }

		[Conditional("Debug")]
		private void OnGUI()
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }

            if (!this.initialized)
            {
                return;
            }

            // Closed shows the hotspot and, if enabled, the statistics; open shows only the menu
            // panel.
            if (!this.debugOpened)
            {
                // Open Debug Window
                this._DrawDebugButtonOnGUI();

                // Statistics
                if (SHOW_FPS)
                {
                    this._DrawStatisticsOnGUI();
                }
            }
            else
            {
                // [x]で閉じるボタン
                this._DrawDebugMenuOnGUI();
            }
        }

        private void _DrawDebugButtonOnGUI()
        {
            // Draw Background
            Color bcolor = GUI.backgroundColor;
            // A fully transparent background turns the 100 by 50 button into an invisible hotspot;
            // the previous colour is restored right after.
            GUI.backgroundColor = new Color(0f, 0f, 0f, 0f);

            bool pushed = GUI.Button (new Rect (5,5,100,50), string.Empty);
            GUI.backgroundColor = bcolor;

            if (pushed)
            {
                this.SwitchDebugWindow (true);
            }
        }

        private void _DrawStatisticsOnGUI()
        {
            // At 60 fps deltaTime is about 0.0167, so about 31 frames pass before _waitTime
            // exceeds 0.5 and the values refresh; fps comes from that one frame's deltaTime, not
            // an average.
            _waitTime += Time.deltaTime;
            if (UpdateTime<_waitTime) {
                _waitTime  = 0;

                allocMem = System.GC.GetTotalMemory(false);
                fps = 1.0f / Time.deltaTime;
            }

            // Calc Memory
            int collectNum = GC.CollectionCount(0);

            if (lastCollectNum != collectNum)
            {
                lastCollectNum = collectNum;
                delta = Time.realtimeSinceStartup - lastCollect;
                lastCollect = Time.realtimeSinceStartup;
            }

            var sb = new StringBuilder();

            sb.Append("Mem: ");
			// e.g. 52428800 bytes / 1048576 shows as 50.00 MB.
			sb.Append((allocMem / SizeMB).ToString("0.00"));
            sb.Append ("MB\n");
            sb.Append ("FPS: " + fps.ToString("0.0") + " fps");

			GUI.Label (new Rect (10, 10, 100, 40), sb.ToString(), this._GetDebugButtonStyle());
        }

        private void _DrawDebugMenuOnGUI()
        {
            float width = Screen.width * 0.96f;
            float height = Screen.height * 0.96f;
            Rect rect = new Rect((Screen.width-width)/2,(Screen.height-height)/2,width,height);
            GUI.Box(rect,string.Empty);

            float layoutMargin = LayoutMergin;
            GUILayout.BeginArea(new Rect(rect.x + layoutMargin, rect.y + layoutMargin, rect.width - layoutMargin * 2, rect.height - layoutMargin * 2));
            GUILayout.BeginVertical();

            // Each button takes 90% of one column; on a 1000-pixel-wide screen width is 960, so
            // (960 - 20) / 4 * 0.9 truncates to 211 and the height to 63.
            float buttonW = (int)(((width-layoutMargin*2)/ButtonColNum)*0.9f);
            float buttonH = (int)(buttonW*0.3f);

            foreach (var e in debugItems)
            {
                try{
                    // Label and Line items fall to the default branch and draw by running their
                    // callback.
                    switch (e.type)
                    {
                    case DebugItem.ItemType.Button:
                        if (this._MakeItemButton(e.name, buttonW, buttonH))
                        {
                            e.Run ();
                        }
                        break;
                    case DebugItem.ItemType.InputField:
                        this._MakeTextField(e.name, buttonW, buttonH);
                        break;
                    default:
                        e.Run ();
                        break;
                    }

                }catch(System.Exception ex)
                {
                    // Closing the menu first stops the failing item from being drawn again on the
                    // next frame; the exception then propagates.
                    this.SwitchDebugWindow(false);
                    throw ex;
                }
            }
            // Closes a row left open when the number of packed items is not a multiple of
            // ButtonColNum.
            this._EndHorizontal();

            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

        private int elementCount;
        private bool isHorizontal;
        private const int ButtonColNum=4;
        private bool _MakeItemButton(string buttonName,float buttonW,float buttonH)
        {
            this.elementCount++;

            // elementCount runs from 1 to 4: at 1 a row opens, and at 4 _EndHorizontal closes it
            // and resets the count to 0.
            if (this.elementCount % ButtonColNum == 1)
            {
                GUILayout.BeginHorizontal();
                this.isHorizontal = true;
            }

            var pushed = GUILayout.Button (buttonName, this._GetDebugButtonStyle(), GUILayout.MinWidth(buttonW), GUILayout.MaxWidth(buttonW), GUILayout.MaxHeight(buttonH)); 

            if (this.elementCount % ButtonColNum == 0)
            {
                this._EndHorizontal();
            }

            return pushed;
        }

        private void _MakeText (string text)
        {
            this._EndHorizontal();

            GUILayout.Box (text, this._GetDebugLabelStyle(), new UnityEngine.GUILayoutOption[0]);
        }

        private void _MakeTextField(string id, float width,float height)
        {
            this.elementCount++;

            if (this.elementCount % ButtonColNum == 1)
            {
                GUILayout.BeginHorizontal();
                this.isHorizontal = true;
            }

            string         text = string.Empty;

            // The old entry is removed and the new text added again, because Hashtable.Add throws
            // on an existing key.
            if (this.textValues.ContainsKey(id))
            {
                text = this.textValues[id].ToString();
                this.textValues.Remove(id);
            }

            text = GUILayout.TextField (text, GUILayout.MinWidth(width), GUILayout.MaxWidth(width), GUILayout.MaxHeight(height)); 
            this.textValues.Add(id, text);

            if (this.elementCount % ButtonColNum == 0)
            {
                this._EndHorizontal();
            }
        }

        /// <summary>
        /// Built on first use from within OnGUI, where GUI.skin can be read.
        /// </summary>
        private GUIStyle _GetDebugButtonStyle()
        {
            if (this.debugButtonStyle == null)
            {
                this.debugButtonStyle = new GUIStyle(GUI.skin.button);
                this.debugButtonStyle.fontSize = 12;
            }

            return this.debugButtonStyle;
        }

        private GUIStyle _GetDebugLabelStyle()
        {
            if (this.debugLabelStyle == null)
            {
                this.debugLabelStyle = new GUIStyle(GUI.skin.box);
                this.debugLabelStyle.fontSize = 12;
                this.debugLabelStyle.alignment = UnityEngine.TextAnchor.MiddleLeft;

                var backGroundTexture = new Texture2D (1, 1);
                backGroundTexture.SetPixel (1, 1, Color.black);
                backGroundTexture.Apply ();

                this.debugLabelStyle.normal.background = backGroundTexture;
            }

            return this.debugLabelStyle;
        }

        /// <summary>
        /// SetupDebugMenu
        /// インスタンス作成後に呼ばれます（仮想メソッド）
        /// ここで　AddButton等のコールをしておくとDebugメニューに独自の項目を表示できます
        /// </summary>
        protected virtual void SetupDebugMenu()
        {
            // Items are drawn in registration order, so these common entries come before any that
            // an override adds after calling the base method.
            this.AddLabel ("Common Menu");
          
            this.AddButton("Close", () => {
                this.SwitchDebugWindow(false);
            });

            this.AddButton("FPS表示", () => {
                SHOW_FPS = !SHOW_FPS;
                this.SwitchDebugWindow(false);
            });

            this.AddLine ();
        }

        private EventSystem eventSystem;

        protected void SwitchDebugWindow(bool isOpen)
        {
            this.debugOpened = isOpen;

            if (this.eventSystem == null)
            {
                // Needs an EventSystem among this object's children; the lookup happens only once
                // and the result is reused.
                this.eventSystem = this.GetComponentInChildren<EventSystem>();
            }

            this.eventSystem.gameObject.SetActive(!isOpen);
        }

        private void _EndHorizontal()
        {
            // The column count resets even when no row is open, so labels and lines always start a
            // fresh row.
            this.elementCount = 0;
            if (this.isHorizontal)
            {
                GUILayout.EndHorizontal();
                this.isHorizontal = false;
            }
        }

        protected void AddButton(string buttonName, System.Action callback)
        {
            this.debugItems.Add(new DebugItem(DebugItem.ItemType.Button, buttonName, callback));
        }

        protected void AddLine()
        {
            this.debugItems.Add(new DebugItem(DebugItem.ItemType.Line, string.Empty, () => {
                this._EndHorizontal();
            }));
        }

		protected DebugItem AddLabel(string text)
		{
			DebugItem menu = new DebugItem (DebugItem.ItemType.Label, string.Empty, () =>
				{
					this._MakeText(text);
				});
			
			this.debugItems.Add (menu);

			return menu;
		}

        protected void AddInputField(string inputFieldName, System.Action<string> onInput)
        {
            this.AddInputField(inputFieldName, inputFieldName, onInput);
        }

        /// <summary>
        /// Registers two items, the text field and then a button that passes the field's current
        /// text, or null if none is stored yet, to onInput.
        /// </summary>
        protected void AddInputField(string id, string inputFieldName, System.Action<string> onInput)
        {
            this.debugItems.Add(new DebugItem(DebugItem.ItemType.InputField, id, () => {}));

            this.debugItems.Add(new DebugItem(DebugItem.ItemType.Button, inputFieldName, () => {
                string text = null;
                if (this.textValues.Contains(id))
                {
					text = this.textValues[id].ToString();

                }

                if (onInput != null)
                {
                    onInput(text);
                }
            }));
        }
    }



}
