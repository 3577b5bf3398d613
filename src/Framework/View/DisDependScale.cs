using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.View
{
	/// <summary>
	/// Keeps the world scale captured in Start by dividing out the parents' scale every frame; a
	/// zero lossy scale component yields infinity or NaN.
	/// </summary>
	public class DisDependScale : SystemBehaviour
	{
		public Vector3 defaultScale = Vector3.zero;

		void Start()
		{
			this.defaultScale = this.cachedTransform.lossyScale;
		}

		void Update()
		{
			var sc = this.cachedTransform.lossyScale;
			var s = this.cachedTransform.localScale;

			this.transform.localScale = new Vector3( s.x / sc.x * this.defaultScale.x, s.y / sc.y * this.defaultScale.y, s.z / sc.z * this.defaultScale.z );
		}
	}
}
