// Part of the plain stand-in for the Unity engine: renderers (mesh, skinned mesh, sprite) that hold a material and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";

        public Material material
        {
            get { return m_Material ?? (m_Material = new Material { name = name }); }
            set { m_Material = value; }
        }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
