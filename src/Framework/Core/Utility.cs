/*
 * Static helpers for time formatting, bit flags, a text escape replacement, and a component lookup
 * that halts the editor when the component is missing.
 */
using UnityEngine;
using System;

namespace Client.Framework.Core
{
	public static class Utility 
	{
		/// <summary>
		/// Seconds since the Unix epoch in UTC, with fractional seconds truncated by the cast.
		/// </summary>
		public static long GetUnixTime()
		{
			var unixBase = new DateTime(1970,1,1,0,0,0,0);
			var now = DateTime.Now;
			now = now.ToUniversalTime();

			var diff = now - unixBase;
			return (long)diff.TotalSeconds;
		}


        /// <summary>
        /// Example: 3725 gives hour 1, min 2, sec 5, so "01:02:05". Hours do not wrap at 24, so
        /// 90000 gives "25:00:00".
        /// </summary>
        public static string UnixToHHMMSS(long time)
		{
			long hour = time / 3600;
			long min = (time - hour*3600)/60;
			long sec = time % 60;

			return string.Format("{0:D2}:{1:D2}:{2:D2}",hour,min,sec);
        }

        /// <summary>
        /// Example: 125 gives "02:05"; minutes do not wrap, so 3600 gives "60:00".
        /// </summary>
        public static string UnixToMMSS(int time)
        {
            long min = time / 60;
            long sec = (time) % 60;
            return string.Format("{0:D2}:{1:D2}", min, sec);
        }

        public static bool IsBit(int flag, int bit)
        {
            // True when any bit of the mask is set in flag, not necessarily all of them.
            return ((flag & bit) != 0);
        }

        public static void ClearBit(ref int flag, int bit)
        {
            flag &= ~bit;
        }

        // 特定文字を置ぎかえる
        public static string ConvertString(string str)
        {
            // Turns the two-character sequence yen sign plus n into a real newline.
            return str.Replace("¥n", "\n");
        }

        /// <summary>
        /// GameObjectからコンポーネント名で取得、エラーの場合ログを出してブレークする
        /// コンポーネントを手動でアタッチするとGameoObjectの埋め込みを忘れてリファクタリングに不利に
        /// なるので強制的に処理をストップさせてデバッグ精度に力を入れる
        /// </summary>
        /// <param name="obj">Target GameObject.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T GetSafeComponent<T>(this GameObject obj) where T : SystemBehaviour{
            T component = obj.GetComponent<T>();
            if (component == null)
            {
                Debug.LogError("Expected to find component of type " + typeof(T) + " but found none", obj);
                // Execution pauses in the editor, but the method still returns null, so callers
                // must handle a missing component.
                Debug.Break();
            }
            return component;
        }

    }
}
