/*
 * Base view for sprite-rendered objects. It loads sprites by sheet and name from the resource
 * manager into a SpriteRenderer that is looked up on first use, and wraps color, local position,
 * uniform scale, activation and destruction. The last color set is stored even when no
 * SpriteRenderer is present.
 */
using Client.Framework.Resource;
using Client.Framework.View;
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.View
{
	public class ModelBehaviour : SystemBehaviour
	{
		SpriteRenderer _rendrer;

		/// <summary>
		/// Without a RequireComponent on this class, the getter can return null. SetColor checks
		/// for that case.
		/// </summary>
		public SpriteRenderer cachedSpriteRenderer {
			get {
				if( _rendrer == null ) {
					_rendrer = GetComponent<SpriteRenderer>();
				}
				return _rendrer;
			}
		}

		/// <summary>
		/// Opaque white until SetColor is called. GetColor returns this stored value, not the
		/// renderer's current color.
		/// </summary>
		protected Color color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		/// <summary>
		/// スプライトを生成する.
		/// </summary>
		public void CreateSprite( string sprite_sheet, string sprite_name )
		{
			var sprite = GameSingleton<ResourceManager>.Instance.GetSprite( sprite_sheet, sprite_name );

			// A missing sprite fails the assertion, and the null is still assigned, which clears
			// the image.
			Debug.Assert( sprite != null, "Assert Failed!!" );

			UpdateSprite( sprite );
		}

		/// <summary>
		/// スプライト差し替え
		/// </summary>
		/// <param name="sprite">Sprite.</param>
		public void UpdateSprite( Sprite sprite )
		{
			cachedSpriteRenderer.sprite = sprite;
		}

		/// <summary>
		/// 基底色カラーを設定.
		/// </summary>
		public virtual void SetColor( Color col )
		{
			color = col;

			if( cachedSpriteRenderer == null ) {
				return;
			}
			cachedSpriteRenderer.color = col;
		}


		public virtual Color GetColor()
		{
			return color;
		}


		/// <summary>
		/// 自身の削除.
		/// </summary>
		public virtual void SelfDestroy()
		{
			// Destroys the whole GameObject, not only this component. Unity carries this out at
			// the end of the frame.
			Destroy( this.transform.gameObject );
		}


		public virtual Vector3 GetPosition()
		{
			// Local position, relative to the parent, matching SetPosition.
			return cachedTransform.localPosition;
		}

		public virtual void SetPosition( float x, float y, float z = 0f )
		{
			this.SetPosition( new Vector3( x, y, z ) );
		}

		public virtual void SetPosition( Vector3 pos )
		{
			cachedTransform.localPosition = pos;
		}

		public void SetScale( float scale )
		{
			this.transform.localScale = new Vector3( scale, scale, scale );
		}

		/// <summary>
		/// Sets the active state of this component's own GameObject.
		/// </summary>
		public override void SetActive( bool sw )
		{
			cachedTransform.gameObject.SetActive( sw );
		}
	}
}
