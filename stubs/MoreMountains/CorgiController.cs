// Stand-in for the platformer engine's character controller (MoreMountains.CorgiEngine.CorgiController): keeps its forces and moves by its speed, no collisions.
using System;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CorgiControllerState
    {
        /// <summary>
        /// This stub never changes it, so it stays true. The engine's controller sets it each frame
        /// from its ground ray casts.
        /// </summary>
        public bool IsGrounded = true;
    }

    [Serializable]
    public class CorgiControllerParameters
    {
        public float Gravity = -30f;
    }

    public class CorgiController : MonoBehaviour
    {
        public CorgiControllerParameters DefaultParameters = new CorgiControllerParameters();
        public bool IsStopUpdate;

        private Vector2 speed;

        public CorgiControllerState State { get; } = new CorgiControllerState();
        public Vector2 Speed => speed;
        // Nothing sets override parameters here, so the defaults are always in use.
        public CorgiControllerParameters Parameters => DefaultParameters;
        public bool CollisionsEnabled { get; private set; } = true;

        public Vector2 BottomPosition
        {
            get
            {
                Vector3 p = transform.position;
                BoxCollider2D box = GetComponent<BoxCollider2D>();
                if (box == null)
                {
                    return p;
                }
                float sy = Mathf.Abs(transform.lossyScale.y);
                return new Vector2(p.x, p.y + (box.offset.y - box.size.y / 2f) * sy);
            }
        }

        public void SetForce(Vector2 force)
        {
            speed = force;
        }

        public void AddForce(Vector2 force)
        {
            speed += force;
        }

        public void SetHorizontalForce(float x)
        {
            speed.x = x;
        }

        public void SetVerticalForce(float y)
        {
            speed.y = y;
        }

        public void ResetParameters()
        {
        }

        public void CollisionsOn()
        {
            CollisionsEnabled = true;
        }

        public void CollisionsOff()
        {
            CollisionsEnabled = false;
        }

        private void Update()
        {
            if (!IsStopUpdate)
            {
                // The controller moves by its speed alone. Gravity is never added and nothing is
                // collided with, unlike the engine's controller.
                transform.position += (Vector3)(speed * Time.deltaTime);
            }
        }
    }
}
