/*
 * Applies a serialized sorting layer name and order to every Renderer on this GameObject. This
 * happens on Awake, after each Inspector edit, and whenever the properties are set from code.
 * ExecuteInEditMode lets the code run in the editor too, so changes show without entering Play
 * mode.
 */
using UnityEngine;


[RequireComponent( typeof( Renderer ) )]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
    [SerializeField]
    private int orderInLayer;

    [SerializeField]
    [SortingLayer()]
    private string layerName = "Default";

    private Renderer _renderer;

    void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    /// <summary>
    /// Runs after Inspector edits, so new values reach the renderers straight away.
    /// </summary>
    void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        set
        {
            layerName = value;

            // GetComponents covers only this GameObject's renderers, not those on its children.
            var componentList = GetComponents<Renderer>();
            for(int i = 0; i < componentList.Length; ++ i)
            {
                componentList[i].sortingLayerName = layerName;
            }
        }

        get
        {
            return layerName;
        }
    }

    public int OrderInLayer
    {
        set
        {
            orderInLayer = value;

            var componentList = GetComponents<Renderer>();
            for(int i = 0; i < componentList.Length; ++ i)
            {
                componentList[i].sortingOrder = orderInLayer;
            }
        }

        get
        {
            return orderInLayer;
        }
    }
}

/// <summary>
/// Marker attribute with no members, placed on layerName.
/// </summary>
internal class SortingLayerAttribute : PropertyAttribute{}
