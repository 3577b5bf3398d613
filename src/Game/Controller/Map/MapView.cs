/*
 * Base class for map views. It holds the sprite sheet path for each layer, which subclasses read
 * when they build tiles, plus virtual hooks whose base versions do nothing or report failure.
 */
namespace Client.Game.Controller.Map
{
    using Client.Framework.Core;
    using Client.Framework.Tiled;
    using System.Collections.Generic;


    public class MapView : SystemBehaviour
    {
        public enum MapType
        {
            Rect,
            QuarterView
        }

        /// <summary>
        /// Maps a layer name to a sprite sheet path; SetSpriteSheet overwrites any earlier entry
        /// for the same layer.
        /// </summary>
        protected Dictionary<string, string> spriteSheetPathDict = new Dictionary<string, string>();

        public MapView.MapType mapType
        {
            get;
            private set;
        }

        public virtual void SetSpriteSheet(string layer, string spriteSheetPath)
        {
            this.spriteSheetPathDict[layer] = spriteSheetPath;
        }

        public virtual void SetSerialtileIdToSpriteName()
        {
        }

        /// <summary>
        /// The base version returns false, meaning no sprites were created.
        /// </summary>
        public virtual bool CreateSprite(TiledMap tiledMap)
        {
            return false;
        }
    }
}
