using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Anything that can be hurt: the hero, enemies and breakable hazards.
    /// </summary>
    public interface CanTakeDamage
    {
        void TakeDamage(int damage, Vector2 force, GameObject instigator);
    }
}
