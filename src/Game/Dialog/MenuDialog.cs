/*
 * Settings menu with five buttons: rename the target cat, step BGM and SE volume, step camera
 * scroll speed, and reset the game. Buttons are built once from buttonList, whose names also serve
 * as format strings for their labels, and they fire on pointer down through an EventTrigger. The
 * camera controller is disabled while the menu is open and enabled again on close. isActive blocks
 * clicks while a nested dialog is up.
 */
namespace Client.Game.Dialog
{
    using Client.Framework.Core;
    using Client.Framework.Dao;
    using Client.Framework.UI;
    using Client.Framework.View;
    using Client.Game.Actor;
    using Client.Game.Controller.CameraPlugin;
    using Client.Game.Controller.UI;
    using Client.Game.Model;
    using Client.Game.View.Dialog;
    using Client.Game.View.UI;
    using DG.Tweening;
    using Framework.Scene;
    using Framework.Sounds;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class MenuDialog : AnimationDialog
    {
        /// <summary>
        /// One menu entry: index selects the action in OnClickButtons, and name is the label or its
        /// format string.
        /// </summary>
        private class ButtonData
        {
            public int index;

            public string name;

            public ActionButton button;

            public ButtonData()
            {
            }

            public ButtonData(int index, string name)
            {
                this.index = index;
                this.name = name;
            }
        }

        [SerializeField]
        private ScrollRect scroll;

        [SerializeField]
        private GameObject scrollRoot;

        [SerializeField]
        private YesNoDialog yesNoDialog;
        
        [SerializeField]
        private TextDialog okDialog;
        
        [SerializeField]
        private InputTextDialog inputDialog;


        [SerializeField]
        private GameObject menuButtonPrefab;

        private bool isActive;

        /// <summary>
        /// Label references for the entries with live values; Initialize assigns them, and later
        /// clicks rewrite their text.
        /// </summary>
        private Text bgmText;

        private Text seText;

        private Text cameraText;

        /// <summary>
        /// The position of an entry here is the index passed to OnClickButtons and matched by the
        /// cases in Initialize, so entries must not be reordered independently of those cases.
        /// </summary>
        private List<ButtonData> buttonList;

        private bool initalize;

        public MenuDialog()
        {
            List<ButtonData> list = new List<ButtonData>();
            list.Add(new ButtonData(0, "改名字"));
            list.Add(new ButtonData(1, "BGM {0}"));
            list.Add(new ButtonData(2, "SE {0}"));
            list.Add(new ButtonData(3, "镜头转动速度 x{0:F2}"));
            list.Add(new ButtonData(4, "重置"));
            this.buttonList = list;
        }

        /// <summary>
        /// Runs once. It spawns a button per entry, wires the pointer-down events and fills the
        /// labels, with entries 1 to 3 formatting in their current values.
        /// </summary>
        private void Initialize()
        {
            Debug.Log("Initialize:"+initalize);
            if (this.initalize)
            {
                return;
            }
            this.initalize = true;
            for (int i = 0; i < this.buttonList.Count; i++)
            {
                ButtonData buttonData = this.buttonList[i];
                
                GameObject gameObject = SceneSingleton<ObjectPool>.Instance.CreateGameObject(this.menuButtonPrefab);
                gameObject.transform.SetParent(this.scrollRoot.transform);
                gameObject.transform.localScale = Vector3.one;
                gameObject.name = "MenuButton" + i.ToString();
                EventTrigger trigger = gameObject.GetComponent<EventTrigger>();
                this.AddButtonEvent(trigger, i);

                Text textComp = gameObject.GetComponentInChildren<Text>();

                if (i == 1)
                {
                    this.bgmText = textComp;
                    this.UpdateSoundText(textComp, buttonData.name, SoundManager.Instance.volume.BGM);
                }
                else if (i == 2)
                {
                    this.seText = textComp;
                    this.UpdateSoundText(textComp, buttonData.name, SoundManager.Instance.volume.SE);
                }
                else if (i == 3)
                {
                    this.cameraText = textComp;
                    int scrollScale = UserData.Instance.GetInt(GameConfig.SaveKey.CameraScrollScale.ToString());
                    // A saved 0 is treated as unset: the default of 10, meaning x1.00, is written
                    // back.
                    if (scrollScale == 0)
                    {
                        UserData.Instance.SetInt(GameConfig.SaveKey.CameraScrollScale.ToString(), 10);
                        scrollScale = 10;
                    }
                    // Scroll speed is stored in tenths, so 14 is shown as "x1.40".
                    textComp.text = string.Format(buttonData.name, scrollScale / 10.0f);
                }
                else
                {
                    textComp.text = buttonData.name;
                }
            }

            this.isActive = true;
        }

        /// <summary>
        /// A volume of 0.75 gives "75%" (the cast truncates) and exactly 0 gives "OFF"; the result
        /// fills {0} in the entry's format.
        /// </summary>
        private void UpdateSoundText(Text text, string format, float volume)
        {
            Debug.Log("volume" + volume);
            string title = string.Format("{0}%",(int)(volume * 100));
            if (volume == 0)
            {
                title = "OFF";
            }
            text.text = string.Format(format, title);
        }

        /// <summary>
        /// Fires on PointerDown, so the action runs when the button is pressed rather than on
        /// release. index is captured separately for each call.
        /// </summary>
        private void AddButtonEvent(EventTrigger trigger, int index)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener(delegate(BaseEventData eventData) {
                this.OnClickButtons(index);
            });
            trigger.triggers.Add(entry);

        }

