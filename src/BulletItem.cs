using UnityEngine;

/// <summary>
/// Bullet pickup; the level editor finds it by type.
/// </summary>
public class BulletItem : MonoBehaviour
{
}
