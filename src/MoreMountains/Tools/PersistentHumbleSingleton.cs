using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// Humble singleton, which link the instance.
	/// </summary>
	public class PersistentHumbleSingleton<T> : MonoBehaviour where T : Component
	{		
		/// <summary>
		/// Holds the instance found or created first; Awake only fills it when it is still empty.
		/// </summary>
		protected static T _instance;
		public float InitializationTime;
		
		/// <summary>
		/// Singleton design pattern
		/// </summary>
		/// <value>The instance.</value>
		public static T Instance
		{
			get
			{
				if (_instance==null)
				{
					_instance=FindObjectOfType<T>();
					if (_instance==null)	
					{
						// If the scene has none, a hidden object is created that is never saved
						// with the scene.
						_instance	= new GameObject { hideFlags = HideFlags.HideAndDontSave }.AddComponent<T>();
                    }
				}				
				return _instance;
			}
		}

		protected virtual void Awake ()
		{
      
			// Recorded before the scan below, which compares start times to decide which copies
			// are older.
			InitializationTime = Time.time;
			DontDestroyOnLoad(gameObject);

			// we check for other humble singletons already present in the scene
			// and destroy them if they're older
			T[] singletons = FindObjectsOfType<T>();
			foreach (T singleton in singletons)
			{
				if (singleton != this)
				{
					if (singleton.GetComponent<PersistentHumbleSingleton<T>>().InitializationTime < this.InitializationTime)
					{						
						Destroy(singleton.gameObject);
					}
				}
			}

			// if there's no instance yet, we store this one
			if (_instance == null)
			{
				_instance = this as T;
			}
		}		
	}
}
