/*
 * Holds this object's world scale at the value it had in Start, whatever its parents do, by
 * resetting its local scale every frame.
 */
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.View
{
	public class DisDependScale : SystemBehaviour
	{
		public Vector3 defaultScale = Vector3.zero;

		void Start()
		{
			this.defaultScale = this.cachedTransform.lossyScale;
		}

		void Update()
		{
			var lossyScale = this.cachedTransform.lossyScale;
			var localScale = this.cachedTransform.localScale;

			// Example: if the parents double, lossy becomes 2 while local is 1 and default is 1,
			// so local is set to 1 / 2 × 1 = 0.5.
			this.transform.localScale = new Vector3( localScale.x / lossyScale.x * this.defaultScale.x, localScale.y / lossyScale.y * this.defaultScale.y, localScale.z / lossyScale.z * this.defaultScale.z );
		}
	}
}
