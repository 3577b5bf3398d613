/*
 * Forwards Unity's collision and trigger messages on this GameObject to public delegate fields, so
 * other code can react without writing its own MonoBehaviour. Each delegate starts as a no-op, so
 * events that arrive before a handler is assigned are dropped. A null delegate would make the next
 * matching message throw.
 */
using UnityEngine;
using System;

namespace Client.Framework.View
{
	public class CollisionObserver : MonoBehaviour
	{
		Collider _collider;

        /// <summary>
        /// Assigning with = replaces the current handler; += keeps it and adds another.
        /// </summary>
        public Action<Collision> onCollisionEnter = ( c ) => { };
        public Action<Collision> onCollisionStay  = ( c ) => { };
        public Action<Collision> onCollisionExit  = ( c ) => { };
        public Action<Collider> onTriggerEnter    = ( c ) => { };
        public Action<Collider> onTriggerStay     = ( c ) => { };
        public Action<Collider> onTriggerExit     = ( c ) => { };

		/// <summary>
		/// Looks up the Collider on first access and caches it. The result is null if none is
		/// attached.
		/// </summary>
		public Collider collider {
			get {

				if( _collider == null ) {
					_collider = GetComponent<Collider>();
				}
				
				return _collider;
			}
		}

		void OnCollisionEnter( Collision other )
		{
			onCollisionEnter( other );
		}

		void OnCollisionStay( Collision other )
		{
			onCollisionStay( other );
		}

		void OnCollisionExit( Collision other )
		{
			onCollisionExit( other );
		}

		void OnTriggerEnter( Collider other )
		{
			onTriggerEnter( other );
		}

		void OnTriggerExit( Collider other )
		{
			onTriggerExit( other );
		}

		void OnTriggerStay( Collider other )
		{
			onTriggerStay( other );
		}
	}
}
