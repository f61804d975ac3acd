using UnityEngine;

/// <summary>
/// Breakable bonus jar; the level editor finds it by type.
/// </summary>
public class BinhBonus : MonoBehaviour
{
}
