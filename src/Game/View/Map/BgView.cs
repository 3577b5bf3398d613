/*
 * Tile view that loads its sprite by tile id from the sprite sheet set on it beforehand.
 */
namespace Client.Game.View.Map
{
    using Client.Framework.Core;
    using Client.Framework.Resource;
    using UnityEngine;

    public class BgView : TiledView
    {
        private string DefaultSpriteName = "tile_{0:D2}";

        public void SetSpriteByTiledId(int id)
        {
            // The id is zero-padded to two digits: 7 gives "tile_07" and 123 gives "tile_123".
            string name = string.Format(this.DefaultSpriteName, id);
            Sprite sprite = GameSingleton<ResourceManager>.Instance.GetSprite(this.spriteSheetFile, name);
            this.UpdateSprite(sprite);
        }
    }
}
