/*
 * Sends HTTP GET and POST requests with Unity's WWW and starts one coroutine per request. Each
 * coroutine waits until the request is done or TIME_OUT seconds pass, logs success or error, and
 * then invokes the callback. The WWW object is returned at once, so callers may also poll it.
 */
using UnityEngine;
using System.Collections;
using Client.Framework.Core;
using System.Collections.Generic;

namespace Client.Framework.Dao
{
	/// <summary>
	/// HTTP通信
	/// </summary>
	internal class Rest : GameSingleton<Rest>
	{
		/// <summary>
		/// Seconds measured against Time.time, so the limit follows scaled game time.
		/// </summary>
		private const float TIME_OUT  = 5;

		public Rest()
		{
		}

		/// <summary>
		/// GET
		/// </summary>
		public WWW GET(string url,System.Action<WWW> callback)
		{
			WWW www = new WWW (url);
			StartCoroutine( WaitForRequest (www,callback));
			return www;
		}

		/// <summary>
		/// POST
		/// </summary>
		public WWW POST(string url,Dictionary<string, string> post,System.Action<WWW> callback)
		{
			WWWForm form = new WWWForm ();

			// Each dictionary pair becomes one form field.
			foreach (KeyValuePair<string, string> e in post) {
				form.AddField(e.Key, e.Value);
			}

			WWW www = new WWW (url,form);
			StartCoroutine( WaitForRequest (www,callback));

			return www;
		}

		/// <summary>
		/// コールバックを待つ
		/// </summary>
		private IEnumerator WaitForRequest(WWW www,System.Action<WWW> callback)
		{
			yield return StartCoroutine( ResponceCheckForTimeOutWWW (www,TIME_OUT));

			// check for errors
			if (www.error == null)
			{
				Debug.Log("WWW Success: " + www.text);
			} else {
				Debug.Log("WWW Error: "+ www.error);
			}  

			if (callback != null)
			{
				callback (www);
			}
		}

		private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout){
			// 純粋に WWW だけで行う処理の場合
			float requestTime = Time.time;
			// On timeout the loop only stops waiting; the request is not cancelled and the
			// callback still runs with whatever state www holds.
			while (!www.isDone)
			{
				if (Time.time - requestTime < timeout)
				{
					yield return null;
				}else {
					Debug.LogWarning("TimeOut"); 
					break;
				}
			}
			yield return null;
		}
	}
}
