/*
 * Lazily creates one shared instance of a plain class with new() on the first Instance access, and
 * returns that same object afterwards.
 */
using UnityEngine;

namespace Client.Framework.Core
{
    /// ジェネリックシングルトンコード
    /// Singleton<HogeManager>.Instnace.Foo();
    public class Singleton<T> where T : new()
    {
        #region Instance
        private static T instance = default(T);

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }

                return instance;
            }
        }
        #endregion Instance
    }


}
