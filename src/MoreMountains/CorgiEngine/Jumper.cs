using UnityEngine;

namespace MoreMountains.CorgiEngine
{ 
	/// <summary>
	/// Add this  script to an object and pass it a JumpPlatformBoost value and it will provide a powerful jump to your character
	/// </summary>
	public class Jumper : MonoBehaviour 
	{
		public float JumpPlatformBoost = 40f;
		public virtual void OnTriggerStay2D(Collider2D collider)
		{
			CorgiController controller = collider.GetComponent<CorgiController>();
            if (controller == null)
            {
                return;
            }
			// Launch speed is sqrt(2 × height × gravity), and the minus makes the negative gravity
			// positive. With boost 40 and gravity -30, that is about 49. It is reapplied every
			// stay step.
			controller.SetVerticalForce (Mathf.Sqrt( 2f * JumpPlatformBoost * -controller.Parameters.Gravity));
		}		
	}
}
