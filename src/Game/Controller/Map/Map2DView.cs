/*
 * Builds one pooled background tile object for each cell of a named Tiled layer and keeps the
 * tiles in a grid indexed by column and row. Each tile uses the sprite sheet path registered for
 * that layer through the base class's SetSpriteSheet. That call must come first, because the
 * dictionary lookup throws for a layer with no entry.
 */
namespace Client.Game.Controller.Map
{
    using Client.Framework.Core;
    using Client.Framework.Tiled;
    using Client.Game.View.Map;
    using UnityEngine;

    public class Map2DView : MapView
    {
        [SerializeField]
        private Transform tiledBgRootTransform;

        [SerializeField]
        private ObjectPool objectPool;

        [SerializeField]
        private GameObject bgObjectPrefab;

        /// <summary>
        /// Indexed [x, y] and sized to the layer's width and height; CreateSprite replaces it on
        /// every call.
        /// </summary>
        private BgView[,] bgViewArray;

        public bool CreateSprite(TiledMap tiledMap, string layerName, string tileSetName)
        {
            Layer layer = tiledMap.GetLayer(layerName);
            Tileset tileset = tiledMap.GetTileset(tileSetName);
            this.bgViewArray = new BgView[layer.width, layer.height];
            string spriteSheetPath = this.spriteSheetPathDict[layerName];
            Debug.Log("tiledMapData:" + tiledMap.ToString() + " size" + layer.width + " / " + layer.height);
            // Rows are the outer loop and columns the inner one; a 3x2 layer creates tiles in the
            // order (0,0), (1,0), (2,0), (0,1), (1,1), (2,1).
            for (int serialtileIndexY = 0; serialtileIndexY < layer.height; ++serialtileIndexY)
            {
                for (int serialtileIndexX = 0; serialtileIndexX < layer.width; ++serialtileIndexX)
                {
                    int serialtileId = layer.GetSerialtileId(serialtileIndexX, serialtileIndexY);
                    string name = tileset.GetSpriteName(serialtileId);
                    BgView bgView = this.objectPool.CreateGameObject<BgView>(this.bgObjectPrefab);
                    bgView.cachedTransform.SetParent(this.tiledBgRootTransform);
                    bgView.SetSpriteSheetFile(spriteSheetPath);
                    bgView.SetSpriteByTiledId(serialtileId);
                    // Grid coordinates become world units in TiledView.SetPosition, with y negated
                    // so rows run downward.
                    bgView.SetPosition(serialtileIndexX, serialtileIndexY);
                    this.bgViewArray[serialtileIndexX, serialtileIndexY] = bgView;
                }
            }
            return true;
        }
    }
}
