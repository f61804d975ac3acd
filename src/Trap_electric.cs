using UnityEngine;

/// <summary>
/// Fly-level electric barrier, turned by its z angle.
/// </summary>
public class Trap_electric : MonoBehaviour
{
    public void Init(Vector3 posInit, float rotateZ)
    {
        transform.position = posInit;
        transform.rotation = Quaternion.Euler(0f, 0f, rotateZ);
    }
}
