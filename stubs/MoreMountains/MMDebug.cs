// Stand-in for the platformer engine's debug helpers (MoreMountains.Tools.MMDebug): a ray cast through Physics2D, nothing drawn.
using UnityEngine;

namespace MoreMountains.Tools
{
    public static class MMDebug
    {
        public static RaycastHit2D RayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, Color color, bool drawGizmo = false)
        {
            return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
        }
    }
}
