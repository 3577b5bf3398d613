/*
 * Sprite view that remembers a sprite sheet path and places itself by tile grid coordinates.
 */
namespace Client.Game.View.Map
{
    using Client.Framework.View;

    public class TiledView : SpriteBehaviour
    {
        protected string spriteSheetFile;

        public void SetSpriteSheetFile(string file)
        {
            this.spriteSheetFile = file;
        }

        public void SetPosition(float x, float y)
        {
            // Column and row are scaled by the tile size, with y negated so that row 1 sits one
            // tile below row 0.
            base.SetPosition(x * GameConfig.TileChipSize, -y * GameConfig.TileChipSize, 0f);
        }
    }
}
