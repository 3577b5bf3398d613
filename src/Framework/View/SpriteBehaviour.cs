/*
 * Sprite-rendered view that loads sprites by sheet and name from the resource manager and sets
 * color, local position, uniform scale, activation and destruction.
 */
using Client.Framework.Resource;
using Client.Framework.View;
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.View
{
    /// <summary>
    /// When this component is added, Unity adds a SpriteRenderer if none exists, so the lookup
    /// below normally finds one.
    /// </summary>
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteBehaviour : SystemBehaviour
    {
        /// <summary>
        /// Filled on the first read of cachedSpriteRenderer and reused after that.
        /// </summary>
        SpriteRenderer _rendrer;
        public SpriteRenderer cachedSpriteRenderer
        {
            get
            {
                if (_rendrer == null)
                {
                    _rendrer = GetComponent<SpriteRenderer>();
                }
                return _rendrer;
            }
        }

		/// <summary>
		/// Opaque white until SetColor is called. GetColor returns this stored value, not the
		/// renderer's color.
		/// </summary>
		protected Color color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		/// <summary>
		/// スプライトを生成する.
		/// </summary>
		public void CreateSprite( string sprite_sheet, string sprite_name )
		{
			var sprite = GameSingleton<ResourceManager>.Instance.GetSprite( sprite_sheet, sprite_name );

			// A missing sprite fails the assertion, and the null is still assigned, which clears
			// the displayed sprite.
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
			// The color is stored before the renderer check, so GetColor reflects it even when no
			// renderer is found.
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
			// Removes the entire GameObject with its children. Unity carries this out at the end
			// of the frame.
			Destroy( this.transform.gameObject );
		}


		public virtual Vector3 GetPosition()
		{
			return cachedTransform.localPosition;
		}

		public virtual void SetPosition( float x, float y, float z = 0f )
		{
			this.SetPosition( new Vector3( x, y, z ) );
		}

		public virtual void SetPosition( Vector3 pos )
		{
			// Local position, relative to the parent. GetPosition reads the same value.
			cachedTransform.localPosition = pos;
		}

		public void SetScale( float scale )
		{
			// Sets all three axes to the same value, so any non-uniform scale is replaced.
			this.transform.localScale = new Vector3( scale, scale, scale );
		}

		public override void SetActive( bool sw )
		{
			// Sets the active state of this component's own GameObject.
			cachedTransform.gameObject.SetActive( sw );
		}
	}
}
