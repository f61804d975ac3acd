using UnityEngine;

/// <summary>
/// Skeleton enemy; it may carry the level's key.
/// </summary>
public class SkeletonEnemy : MonoBehaviour
{
    public bool IsContainKey;
}