        public override void Show(Action onClosed = null)
        {
            
            this.Initialize();
            isActive = true;

            // OnClickClose enables the controller again.
            SceneSingleton<CameraController>.Instance.SetActive(false);
            base.Show(onClosed);
        }

        public void OnClickClose()
        {
            if (!this.isActive)
            {
                return;
            }

            SceneSingleton<CameraController>.Instance.SetActive(true);

            this.Close();
        }

        public void OnClickButtons(int index)
        {
            if (!this.isActive)
            {
                return;
            }

            Debug.Log(index);

            // 0 :名前変更
            switch (index)
            {
                // Works only when a target cat exists. The input is prefilled with the current
                // name; deciding saves the model and closes the menu, while cancelling only
                // re-enables clicks.
                case 0:

                    CatActor targetActor = SceneSingleton<ObjectManager>.Instance.GetTargetActor();
                    if (targetActor != null)
                    {
                        isActive = false;
                        this.inputDialog.Show(targetActor.model.name, delegate(string name) {
                            targetActor.model.name = name;
                            targetActor.model.Save();
                            isActive = true;
                            this.OnClickClose();
                        },delegate { isActive = true; });
                    }
                    break;
                case 1:
                    // Volume steps through 0, 0.25, 0.5, 0.75 and 1, then wraps to 0, shown as
                    // OFF. 0.25 is exact in binary, so the > 1 check triggers at 1.25.
                    SoundManager.Instance.volume.BGM += 0.25f;
                    if (SoundManager.Instance.volume.BGM > 1)
                    {
                        SoundManager.Instance.volume.BGM = 0;
                    }
                    UpdateSoundText(this.bgmText, this.buttonList[index].name, SoundManager.Instance.volume.BGM);
                    break;
                case 2:
                    SoundManager.Instance.volume.SE += 0.25f;
                    if (SoundManager.Instance.volume.SE > 1)
                    {
                        SoundManager.Instance.volume.SE = 0;
                    }
                    UpdateSoundText(this.seText, this.buttonList[index].name, SoundManager.Instance.volume.SE);
                    break;
                case 3:
                    // Steps by two tenths from 2 to 20 (x0.20 to x2.00), so 18 goes to 20 and 20
                    // goes past 22 back to 2; the value is saved, applied to the camera and shown.
                    int scrollScale = UserData.Instance.GetInt(GameConfig.SaveKey.CameraScrollScale.ToString());
                    scrollScale += 2;
                    if (scrollScale > 20)
                    {
                        scrollScale = 2;
                    }
                    UserData.Instance.SetInt(GameConfig.SaveKey.CameraScrollScale.ToString(), scrollScale);
                    SceneSingleton<CameraController>.Instance.SetScrollScale(scrollScale / 10.0f);
                    this.cameraText.text = string.Format(this.buttonList[index].name, scrollScale / 10.0f);
                    break;
                case 4:
                    // Asks twice before resetting. Clicks stay blocked until a yes or no answer
                    // arrives.
                    isActive = false;
                    this.yesNoDialog.Show(string.Empty,"要与现在的小猫(们)分别并饲养新的小猫吗？", delegate
                    {
                        // Showing the same YesNoDialog again replaces its yes and no callbacks, so
                        // the second question's handlers take over.
                        this.yesNoDialog.Show(string.Empty, "你将再也见不到它(们)了，确定吗？（心也会变为0）", delegate
                        {
                            // Saving an empty id list, resetting the free hearts and, only in
                            // debug builds, clearing all user data all happen before the boot
                            // scene reloads with a 0.5 s colour fade.
                            IdListModel idListModel = new IdListModel(string.Empty);
                            idListModel.Save();

                            SceneSingleton<HeartController>.Instance.ResetFreeHeart();

                            if (Debug.isDebugBuild)
                            {
                                UserData.Instance.AllClear();
                            }
			
                            // Stops all tweens before the scene change so none keep acting on
                            // objects of the scene being unloaded.
                            DOTween.KillAll();
                            GameSingleton<SceneManager>.Instance.Load("BootScene", 0.500f, "ColorFadeTransition");
                        }, delegate
                        {
                            isActive = true;
                            this.yesNoDialog.Hide(null);
                        });
                    }, delegate
                    {
                        isActive = true;
                        this.yesNoDialog.Hide(null);
                    });
                    break;
            }
        }
    }
}
