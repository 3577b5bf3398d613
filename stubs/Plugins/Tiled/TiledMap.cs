// Stand-in for the Tiled map loader (Client.Framework.Tiled): reads a map saved by the Tiled editor as
// JSON (layers with width, height and data; tilesets with name; other keys are skipped) through the LitJson package.
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Client.Framework.Tiled
{
    public class TiledBase
    {
        public static T Load<T>(TextAsset asset) where T : TiledBase
        {
            return JsonMapper.ToObject<T>(asset.text);
        }
    }

    public class TiledMap : TiledBase
    {
        public List<Layer> layers;
        public List<Tileset> tilesets;

        public Layer GetLayer(string name)
        {
            return layers.Find(l => l.name == name);
        }

        public Tileset GetTileset(string name)
        {
            return tilesets.Find(t => t.name == name);
        }
    }

    public class Layer
    {
        public string name;
        public int width;
        public int height;
        public int[] data;

        // The tile at a cell, counted from 0: Tiled counts from 1 and keeps 0 for an empty cell.
        public int GetSerialtileId(int x, int y)
        {
            return data[y * width + x] - 1;
        }
    }

    public class Tileset
    {
        public string name;

        public string GetSpriteName(int id)
        {
            return string.Format("{0}_{1:D2}", name, id);
        }
    }
}
