/*
 * Looks up named child transforms of this scene object and reparents other objects under them. The
 * first call to Get or AddObject builds a name-to-Transform map from the direct children of this
 * object's transform, and later calls reuse it, so children added after that first call cannot be
 * found.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Client.Framework.GameComponent
{ 
	public class SceneGraph : Framework.Core.SceneSingleton<SceneGraph>
	{
		bool initialized;

		Dictionary<string, Transform> graphs = new Dictionary<string, Transform>();

		void Initialize()
		{
			if( initialized ) {
				return;
			}

			initialized = true;

			var t = GetComponentInChildren<Transform>();

			foreach( Transform c in t ) {
				// When two children share a name, the first one found is kept and the later ones
				// only produce a warning.
				if( !graphs.ContainsKey( c.name ) ) {
					graphs[ c.name ] = c;
				} else {
					Debug.LogWarning( string.Format( "SceneGraph内に同一名[{0}]が存在します", c.name ) );
				}
			}
		}

		public Transform Get( string layerName )
		{
			Initialize();

			if( graphs.ContainsKey( layerName ) ) {
				return graphs[ layerName ];
			}
			// An unknown name fails the assertion and returns null.
			Debug.Assert( false, string.Format( "Layer[{0}]はSceneGraphにありません", layerName ) );

			return null;
		}


		public void AddObject( string graphName, GameObject gameObject )
		{
			Initialize();

			// An unknown graph name is ignored, so the object keeps its current parent.
			if( graphs.ContainsKey( graphName ) ) {
				gameObject.transform.SetParent( graphs[ graphName ].transform );
			}
		}
	}
}
