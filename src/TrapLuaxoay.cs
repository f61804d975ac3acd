/*
 * Swings the object back and forth about z, between -angle and +angle degrees.
 */
using DG.Tweening;
using UnityEngine;

public class TrapLuaxoay : MonoBehaviour
{
    public int angle;
    public float duration;
    // Use this for initialization
    void Start()
    {
        RotateLeft(0);
    }

    void RotateLeft(float time)
    {
        // Each leg tweens to an absolute angle, so the first leg starts from the initial rotation.
        // Every later leg covers 2×angle in duration seconds, and each completion starts the
        // opposite leg.
        transform.DORotate(new Vector3(0, 0, -angle), duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            RotateRight(duration);
        });
    }

    void RotateRight(float time)
    {
        transform.DORotate(new Vector3(0, 0, angle), duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            RotateLeft(duration);
        });
    }
}
