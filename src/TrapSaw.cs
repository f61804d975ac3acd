/*
 * Moves the object endlessly up and down between the y values of its first two waypoints, pausing
 * before each leg.
 */
using DG.Tweening;
using UnityEngine;

public class TrapSaw : MonoBehaviour
{
    public Vector3[] localWaypoints;
    private Vector3[] globalWaypoints;

    public float duration = 2f;
    private float nextMoveTime;
    public float DelayAwake;
    private Tweener tweener;
	
    float timewait;
	
    void Start()
    {
        nextMoveTime = DelayAwake;

        // The offsets are fixed in world space once at start, so later movement of the object does
        // not shift the path. For example, position y 2 plus an offset y of 3 gives a target y of
        // 5. At least two waypoints are required, and only their y values are used.
        globalWaypoints = new Vector3[localWaypoints.Length];
        for (int i = 0; i < localWaypoints.Length; i++)
        {
            globalWaypoints[i] = localWaypoints[i] + transform.position;
        }

        MovePathUp();
    }

    void MovePathUp()
    {
        // Tweens toward waypoint 1 after a one-second delay; the return leg waits half a second.
        // Each completion starts the other leg.
        tweener = transform.DOMoveY(globalWaypoints[1].y, duration).SetEase(Ease.Linear).SetDelay(1f).OnComplete(() =>
        {
            MovePathDown();
        });
    }
    void MovePathDown()
    {
        tweener = transform.DOMoveY(globalWaypoints[0].y, duration).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(() =>
        {
            MovePathUp();
        });
    }

    void OnDrawGizmos()
    {
        if (localWaypoints != null)
        {
            Gizmos.color = Color.red;
            float size = .3f;

            for (int i = 0; i < localWaypoints.Length; i++)
            {
                // While playing, the gizmos stay on the cached world points; in the editor they
                // follow the object. Each point is drawn as a cross reaching 0.3 units each way.
                Vector3 globalWaypointPos = (Application.isPlaying) ? globalWaypoints[i] : localWaypoints[i] + transform.position;
                Gizmos.DrawLine(globalWaypointPos - Vector3.up * size, globalWaypointPos + Vector3.up * size);
                Gizmos.DrawLine(globalWaypointPos - Vector3.left * size, globalWaypointPos + Vector3.left * size);
            }
        }
    }
}
