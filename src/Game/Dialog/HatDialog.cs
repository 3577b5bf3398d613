/*
 * Lists hats as buttons, lets the player buy them with hearts one at a time in list order, and
 * puts a chosen hat on the current target cat. Purchase progress is a single saved index: hats
 * below it are owned, the hat at it is the only one for sale, and later hats are locked.
 * Initialize builds the buttons once, and Show runs it and then enables input. The isActive flag
 * blocks clicks while a confirm or notice dialog is open. Putting on a hat creates a pooled prefab
 * on the cat's head and saves that cat's choice; closing unlocks the camera.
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
    using Client.Game.View;
    using Client.Game.View.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class HatDialog : AnimationDialog
    {
        private class ButtonObject
        {
            public ActionButton button;
            public Transform transform;
        }

        [SerializeField]
        private ScrollContainer scrollContainer;

        [SerializeField]
        private ScrollRect scroll;

        [SerializeField]
        private GameObject scrollRoot;

        [SerializeField]
        private YesNoDialog actionBuyDialog;

        [SerializeField]
        private TextDialog okDialog;

        [SerializeField]
        private GameObject hatButtonPrefab;

        [SerializeField]
        private GameObject hartEffectPrefab;

        /// <summary>
        /// Set when a hat is put on and passed to the close callback given to Show; Show resets it
        /// for each opening.
        /// </summary>
        private bool changed;

        /// <summary>
        /// Makes Initialize build the buttons only once per dialog instance.
        /// </summary>
        private bool initialize;

        /// <summary>
        /// Number of hats bought, loaded from save, which is also the index of the hat for sale.
        /// With a value of 3, hats 0 to 2 are owned and hat 3 can be bought.
        /// </summary>
        private int buyedIndex;

        /// <summary>
        /// Click gate that every handler checks first; it is false before Show and while a nested
        /// dialog waits for an answer.
        /// </summary>
        private bool isActive;

        private float updateTime;

        private Dictionary<int, ButtonObject> buttonObjectDict;

        /// <summary>
        /// Indexed in step with hatBuyCostList, so it needs at least one sprite per cost entry, or
        /// Initialize fails.
        /// </summary>
        [SerializeField]
        private List<Sprite> hatImageList;

        [SerializeField]
        private Sprite hatNoneImage;

        private string hatImageBaseName;

        /// <summary>
        /// Resource path format filled with the list index; hat 0 loads
        /// "Prefabs/Objects/Hats/Hat0".
        /// </summary>
        private string hatPrefabBaseName;

        /// <summary>
        /// Heart cost of each hat; its length sets how many buttons Initialize creates.
        /// </summary>
        private List<int> hatBuyCostList;

        /// <summary>
        /// Display names, matched to hatBuyCostList by index.
        /// </summary>
        private List<string> hatName;

        private List<HatButton> buttonList;

        /// <summary>
        /// Sets up 14 hats with prices rising in tiers: one at 500, four at 1000, five at 1500 and
        /// four at 2000. The cost and name lists must stay the same length.
        /// </summary>
        public HatDialog()
        {
            this.buttonObjectDict = new Dictionary<int, ButtonObject>();
            this.hatImageList = new List<Sprite>();
            this.hatImageBaseName = "hat{0}";
            this.hatPrefabBaseName = "Prefabs/Objects/Hats/Hat{0}";
            List<int> costList = new List<int>();
            costList.Add(500);
            costList.Add(1000);
            costList.Add(1000);
            costList.Add(1000);
            costList.Add(1000);
            costList.Add(1500);
            costList.Add(1500);
            costList.Add(1500);
            costList.Add(1500);
            costList.Add(1500);
            costList.Add(2000);
            costList.Add(2000);
            costList.Add(2000);
            costList.Add(2000);
            this.hatBuyCostList = costList;
            List<string> nameList = new List<string>();
            nameList.Add("牛仔帽");
            nameList.Add("警察帽");
            nameList.Add("蒂罗尔帽");
            nameList.Add("丝绸帽");
            nameList.Add("草帽");
            nameList.Add("作业帽");
            nameList.Add("狩猎帽");
            nameList.Add("西部帽");
            nameList.Add("棒球帽");
            nameList.Add("细条帽");
            nameList.Add("海洋帽");
            nameList.Add("贝雷帽");
            nameList.Add("蘑菇帽");
            nameList.Add("登山帽");
            this.hatName = nameList;
            this.buttonList = new List<HatButton>();
        }

        private void Start()
        {
        }

        /// <summary>
        /// Spawns one button per cost entry under the scroll content, wires each button's click to
        /// its index, fills in the label and sprite, and then applies the purchase states.
        /// </summary>
        private void Initialize()
        {
            if (this.initialize)
            {
                return;
            }

            this.initialize = true;

            // save 取得..
            this.buyedIndex = UserData.Instance.GetInt(GameConfig.SaveKey.BuyHatIndex.ToString());

            for (int i = 0; i < this.hatBuyCostList.Count; ++i)
            {
                GameObject gameObject = SceneSingleton<ObjectPool>.Instance.CreateGameObject(this.hatButtonPrefab);
                gameObject.transform.SetParent(this.scrollRoot.transform);
                // SetParent keeps the world scale by default, so the local scale is reset to one
                // after reparenting.
                gameObject.transform.localScale = Vector3.one;
                gameObject.name = "ActionButton" + i.ToString();
                Button button = gameObject.GetComponent<Button>();
                this.AddButtonEvent(button, i);

                HatButton hatButton = gameObject.GetComponent<HatButton>();
                this.buttonList.Add(hatButton);

                hatButton.SetSprite(this.hatImageList[i]);
                hatButton.SetText(this.hatName[i], this.hatBuyCostList[i]);
            }

            this.UpdateActiveButton();

            // The dialog is left inert here; Show sets isActive to true right after this call.
            this.isActive = false;
        }

        /// <summary>
        /// Hats below buyedIndex become Active, the hat at buyedIndex shows Buy, and the rest
        /// become DisableNoHeart with the placeholder sprite. It runs again after a purchase so the
        /// next hat unlocks.
        /// </summary>
        private void UpdateActiveButton()
        {
            for (int i = 0; i < this.buttonList.Count; ++i)
            {
                if (i < this.buyedIndex)
                {
                    this.buttonList[i].SetState(HatButton.State.Active);
                    this.buttonList[i].SetSprite(this.hatImageList[i]);
                }
                else if (i == this.buyedIndex)
                {
                    this.buttonList[i].SetState(HatButton.State.Buy);
                    this.buttonList[i].SetSprite(this.hatImageList[i]);
                }
                else
                {
                    this.buttonList[i].SetState(HatButton.State.DisableNoHeart);
                    this.buttonList[i].SetSprite(this.hatNoneImage);
                }
            }
        }

        /// <summary>
        /// Taking index as a parameter gives each listener its own copy of the value, so a button
        /// never reports another button's index.
        /// </summary>
        private void AddButtonEvent(Button button, int index)
        {
            button.onClick.AddListener(delegate
            {
                this.OnClickButtons(index);
            });
        }

        public void Show(Action<bool> onClosed = null)
        {
            this.Initialize();
            this.updateTime = 0;
            this.changed = false;
            // Wraps the caller's callback so it receives whether a hat was put on during this
            // opening.
            base.Show(delegate
            {
                if (onClosed != null)
                {
                    onClosed(this.changed);
                }
            });

            isActive = true;
            // The camera stays locked while the dialog is open; both close paths unlock it.
            SceneSingleton<CameraController>.Instance.SetLock(true);
        }

        /// <summary>
        /// Puts the scroll view back at the top on each of five frames in a row.
        /// </summary>
        private IEnumerator LoopSet()
        {
            for (int i = 0; i < 5; ++i)
            {
                this.scroll.verticalNormalizedPosition = 1;
                yield return null;
            }
        }

        public void OnClickClose()
        {
            if (!this.isActive)
            {
                return;
            }

            SceneSingleton<CameraController>.Instance.SetLock(false);

            this.Close();
        }

        /// <summary>
        /// DeleteHat also saves 0 as the cat's hat choice, so the cat is recorded as wearing no
        /// hat.
        /// </summary>
        public void OnClickDeleteHat()
        {
            if (!this.isActive)
            {
                return;
            }

            this.DeleteHat();

            SceneSingleton<CameraController>.Instance.SetLock(false);

            this.Close();
        }

        /// <summary>
        /// Branches on how index compares with buyedIndex: an owned hat is worn and the dialog
        /// closes, the hat for sale starts the buy flow, and a locked hat does nothing.
        /// </summary>
        public void OnClickButtons(int index)
        {
            Debug.Log(index + " / active:" + isActive);

            if (!this.isActive)
            {
                return;
            }

            if (index < this.buyedIndex)
            {
                // isActive is cleared and then restored around CreateHat, because OnClickClose
                // returns early unless it is true.
                this.isActive = false;
                this.CreateHat(index);
                this.changed = true;
                this.isActive = true;
                this.OnClickClose();

            }
            else if (index == this.buyedIndex)
            {
                // Further clicks stay blocked until the callback of the confirm or notice dialog
                // sets isActive again.
                this.isActive = false;
                int coin = SceneSingleton<HeartController>.Instance.Get();
                int cost = this.hatBuyCostList[index];
                // With 1200 hearts and a cost of 1000 the purchase confirmation appears; with 900
                // hearts the not-enough notice appears instead.
                if (cost <= coin)
                {
                    this.actionBuyDialog.Show(string.Empty, "要购买吗？", delegate
                    {
                        this.actionBuyDialog.Hide(null);
                        // Buying hat 3 raises buyedIndex from 3 to 4, which is saved at once, so
                        // hat 3 becomes owned and hat 4 goes on sale.
                        this.buyedIndex++;
                        UserData.Instance.SetInt(GameConfig.SaveKey.BuyHatIndex.ToString(), this.buyedIndex);
                        SceneSingleton<HeartController>.Instance.Dec(cost, true);
                        this.CreateBuyEffect(index, cost, delegate
                        {
                        });
                        this.CreateHat(index);
                        this.UpdateActiveButton();
                        isActive = true;
                        this.changed = true;
                        this.OnClickClose();
                    }, delegate
                    {
                        this.actionBuyDialog.Hide(null);
                        this.isActive = true;
                    });
                }
                else
                {
                    this.okDialog.Show(string.Empty, "心的数量不足...", delegate
                    {
                        this.okDialog.Hide(null);
                        this.isActive = true;
                    });
                }
            }
        }

        /// <summary>
        /// Does nothing, and saves nothing, when there is no target actor or it has no view.
        /// Otherwise it removes any worn hat first, so only one hat object sits on the head.
        /// </summary>
        private void CreateHat(int index)
        {
            CatActor targetActor = SceneSingleton<ObjectManager>.Instance.GetTargetActor();
            if (targetActor == null)
            {
                return;
            }

            CatView currentCat = targetActor.catView;
            if (currentCat == null)
            {
                return;
            }

            // Destroyしておく
            this.DeleteHat();

            string prefabName = string.Format(this.hatPrefabBaseName, index);
            GameObject go = SceneSingleton<ObjectPool>.Instance.CreateGameObject(prefabName);
            // Attached to the head transform with zero local offset and a fixed tilt, so the hat
            // moves with the head.
            go.transform.parent = currentCat.headTransform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.Euler(0, 60, 15);
            currentCat.hatObject = go;

            // 設定
            string saveKey = GameConfig.SaveKey.CurrentHatIndex.ToString() + targetActor.model.id;
            // Stores index + 1 so that 0, which DeleteHat writes, can mean no hat; hat 0 is saved
            // as 1. The key is specific to the cat model's id.
            UserData.Instance.SetInt(saveKey, index + 1);

            Debug.Log("CurrentHat -> " + saveKey + " = " + index);
        }

        /// <summary>
        /// Returns the hat to the pool and saves 0 as that cat's hat choice; does nothing if there
        /// is no target, view or hat.
        /// </summary>
        private void DeleteHat()
        {
            CatActor targetActor = SceneSingleton<ObjectManager>.Instance.GetTargetActor();
            if (targetActor == null)
            {
                return;
            }

            CatView currentCat = targetActor.catView;
            if (currentCat == null)
            {
                return;
            }

            if (currentCat.hatObject == null)
            {
                return;
            }

            SceneSingleton<ObjectPool>.Instance.DestroyPool(currentCat.hatObject);
            currentCat.hatObject = null;

            // 設定
            string saveKey = GameConfig.SaveKey.CurrentHatIndex.ToString() + targetActor.model.id;
            UserData.Instance.SetInt(saveKey, 0);

            Debug.Log("CurrentHat -> " + saveKey + " = " + "null");
        }

        private void CreateBuyEffect(int index, int cost, Action onFinished)
        {
            // The effect is parented to this dialog's parent. cost / 5 uses integer division, so a
            // 1500-heart hat passes 300.
            CoinEffectGenerater.Create(this.hartEffectPrefab, this.transform.parent, new Vector3(-50f, 600f, 0), new Vector3(0, 100, 0), cost / 5, 150f, 0.15f, 2f, 0f, null, null, onFinished);
        }
    }
}
