namespace Client.Game.View.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A hat in the hat shop: an ActionButton (name, cost and the Active, Buy and DisableNoHeart
    /// states) with the hat's picture.
    /// </summary>
    public class HatButton : ActionButton
    {
        [SerializeField]
        private Image hatImage;

        public void SetSprite(Sprite sprite)
        {
            this.hatImage.sprite = sprite;
        }
    }
}
