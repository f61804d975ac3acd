using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// Simple singleton, which doesn't persist between scenes.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Component
	{		
		protected static T _instance;
		
		/// <summary>
		/// Singleton design pattern
		/// </summary>
		/// <value>The instance.</value>
		public static T Instance
		{
			get
			{
				// Awake always overwrites the cache, so the object that woke last wins. This
				// lookup only covers access before any Awake or after the cached object is
				// destroyed.
				if (_instance == null)
				{
					_instance=FindObjectOfType<T>();
					if (_instance==null)	
					{
						GameObject go = new GameObject();
						_instance=go.AddComponent<T>();
					}
				}				
				return _instance;
			}
		}
		
		
		/// <summary>
		/// On awake, we initialize our instance. Make sure to call base.Awake() in override if you need awake.
		/// </summary>
		protected virtual void Awake ()
		{
			// Save a reference to the Singleton<T> component as our singleton instance
			_instance = this as T;
		}
	}	
}
