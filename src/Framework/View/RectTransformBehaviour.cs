/*
 * Wraps a RectTransform with position and size properties and a scale that can be mirrored
 * horizontally. Scale and flip are stored separately and combined on every set. Because of this,
 * the scale property returns the unmirrored value.
 */
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.View
{
	public class RectTransformBehaviour : SystemBehaviour
	{
		RectTransform rectTransform;

		float _flip = 1.0f;

		/// <summary>
		/// Starts at one and is not read from the transform. The first scale or flip set therefore
		/// overwrites any existing local scale.
		/// </summary>
		Vector3 _scale = Vector3.one;

		public RectTransform cachedRectTransform {
			get {
				if( rectTransform == null ) {
					rectTransform = GetComponent<RectTransform>();
				}
				return rectTransform;
			}
		}

		public Vector2 position {
			get {
				return cachedRectTransform.anchoredPosition;
			}
			set {
				cachedRectTransform.anchoredPosition = new Vector2( value.x, value.y );
			}
		}

		public Vector2 size {
			get {
				return cachedRectTransform.sizeDelta;
			}
			set {
				cachedRectTransform.sizeDelta = value;
			}
		}

		public Vector3 scale {
			get {
				return _scale;
			}
			set {
				_scale = value;
				// Example: scale (2,1,1) with flip true gives a local scale of (-2,1,1), while the
				// scale getter still returns (2,1,1).
				cachedRectTransform.localScale = new Vector3( _scale.x * _flip, _scale.y, _scale.z );
			}
		}

		public bool flip {
			get {
				return _flip < 0.0f;
			}
			set {
				// Mirroring multiplies only X by -1, so flipping twice returns to the stored
				// scale.
				_flip = value ? -1.0f : 1.0f;
				cachedRectTransform.localScale = new Vector3( _scale.x * _flip, _scale.y, _scale.z );
			}
		}
	}
}
