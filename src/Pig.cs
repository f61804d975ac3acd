using UnityEngine;

/// <summary>
/// Fly-level flying pig placed from the level config.
/// </summary>
public class Pig : MonoBehaviour
{
    public void Init(Vector3 posInit)
    {
        transform.position = posInit;
    }
}
