using UnityEngine;

/// <summary>
/// Swim-level trap placed from the level config.
/// </summary>
public class TrapOcsen : MonoBehaviour
{
    public void Init(Vector3 posInit)
    {
        transform.position = posInit;
    }
}
