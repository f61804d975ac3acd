using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// Persistent singleton.
	/// </summary>
	public class PersistentSingleton<T> : MonoBehaviour where T : Component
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
				if (_instance==null)
				{
					_instance=FindObjectOfType<T>();
					if (_instance==null)	
					{
						// AddComponent runs Awake before returning, so the new object registers
						// itself and is kept across loads there.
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
			if (_instance == null)
			{
				//If I am the first instance, make me the Singleton
				_instance = this as T;
				// Only the first instance persists across scene loads; later copies are destroyed
				// below.
				DontDestroyOnLoad(transform.gameObject);				
			}
			else
			{
				//If a Singleton already exists and you find
				//another reference in scene, destroy it!
				if(this != _instance)
					Destroy(this.gameObject);
			}
		}
	}
}
