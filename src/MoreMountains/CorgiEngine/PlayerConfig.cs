/*
 * ScriptableObject asset, created from the GameConfiguration/PlayerMovement menu, that holds
 * movement tuning values and feature switches as data only.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	[CreateAssetMenu(fileName = "PlayerMovementConfig", menuName = "GameConfiguration/PlayerMovement", order = 1)]
	public class PlayerConfig : ScriptableObject
	{
		public float speedMove;
		public float gravity;
		public float jumpHeight;

		public bool jumpEnable;
		public bool meeattackEnable;
		public bool jetpackEnable;
	}
}
