/*
 * Lazily supplies one instance of a SystemBehaviour per scene. On first access it looks for an
 * existing component in the scene, and otherwise creates a GameObject named after the type and
 * adds the component. It then calls Initialize once.
 */
using UnityEngine;

namespace Client.Framework.Core
{
    /// <summary>
    /// シーン遷移で破棄される＆作成されるシングルトン生成用のクラス
    /// 最初空でも自動作成
    /// </summary>
    /// <typeparam name="T">Singletonにしたいコンポーネントを継承したClass or Component</typeparam>
    public class SceneSingleton<T> : SystemBehaviour where T : SystemBehaviour
    {
        private static T instance = null;

        public static T Instance
        {
            get
            {
                // Unity's overloaded == reports destroyed objects as null. After a scene unloads,
                // the next access therefore finds or creates a fresh instance.
                if (instance == null)
                {
                    Debug.Log("create SingletonBehaviour<" + typeof(T) + ">");
                    instance = (T)GameObject.FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        Debug.Log(typeof(T) + "is nothing");
                        var obj = new GameObject(typeof (T).Name);
                        instance = obj.AddComponent<T> ();
                    }
                    instance.Initialize ();
                }
                return instance;
            }
        }

        public override void Initialize ()
        {
            Debug.Log (name + " is Initialized");
        }
    }


}
