using UnityEngine;
using MoreMountains.CorgiEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// Simple class to allow for instant restart (and quick tests)
	/// </summary>
	public class LevelRestarter : MonoBehaviour 
	{
		protected virtual void OnTriggerEnter2D(Collider2D collider)
		{
			// The comparison is on the tag string exactly. A matching collider reloads the current
			// scene by name.
			if (collider.tag=="Player")
			{
				LoadingSceneManager.LoadScene (SceneManager.GetActiveScene ().name);
			}
		}
	}
}
