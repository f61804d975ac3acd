using UnityEngine;

/// <summary>
/// Mushroom bonus pickup; the level editor finds it by type.
/// </summary>
public class ItemBonus : MonoBehaviour
{
}
