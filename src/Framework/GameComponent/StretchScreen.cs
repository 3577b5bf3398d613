/*
 * Sets the camera's orthographic size to half of screenHeight in world units, so 1136 pixels at 1
 * pixel per unit gives 568.
 */
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.GameComponent
{
	[RequireComponent( typeof( Camera ) )]
	public class StretchScreen : SystemBehaviour
	{
		[SerializeField]
		float screenHeight = 1136;

		[SerializeField]
		float pixelPerUnit = 1;

		void Awake()
		{	
			var camera = GetComponent<Camera>();
			camera.orthographicSize = ( screenHeight / 2 ) / pixelPerUnit;
		}
	}
}
