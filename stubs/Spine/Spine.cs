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
        private readonly Func<string, float> durationOf;

        public AnimationState(Func<string, float> durationOf)
        {
            this.durationOf = durationOf;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation a = new Animation { name = animationName, duration = durationOf(animationName) };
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

    // Animation lengths come from durations (filled by the host, per instance); unknown animations last 1 s.
    public class SkeletonGraphic : MonoBehaviour
    {
        public Dictionary<string, float> durations { get; } = new Dictionary<string, float>();
        public AnimationState AnimationState { get; }

        public SkeletonGraphic()
        {
            AnimationState = new AnimationState(n => n != null && durations.TryGetValue(n, out float d) ? d : 1f);
        }

        public void SetDuration(string animationName, float seconds)
        {
            durations[animationName] = seconds;
        }
    }
}
