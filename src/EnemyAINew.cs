using System.Collections;
using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// Ground enemy. type is its 1-based kind in the enemy pools; it may carry the level's key, and
/// an enemy spawned by a sub-map reports its death there.
/// </summary>
public class EnemyAINew : MonoBehaviour
{
    public int type;
    public bool IsContainKey;
    [HideInInspector]
    public LoadSubMap SubMapParent;

    // Seconds a hit pushes the enemy before it stops sliding.
    private const float HurtPushTime = 0.2f;

    private CorgiController _controller;

    void Awake()
    {
        _controller = GetComponent<CorgiController>();
    }

    /// <summary>
    /// Pushes the enemy away from the instigator: the x force is negated when the instigator is
    /// on its right.
    /// </summary>
    public IEnumerator SetForceHurt(Vector2 force, GameObject instigator)
    {
        if (instigator.transform.position.x > transform.position.x)
        {
            force.x = -force.x;
        }
        _controller.SetForce(force);
        yield return new WaitForSeconds(HurtPushTime);
        _controller.SetHorizontalForce(0f);
    }

    /// <summary>
    /// Each is used once: the sub-map counts this death, and a carried key goes to the hero.
    /// </summary>
    public void EnemyDie()
    {
        if (SubMapParent != null)
        {
            SubMapParent.EnemyDie();
            SubMapParent = null;
        }
        if (IsContainKey)
        {
            IsContainKey = false;
            GameManager.Instance.OnPlayerEatKey();
        }
    }
}
