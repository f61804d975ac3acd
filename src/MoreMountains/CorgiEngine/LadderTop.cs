using UnityEngine;
namespace MoreMountains.CorgiEngine
{ 
	/// <summary>
	/// A class that trigger information about wheter a character is at the top of the ladder, in the process of doing so, or not.
	/// This makes it possible to properly reposition the character on the Y axis when needed
	/// </summary>
	public class LadderTop : MonoBehaviour
	{
		/// <summary>
		/// While the character is at the top of the ladder (moving from down to up), we turn the ladder top mode on
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void OnTriggerStay2D(Collider2D collider)
		{
                // Same filter as Ladder: both CharacterBehavior and CorgiController are required.
                CharacterBehavior controller = collider.GetComponent<CharacterBehavior>();
            if (controller == null)
            {
                return;
            }

            CorgiController col = collider.GetComponent<CorgiController>();
            if (col == null)
            {
                return;
            }
            // The flag is reasserted every physics step while inside and cleared only on exit. It
            // is never set on enter alone.
            controller.BehaviorState.LadderTopColliding = true;
        }

		/// <summary>
		/// On trigger exit, we turn the mode off
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void OnTriggerExit2D(Collider2D collider)
		{
				CharacterBehavior controller = collider.GetComponent<CharacterBehavior>();
				if (controller == null)
				{
					return;
				}

				CorgiController col = collider.GetComponent<CorgiController>();
            if (col == null)
            {
                return;
            }
            controller.BehaviorState.LadderTopColliding = false;
		}
	}
}
