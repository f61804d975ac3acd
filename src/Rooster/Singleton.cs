using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Scene singleton: the instance placed in the scene, or one made on first access. It is not
    /// kept across scene loads unless the subclass asks for it.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Overrides must call base.Awake() so the instance is stored.
        /// </summary>
        public virtual void Awake()
        {
            _instance = this as T;
        }
    }
}
