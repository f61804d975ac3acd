using UnityEngine;

namespace MoreMountains.CorgiEngine
{ 
	/// <summary>
	/// Add this script to an object with a renderer, and it'll pick a random sprite from the list fed in the inspector at start
	/// </summary>
	[RequireComponent(typeof(SpriteRenderer))]
	public class RandomSprite : MonoBehaviour 
	{
		public Sprite[] SpriteCollection;
		/// <summary>
		/// On Start(), we pick a random sprite
		/// </summary>
		protected virtual void Start()
		{
			// Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can
			// be picked. An empty or unassigned array throws.
			this.GetComponent<SpriteRenderer>().sprite = SpriteCollection [Random.Range (0, SpriteCollection.Length)];
		}
	}
}
