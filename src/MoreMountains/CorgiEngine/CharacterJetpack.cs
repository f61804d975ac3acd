using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Jetpack ability of the hero. MainCharacter turns it on and off with the movement config's
    /// permission.
    /// </summary>
    public class CharacterJetpack : MonoBehaviour
    {
    }
}
