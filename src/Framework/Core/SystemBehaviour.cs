/*
 * Base MonoBehaviour that caches its Transform and GameObject and provides an overridable
 * Initialize hook. SceneSingleton invokes that hook once when it creates or finds its instance.
 */
using UnityEngine;

namespace Client.Framework.Core
{
    /// <summary>
    /// そのやつ
    /// </summary>
    public class SystemBehaviour : MonoBehaviour
    {

        private Transform _transform;

        /// <summary>
        /// Filled on first use; Unity's null check also refills the cache if the stored reference
        /// has been destroyed.
        /// </summary>
        public Transform cachedTransform
        {
            get
            {
                if (_transform == null)
                {
                    _transform = transform;
                }
                return _transform;
            }
        }




        private GameObject _gameObject;

        public GameObject cachedGameObject
        {
            get
            {
                if (_gameObject == null)
                {
                    _gameObject = gameObject;
                }
                return _gameObject;
            }
        }
        //注意：Awake、OnDestroyとの使い分け
        public virtual void Initialize ()
        {
        }

        // オブジェクト削除はSetActiveで代替すること

        public virtual void SetActive(bool sw)
        {
            if (transform.gameObject != null)
            {
                transform.gameObject.SetActive(sw);
            }
        }

    }

}
