// Stand-in for the Spine runtime (Spine: AnimationState, TrackEntry) and spine-unity (Spine.Unity:
// SkeletonRenderer, SkeletonAnimation, SkeletonGraphic, the SpineAnimation attribute): plain
// stand-in with no skeleton. Every animation lasts one second of scaled time; a non-looping one
// raises Complete when it ends.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private const float Duration = 1f;

        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        /// <summary>
        /// Replaces what the track plays.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Debug.Log("Spine: track " + trackIndex + " plays " + animationName + (loop ? " (loop)" : ""));
            TrackEntry entry = new TrackEntry() { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Moves the tracks on; a non-looping one that reaches its end leaves its track and raises
        /// Complete.
        /// </summary>
        public void Update(float delta)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                entry.TrackTime += delta;
                if (!entry.Loop && entry.TrackTime >= Duration)
                {
                    tracks.Remove(entry.TrackIndex);
                    if (Complete != null)
                    {
                        Complete(entry);
                    }
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized]
        public Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        protected virtual void Awake()
        {
            state = new Spine.AnimationState();
        }

        protected virtual void Update()
        {
            state.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.Graphic
    {
        private Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        protected virtual void Awake()
        {
            state = new Spine.AnimationState();
        }

        protected virtual void Update()
        {
            state.Update(Time.deltaTime);
        }
    }

    /// <summary>
    /// Marks a string field as the name of a Spine animation, for the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
    }
}
