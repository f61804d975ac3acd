using UnityEngine;

/// <summary>
/// Swim-level bullet trap; its size is saved and read back from localScale.y.
/// </summary>
public class TrapBullet2 : MonoBehaviour
{
    public void Init(Vector3 posInit, float _ScaleSize)
    {
        transform.position = posInit;
        transform.localScale = new Vector3(_ScaleSize, _ScaleSize, 1f);
    }
}
