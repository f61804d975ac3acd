// Stand-in for the Spine skeletal animation runtime (Spine, Spine.Unity): skeleton colour and animation tracks, no rendering.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        private Color color = Color.white;

        public void SetColor(Color c)
        {
            color = c;
        }

        public Color GetColor()
        {
            return color;
        }
    }

    public class Animation
    {
        public string name;
        public float duration;
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        // There is no animation data here, so every animation lasts 1 s.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted here, while Spine throws an ArgumentException for a name its
            // skeleton data lacks.
            Animation a = new Animation { name = animationName, duration = 1f };
            TrackEntry e = new TrackEntry { animation = a, loop = loop };
            tracks[trackIndex] = e;
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;
        }
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
    }

    public class SkeletonAnimator : MonoBehaviour
    {
        public Skeleton skeleton { get; } = new Skeleton();
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton { get; } = new Skeleton();
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
