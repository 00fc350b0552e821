// Stand-in for the Spine runtime for Unity (namespaces Spine and Spine.Unity). Nothing is drawn and the art is missing:
// animations are played by name on the frame clock, with durations and events taken from placeholder data that the
// host builds in code (SkeletonDataAsset.Create), and raise the old-style (Spine 3.4) Event and Complete callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace Spine
{
    /// <summary>Placeholder clip. Host: new Animation("atk", 0.8f, ("shoot", 0.4f)) — name, seconds, (event name, time).</summary>
    public class Animation
    {
        public string name;
        readonly float duration;
        internal readonly List<KeyValuePair<float, EventData>> events;

        public Animation(string name, float duration, params (string name, float time)[] events)
        {
            this.name = name;
            this.duration = duration;
            this.events = (events ?? new (string, float)[0]).OrderBy(e => e.time)
                .Select(e => new KeyValuePair<float, EventData>(e.time, new EventData(e.name))).ToList();
        }

        public float Duration => duration;
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
        public string Name => name;
    }

    public class Event
    {
        internal Event(EventData data) { Data = data; }
        public EventData Data { get; }
    }

    public class Skin
    {
        public string name;
        public Skin(string name) { this.name = name; }
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        internal SkeletonData(IEnumerable<Animation> list)
        {
            foreach (Animation a in list) if (a != null && a.name != null) animations[a.name] = a;
        }

        public Animation FindAnimation(string animationName)
        {
            return animationName != null && animations.TryGetValue(animationName, out Animation a) ? a : null;
        }
    }

    public class Skeleton
    {
        public float r = 1f, g = 1f, b = 1f, a = 1f;
        public bool flipX;
        Skin skin = new Skin("default");

        internal Skeleton() { }

        public Skin Skin => skin;

        /// <summary>Any name is accepted (there are no attachments to check); null or "" means the default skin.</summary>
        public void SetSkin(string skinName) { skin = new Skin(string.IsNullOrEmpty(skinName) ? "default" : skinName); }
    }

    public class TrackEntry
    {
        public Animation animation;
        internal bool loop, finished;
        internal float time;
        internal int loopCount;
    }

    /// <summary>One track (0). Events fire as the playhead crosses them; Complete at each end of the clip.</summary>
    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        TrackEntry current;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex == 0 ? current : null;

        internal void Start(Animation animation, bool loop) { current = new TrackEntry { animation = animation, loop = loop }; }

        internal void Clear() { current = null; }

        internal void Update(float delta)
        {
            TrackEntry entry = current;
            if (entry == null || entry.finished || delta <= 0f) return;
            float from = entry.time, to = from + delta, duration = entry.animation.Duration;
            while (true)
            {
                bool ends = to >= duration;
                foreach (var ev in entry.animation.events)
                {
                    if (ev.Key < from || (ends ? ev.Key > duration : ev.Key >= to)) continue;
                    RaiseEvent(new Spine.Event(ev.Value));
                    if (current != entry) return;
                }
                if (!ends) { entry.time = to; return; }
                entry.loopCount++;
                RaiseComplete(entry.loopCount);
                if (current != entry) return;
                if (!entry.loop || duration <= 0f) { entry.time = duration; entry.finished = !entry.loop; return; }
                from = 0f;
                to -= duration;
            }
        }

        void RaiseEvent(Spine.Event e)
        {
            if (Event == null) return;
            foreach (EventDelegate h in Event.GetInvocationList())
            {
                try { h(this, 0, e); }
                catch (Exception x) { Debug.LogException(x); }
            }
        }

        void RaiseComplete(int loopCount)
        {
            if (Complete == null) return;
            foreach (CompleteDelegate h in Complete.GetInvocationList())
            {
                try { h(this, 0, loopCount); }
                catch (Exception x) { Debug.LogException(x); }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        static readonly HashSet<string> warned = new HashSet<string>();
        [NonSerialized] SkeletonData data;

        static SkeletonDataAsset() { Engine.Resetting += () => warned.Clear(); }

        /// <summary>Host call: placeholder skeleton data holding these animations (any skin name is accepted).</summary>
        public static SkeletonDataAsset Create(string name, params Animation[] animations)
        {
            SkeletonDataAsset asset = CreateInstance<SkeletonDataAsset>();
            asset.name = name;
            asset.data = new SkeletonData(animations ?? new Animation[0]);
            return asset;
        }

        public SkeletonData GetSkeletonData(bool quiet) => data ?? (data = new SkeletonData(new Animation[0]));

        /// <summary>The named animation, or (with a warning, once per name) a 1-second stand-in without events.</summary>
        internal static Animation Lookup(SkeletonDataAsset asset, string animationName)
        {
            Animation found = asset != null ? asset.GetSkeletonData(true).FindAnimation(animationName) : null;
            if (found != null) return found;
            if (warned.Add(animationName)) Debug.LogWarning("Animation not found: " + animationName);
            return new Animation(animationName, 1f);
        }
    }

    public interface ISkeletonAnimation
    {
        Skeleton Skeleton { get; }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r; skeleton.g = color.g; skeleton.b = color.b; skeleton.a = color.a;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [NonSerialized] Skeleton runtimeSkeleton;
        [NonSerialized] internal bool valid;

        /// <summary>Built on first use, so it is there even on an object that was never activated.</summary>
        public Skeleton skeleton { get { if (!valid) Initialize(false); return runtimeSkeleton; } }
        public Skeleton Skeleton => skeleton;

        /// <summary>Rebuilds the skeleton (not flipped, opaque, skin from initialSkinName); without overwrite only once.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = true;
            runtimeSkeleton = new Skeleton();
            if (!string.IsNullOrEmpty(initialSkinName)) runtimeSkeleton.SetSkin(initialSkinName);
        }

        protected virtual void Awake() { Initialize(false); }
    }

    /// <summary>Plays AnimationName on track 0; its AnimationState lives as long as the component, so subscribers stay.</summary>
    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
    {
        [SerializeField] string animationName;
        public bool loop;
        public float timeScale = 1f;
        /// <summary>The runtime's option to play on unscaled time, as a panel shown while the game's time stands still.</summary>
        public bool unscaledTime;
        [NonSerialized] Spine.AnimationState animationState;

        public Spine.AnimationState AnimationState { get { if (!valid) Initialize(false); return animationState; } }
        public Spine.AnimationState state => AnimationState;

        /// <summary>A new name starts from 0 with the current loop; the same name again does nothing; "" or null clears.</summary>
        public string AnimationName
        {
            get { return animationName; }
            set
            {
                if (string.IsNullOrEmpty(value) ? string.IsNullOrEmpty(animationName) : value == animationName) return;
                animationName = value;
                if (!valid) Initialize(false);
                else Play();
            }
        }

        /// <summary>Also restarts AnimationName from 0 on the same AnimationState.</summary>
        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            if (animationState == null) animationState = new Spine.AnimationState();
            Play();
        }

        void Play()
        {
            if (string.IsNullOrEmpty(animationName)) animationState.Clear();
            else animationState.Start(SkeletonDataAsset.Lookup(skeletonDataAsset, animationName), loop);
        }

        void Update()
        {
            if (valid) animationState.Update((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
        }
    }

    /// <summary>UI version: plays startingAnimation, looping, from each Initialize.</summary>
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        [NonSerialized] Spine.AnimationState animationState;

        public Spine.AnimationState AnimationState { get { if (animationState == null) Initialize(false); return animationState; } }

        public void Initialize(bool overwrite)
        {
            if (animationState != null && !overwrite) return;
            if (animationState == null) animationState = new Spine.AnimationState();
            if (string.IsNullOrEmpty(startingAnimation)) animationState.Clear();
            else animationState.Start(SkeletonDataAsset.Lookup(skeletonDataAsset, startingAnimation), true);
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize(false);
        }

        void Update()
        {
            if (animationState != null) animationState.Update(Time.deltaTime);
        }
    }
}
