using Client.Framework.Core;
using Client.Framework.Resource;
using UnityEngine;

namespace Client.Framework.View
{
	/// <summary>
	/// Creates objects through the scene ObjectPool, optionally loading the prefab by name from
	/// ResourceManager.
	/// </summary>
	public class GameObjectGenerater
	{
		/// <summary>
		/// Create the specified name.
		/// </summary>
		/// <param name="name">Name.</param>
		public static GameObject Create( string name )
		{
			return Create( GameSingleton<ResourceManager>.Instance.Get<GameObject>( name ) );
		}

		/// <summary>
		/// Create the specified prefab.
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		public static GameObject Create( GameObject prefab )
		{
			return SceneSingleton<ObjectPool>.Instance.CreateGameObject( prefab );
		}

		/// <summary>
		/// Create the specified name.
		/// </summary>
		/// <param name="name">Name.</param>
		public static T Create<T>( string name )
		{
			return Create<T>( GameSingleton<ResourceManager>.Instance.Get<GameObject>( name ) );
		}

		/// <summary>
		/// Create the specified prefab.
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		public static T Create<T>( GameObject prefab )
		{
			GameObject obj = Create( prefab );

			// Returns the default of T when the created object lacks that component.
			return obj.GetComponent<T>();
		}
	}
}
