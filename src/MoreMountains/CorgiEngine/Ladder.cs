using UnityEngine;
namespace MoreMountains.CorgiEngine
{ 
	/// <summary>
	/// A class that handles ladders, providing the proper mode for the character
	/// </summary>
	public class Ladder : MonoBehaviour
    {
        /// <summary>
        /// Optional. Its y marks the ladder top. Without it, the top of this object's
        /// SpriteRenderer bounds is used, so that component must then exist.
        /// </summary>
        public GameObject ladderPlatform;
		/// <summary>
		/// On trigger enter, we enable ladder colliding mode
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void OnTriggerEnter2D(Collider2D collider)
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

            controller.BehaviorState.LadderColliding = true;
		}

		/// <summary>
		/// While the character is colliding with the ladder, we position it on the x axis at its center
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void OnTriggerStay2D(Collider2D collider)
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
            // Re-set on every stay step so the flag holds for as long as the character remains
            // inside.
            controller.BehaviorState.LadderColliding = true;
            if (controller.BehaviorState.LadderClimbing)
            {
				// While climbing, only x is snapped to the ladder's centre, and y is left to the
				// climb.
				col.transform.position = new Vector2(transform.position.x, col.transform.position.y);
			}
            
			if(ladderPlatform != null)
			{
				// Once the character's feet are above the top, climbing stops and collisions come
				// back so it can stand on the top.
				if(ladderPlatform.transform.position.y < col.BottomPosition.y)
				{
					controller.BehaviorState.LadderClimbing = false;
					controller.BehaviorState.CanMoveFreely = true;
					controller.BehaviorState.LadderClimbingSpeed = 0;
					col.CollisionsOn ();
				}
			}
			else if(GetComponent<SpriteRenderer>().bounds.max.y < col.BottomPosition.y)
			{
				controller.BehaviorState.LadderClimbing = false;
				controller.BehaviorState.CanMoveFreely = true;
				controller.BehaviorState.LadderClimbingSpeed = 0;
				col.CollisionsOn ();
			}
        }

		/// <summary>
		/// On trigger exit, we disable ladder colliding mode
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
                // Leaving the ladder also ends climbing and frees movement.
                controller.BehaviorState.LadderColliding = false;
				controller.BehaviorState.LadderClimbing = false;
				controller.BehaviorState.CanMoveFreely = true;
		}
	}
}
