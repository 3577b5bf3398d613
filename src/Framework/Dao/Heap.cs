/*
 * Process-wide key/value store on top of Singleton. MasterManager puts each deserialized master
 * object here under its master name, and Get<T> later reads it back by class name.
 */
using System.Collections.Generic;
using Client.Framework.Dao.Master;
using Client.Framework.Core;
using DG.Tweening;

namespace Client.Framework.Dao
{
    /// <summary>
    /// ゲームデータを保存しておくクラス
    /// </summary>
    public class Heap : Singleton<Heap>
    {

        Dictionary<string, object> data = new Dictionary<string, object>();

        public void AllClear()
        {
            data.Clear();
        }

        public bool HasKey(string key)
        {
            return data.ContainsKey(key);
        }

        public void Set(string key,object value)
        {
            data[key] = value;
        }

        public object Get(string key)
        {
            object value = null;
            // A missing key yields null instead of throwing.
            if( data.TryGetValue(key, out value) == false)
            {
                value = null;
            }
            return value;
        }
    }

}
