/*
 * Plays a named sound effect whenever the Button on the same object is clicked; the listener is
 * added once, in Awake.
 */
namespace Client.Game.View.UI
{
    using Client.Framework.Core;
    using Client.Framework.Sounds;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Button))]
    public class ButtonSE : SystemBehaviour
    {
        private Button button;

        /// <summary>
        /// Stops Awake from adding a second listener.
        /// </summary>
        private bool initalize;

        /// <summary>
        /// Defaults to "click" and can be set per button in the inspector.
        /// </summary>
        [SerializeField]
        private string seName = "click";

        private void Awake()
        {
            if (this.initalize)
            {
                return;
            }
            this.initalize = true;
            if (this.button == null)
            {
                this.button = base.GetComponent<Button>();
            }
            if (this.button != null)
            {
                this.button.onClick.AddListener(delegate {
                    this.OnClick();
                });
            }
        }

        private void OnClick()
        {
            GameSingleton<SoundManager>.Instance.PlaySE(this.seName);
        }
    }
}
