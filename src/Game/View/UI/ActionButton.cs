/*
 * Button with a name label, a cost label and a heart icon, whose look switches among five states.
 * textList[0] holds the name and textList[1] the cost, so at least two texts are required.
 */
namespace Client.Game.View.UI
{
    using Client.Framework.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class ActionButton : ButtonText
    {
        public enum State
        {
            Active,
            CostAction,
            Buy,
            Disable,
            DisableNoHeart
        }
        [SerializeField]
        private GameObject heartObject;

        [SerializeField]
        private Sprite normalSprite;

        [SerializeField]
        private Sprite buySprite;

        /// <summary>
        /// Active hides the cost and heart and uses the normal sprite. CostAction and Buy show the
        /// cost and a white heart and differ only in the background sprite. Disable deactivates the
        /// button and shows the cost with a grey heart, leaving the sprite unchanged.
        /// DisableNoHeart deactivates it and hides both the cost and the heart.
        /// </summary>
        public void SetState(ActionButton.State state)
        {
            switch (state)
            {
                case ActionButton.State.Active:
                    this.SetActive(true);
                    this.textList[1].gameObject.SetActive(false);
                    this.heartObject.SetActive(false);
                    this.GetComponent<Image>().sprite = this.normalSprite;
                    break;
                case ActionButton.State.CostAction:
                    this.SetActive(true);
                    this.textList[1].gameObject.SetActive(true);
                    this.heartObject.SetActive(true);
                    this.GetComponent<Image>().sprite = this.normalSprite;
                    this.heartObject.GetComponent<Image>().color = Color.white;
                    break;
                case ActionButton.State.Buy:
                    this.SetActive(true);
                    this.textList[1].gameObject.SetActive(true);
                    this.heartObject.SetActive(true);
                    this.GetComponent<Image>().sprite = this.buySprite;
                    this.heartObject.GetComponent<Image>().color = Color.white;
                    break;
                case ActionButton.State.Disable:
                    this.SetActive(false);
                    this.textList[1].gameObject.SetActive(true);
                    this.heartObject.SetActive(true);
                    this.heartObject.GetComponent<Image>().color = Color.gray;
                    break;
                case ActionButton.State.DisableNoHeart:
                    this.SetActive(false);
                    this.heartObject.SetActive(false);
                    this.textList[1].gameObject.SetActive(false);
                    break;
            }
        }

        public void SetText(string name, int point)
        {
            this.textList[0].text = name;
            // The cost is shown as a plain integer, so 1500 appears as "1500".
            this.textList[1].text = point.ToString();
        }
    }
}
