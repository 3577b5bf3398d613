/*
 * Takes screenshots through a coroutine that runs an optional callback before the capture. It
 * captures at end of frame, then waits until the image file exists on disk plus a short delay.
 * Only then does it hand the file name to an optional callback.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace Client.Framework.Core
{
    public class ScreenShot : GameSingleton<ScreenShot>
    {
        //仮想スクリーンショットデリゲート（エディターのみ利用）
        public delegate void AfterCapture(string file_path);
        //仮想スクリーンショットデリゲート（エディターのみ利用）
        public delegate void BeforeCapture();

        /// <summary>
        /// Only the object returned by Instance keeps this component; a duplicate attached
        /// elsewhere is removed.
        /// </summary>
        private void Awake()
        {
            // 他のゲームオブジェクトにアタッチされているか調べる
            // アタッチされている場合は破棄する
            if (this != ScreenShot.Instance)
            {
                Object.Destroy(this);
                return;
            }
        }


        public void Capture(string file, BeforeCapture beforeFunc = null, AfterCapture afterFunc = null)
        {
            StartCoroutine(_capture(file, beforeFunc, afterFunc));
        }

        IEnumerator _capture(string file, BeforeCapture beforeFunc, AfterCapture afterFunc)
        {
            if (beforeFunc != null)
            {
                beforeFunc();
            }

            yield return new WaitForEndOfFrame();

            Application.CaptureScreenshot(file);

            yield return new WaitForEndOfFrame();

            // Mobile players write a relative name under persistentDataPath; the editor and
            // desktop players write it relative to the working folder.
            string filePath = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) ? Path.Combine(Application.persistentDataPath, file) : file;
            // There is no timeout. The coroutine polls once per frame until the file appears, then
            // waits 0.3 seconds more before reporting.
            while (!File.Exists(filePath))
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.3f);

            if (afterFunc != null)
            {
                // The callback receives the name that was passed in, not the resolved filePath.
                afterFunc(file);
            }
        }
    }
}
