// Stand-in for the 2D camera package ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): keeps the targets, shakes and boundaries it is given.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        private readonly List<CameraTarget> targets = new List<CameraTarget>();

        public IList<CameraTarget> CameraTargets => targets.AsReadOnly();

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTarget t = new CameraTarget
            {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV,
                TargetOffset = targetOffset
            };
            targets.Add(t);
            return t;
        }
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        public int ShakeCount { get; private set; }

        public void Shake()
        {
            ShakeCount++;
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
        public float TopBoundary;
        public float BottomBoundary;
    }
}
