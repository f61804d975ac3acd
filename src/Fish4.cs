using UnityEngine;

/// <summary>
/// Swim-level fish placed from the level config.
/// </summary>
public class Fish4 : MonoBehaviour
{
    public void Init(Vector3 posInit)
    {
        transform.position = posInit;
    }
}
