using UnityEngine;
namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Handles a grip, a zone the player can stick to
    /// </summary>
    public class Grip : MonoBehaviour
    {
        /// <summary>
        /// On trigger enter, we mark the character as gripping
        /// </summary>
        /// <param name="collider">Collider.</param>
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            // Only objects with both CharacterBehavior and CorgiController are affected. Anything
            // else entering the zone is ignored.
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
            
                controller.BehaviorState.Gripping = true;
        }

        /// <summary>
        /// When we're stuck, the character has the same rotation as we have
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
            // While gripping, the character takes the grip's rotation every physics step, so a
            // tilted grip tilts the character.
            if (controller.BehaviorState.Gripping)
            {
                col.transform.rotation = this.transform.rotation;
            }
        }

        /// <summary>
        /// On trigger exit, the character stops gripping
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
            
                // Leaving clears the flag unconditionally, even if the character still overlaps
                // another grip zone.
                controller.BehaviorState.Gripping = false;
        }
    }
}
