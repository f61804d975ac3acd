using UnityEngine;

/// <summary>
/// Swim-level fish that swims between its spawn X and TargetX.
/// </summary>
public class Fish5 : MonoBehaviour
{
    public float TargetX;

    public void Init(Vector3 posInit, float _TargetX, float _ScaleSize)
    {
        transform.position = posInit;
        TargetX = _TargetX;
        transform.localScale = new Vector3(_ScaleSize, _ScaleSize, 1f);
    }
}
