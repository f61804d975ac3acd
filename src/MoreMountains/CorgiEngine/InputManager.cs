using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Player input, on the GameManager object.
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Ends the hero's melee attack, e.g. when the melee button is released or a tutorial step
        /// closes.
        /// </summary>
        public void MeleeStop()
        {
            CharacterBehavior player = GameManager.Instance.Player;
            if (player != null)
            {
                player.BehaviorState.Attacking = false;
            }
        }
    }
}
