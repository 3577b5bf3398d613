/*
 * Tracks named timers against Unix time, each either a one-shot deadline or a repeating timer that
 * counts elapsed intervals. Timers are held in a dictionary and also written to UserData under
 * keys made of a SaveKey name followed by the timer key. SetOnce and SetRepeat write both places.
 * Every query goes through _GetProgressWork, which rebuilds a timer from storage when it is not in
 * memory and caches it, so timers outlive a restart. UpdateRepeat moves a repeating timer's start
 * to now, so GetAddNum counts again from zero.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Core;

namespace Client.Framework.Dao
{
    internal class ProgressData
    {
        /// <summary>
        /// In-memory record for one key, holding the same four values that _SaveUserData persists.
        /// </summary>
        private class ProgressWork
        {
            /// <summary>
            /// ワークのタイプ
            /// </summary>
            public ProgressType type;

            /// <summary>
            /// 搭乗終了時間
            /// </summary>
            public long finishTime;

            /// <summary>
            /// 現在の時間
            /// </summary>
            public long startTime;

            /// <summary>
            /// 搭乗間隔
            /// </summary>
            public float interval;

            public ProgressWork(ProgressType type,long startTime,long finishTime,float interval)
            {
                this.type       = type;
                this.startTime  = startTime;
                this.finishTime = finishTime;
                this.interval   = interval;
            }
        }

        /// <summary>
        /// The member name is what gets stored and later read back with Enum.Parse, so renaming a
        /// member stops saved timers of that type from loading.
        /// </summary>
        private enum ProgressType
        {
            Once,
            Repeat,
        }

        // 保存用キー
        private enum SaveKey{
            /// <summary>
            /// Each name is put in front of the timer key to form a storage key, e.g.
            /// ProgressStartTime with key "coin" gives "ProgressStartTimecoin".
            /// </summary>
            ProgressType,
            ProgressFinishTime,
            ProgressStartTime,
            ProgressInterval,
            ProgressMax,
            ProgressCurrent,
        }

        private static ProgressData instance;

        /// <summary>
        /// 保存されているObject
        /// </summary>
        private Dictionary<string,ProgressWork> _progressDict = new Dictionary<string, ProgressWork>();
        /// <summary>
        /// インスタンス
        /// </summary>
        /// <value>The instance.</value>
        public static ProgressData Instance {
            get {
                if (instance == null)
                {
                    instance = new ProgressData ();
                }
                return instance;
            }
        }

        /// <summary>
        /// 進捗管理を解除する
        /// </summary>
        /// <param name="key">Key.</param>
        public void ClearKey(string key)
        {
            // Only a key already in the dictionary is cleared; the stored type is blanked, which
            // _GetProgressWork reads as no timer.
            if (_progressDict.ContainsKey (key))
            {
                UserData.Instance.SetString (SaveKey.ProgressType.ToString () + key, string.Empty);
                UserData.Instance.SetInt (SaveKey.ProgressFinishTime.ToString () + key, 0, save: true);
                UserData.Instance.SetInt (SaveKey.ProgressStartTime.ToString () + key, 0, save : true);
                UserData.Instance.SetFloat (SaveKey.ProgressInterval.ToString () + key, 0.0f, save : true);

                _progressDict.Remove (key);
            }
        }

        /// <summary>
        /// 進捗管理をセット（一回のみ）
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="interval">Duration.</param>
        public void SetOnce(string key,long interval)
        {
            // The finish is now plus interval, in GetUnixTime units; e.g. now 1000 and interval 60
            // gives finish 1060. The interval is stored as 0 because Once timers never count
            // intervals.
            long current = Utility.GetUnixTime();
            long finish = current + interval;

            // An existing entry is changed in place, so a ProgressWork reference obtained earlier
            // sees the new values.
            if (_progressDict.ContainsKey (key))
            {
                _progressDict [key].type       = ProgressType.Once;
                _progressDict [key].startTime  = current;
                _progressDict [key].finishTime = finish;
                _progressDict [key].interval   = 0.0f;
            } else {
                _progressDict [key] = new ProgressWork (ProgressType.Once, current, finish, 0.0f);
            }

            // データを保存しておく
            _SaveUserData (key,ProgressType.Once,current,finish,0);
        }

        /// <summary>
        /// 進捗管理をセット（繰り返し）
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="totalTime">Total time.</param>
        /// <param name="interval">Interval.</param>
        public void SetRepeat(string key,long totalTime,float interval)
        {
            long current       = Utility.GetUnixTime ();
            long finish        = current + totalTime;

            // A totalTime of 0 stores finish 0, which GetAddNum treats as a timer with no end.
            if (totalTime == 0)
            {
                finish = 0;
            }

            if (_progressDict.ContainsKey (key))
            {
                _progressDict [key].interval   = interval;
                _progressDict [key].startTime  = current;
                _progressDict [key].finishTime = finish;
            } else {
                _progressDict [key] = new ProgressWork (ProgressType.Repeat, current, finish, interval);
            }

            // データを保存しておく
            _SaveUserData (key,ProgressType.Repeat,current,finish,interval);
        }

        /// <summary>
        /// リピート型の進捗管理を更新
        /// </summary>
        /// <param name="key"></param>
        public void UpdateRepeat(string key)
        {
            // Unknown keys are ignored; otherwise only the start time moves, and finish time and
            // interval stay as they were set.
            var unix = Utility.GetUnixTime ();
            var worker = _GetProgressWork (key);
            if (worker != null)
            {
                worker.startTime = unix;
                _UpdateSaveUserData (key, unix);
            }
        }

        public bool HasKey(string key)
        {
            var process = _GetProgressWork (key);
            return (process == null) ? false : true;
        }

        /// <summary>
        /// Unknown keys report false; a Repeat timer set with totalTime 0 has finish 0 and so
        /// reports true straight away.
        /// </summary>
        public bool IsFinished(string key)
        {
            var process = _GetProgressWork (key);

            if (process == null)
            {
                return false;
            }

            return (process.finishTime <= Utility.GetUnixTime ()) ? true : false;
        }

        /// <summary>
        /// Returns how many whole intervals have passed since startTime, stopping the count at
        /// finishTime when one is set; Once timers and unknown keys give 0.
        /// </summary>
        public int GetAddNum(string key)
        {
            var process = _GetProgressWork (key);

            if (process == null)
            {
                return 0;
            }

            // ONCE型の場合は常に0とする
            if (process.type == ProgressType.Once)
            {
                return 0;
            }

            // Worked example: start 100, interval 30, finish 200 and now 250 caps current to 200,
            // so past is 100 and the result is floor(100/30) = 3.
            long current = Utility.GetUnixTime ();
            if (process.finishTime <= 0)
            {
                // 無限ループの場合
            }else if (process.finishTime < current)
            {
                // もし Finish Time を過ぎていたら、Finishタイムで更新する
                current = process.finishTime;
            }

            float past = current - process.startTime;
            return (int)Mathf.Floor (past/process.interval);
        }
        #region 内部処理

        /// <summary>
        /// Progressの情報を取得
        /// </summary>
        /// <returns>The progress work.</returns>
        /// <param name="key">Key.</param>
        private ProgressWork _GetProgressWork(string key)
        {
            // Checks memory first; otherwise reads the stored type, returns null when it is empty
            // or missing, and caches the rebuilt record so later calls skip storage.
            if (_progressDict.ContainsKey (key))
            {
                return _progressDict [key];
            }else
            {
                var save_type = UserData.Instance.GetString (SaveKey.ProgressType.ToString () + key);

                if (string.IsNullOrEmpty (save_type))
                {
                    return null;
                }

                long finish= UserData.Instance.GetInt (SaveKey.ProgressFinishTime.ToString () + key);
                long start = UserData.Instance.GetInt (SaveKey.ProgressStartTime.ToString () + key);
                float interval = UserData.Instance.GetFloat (SaveKey.ProgressInterval.ToString () + key);
            
                // Enum.Parse throws if the stored text is not a ProgressType member name.
                var type = (ProgressType)System.Enum.Parse (typeof(ProgressType), save_type);
                _progressDict [key] = new ProgressWork(type,start,finish,interval);

                return _progressDict [key];
            }
        }

        private void _SaveUserData(string key,ProgressType type,long startTime,long finishTime,float interval)
        {
            UserData.Instance.SetString (SaveKey.ProgressType.ToString () + key, type.ToString ());
            // Times are narrowed to int for storage and come back through GetInt, then widened to
            // long when loaded.
            UserData.Instance.SetInt (SaveKey.ProgressFinishTime.ToString () + key, (int)finishTime, save : true);
            UserData.Instance.SetInt (SaveKey.ProgressStartTime.ToString () + key, (int)startTime, save : true);
            UserData.Instance.SetFloat (SaveKey.ProgressInterval.ToString () + key, interval, save : true);
        }

        private void _UpdateSaveUserData(string key,long startTime)
        {
            // Only the start time is rewritten; the stored type, finish and interval keep their
            // values.
            UserData.Instance.SetInt (SaveKey.ProgressStartTime.ToString () + key, (int)startTime, save : true);
        }

        #endregion 内部処理

    }
}
