/*
 * Spins Target endlessly through full turns about z, one turn per duration seconds.
 */
using DG.Tweening;
using UnityEngine;

public class TrapSaw2 : MonoBehaviour
{
    public bool ConstDuration;
    public float duration;
    public Transform Target;
    // Use this for initialization
    void Start()
    {
        if (!ConstDuration)
        {
            // The int overload of Random.Range excludes its maximum, so the duration is 2 or 3
            // seconds. It is re-rolled after every turn.
            duration = Random.Range(2, 4);
        }

        Rotate();
    }
    void Rotate()
    {
        // FastBeyond360 makes the 360-degree target a full turn instead of no rotation.
        Target.DORotate(new Vector3(0, 0, 360), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (!ConstDuration)
            {
                duration = Random.Range(2, 4);
            }

            Rotate();
        });
    }
}
