using System;
using System.Collections;
using UnityEngine;

namespace Client.Framework.Native.Platform
{
	/// <summary>
	/// NativeHelperAndroid.
	/// </summary>
	public class NativeHelperAndroid : MonoBehaviour, INativeHelper
	{
		public const string targetName = "Android";

		#region LocalNotification
		/// <summary>
		/// Both notification calls have empty bodies here.
		/// </summary>
		public void SetLocalNotification(string comment, DateTime dateTime)
		{
			// Android未対応
		}

		public void ClearLocalNitification()
		{
			// Android未対応
		}
		#endregion

		#region Tweet
		/// <summary>
		/// The coroutine starts before the share page opens and reports "success" after 1 s,
		/// whatever the user does there.
		/// </summary>
		public void Tweet(string text, string url, string img_file, string callback_obj, string callback_method)
		{
			StartCoroutine(this.waitSendMessage(1.0f, callback_obj, callback_method, "success"));
			Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text + " " + url));
		}

		IEnumerator waitSendMessage (float interval, string callback_obj, string callback_method, string result)
		{
			yield return new WaitForSeconds (interval);
			// GameObject.Find returns the first active object with that name.
			GameObject obj = GameObject.Find(callback_obj);
			obj.SendMessage( callback_method, result);
			yield break;
		}
		#endregion
	}
}
