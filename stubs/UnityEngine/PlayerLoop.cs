// Stand-in for the Unity engine's player loop: one RunFrame call runs a frame (Start, FixedUpdate
// with the physics step, Update, coroutines, LateUpdate, end of frame, destroys). Time, the
// coroutine type and the yield instructions live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _time;
        internal static float _deltaTime;
        internal static float _unscaledTime;
        internal static float _unscaledDeltaTime;
        internal static float _fixedTime;
        internal static bool _inFixedTimeStep;
        internal static int _frameCount;

        /// <summary>
        /// The length of a frame in real time.
        /// </summary>
        public const float FrameLength = 1f / 60f;

        public static float time { get { return _inFixedTimeStep ? _fixedTime : _time; } }
        public static float deltaTime { get { return _inFixedTimeStep ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledTime { get { return _unscaledTime; } }
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
        /// <summary>
        /// Counts frame lengths rather than reading a clock, so it stands still between RunFrame
        /// calls, unlike Unity, where it reports real time elapsed since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return _unscaledTime; } }
        public static float fixedTime { get { return _fixedTime; } }
        /// <summary>
        /// Defaults to 1/60, which gives one fixed step per frame at timeScale 1, unlike Unity,
        /// whose default fixed timestep is 0.02.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = FrameLength;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return _frameCount; } }
        public static bool inFixedTimeStep { get { return _inFixedTimeStep; } }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time) { _until = Time.unscaledTime + time; }

        public override bool keepWaiting { get { return Time.unscaledTime < _until; } }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }

        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }

        public override bool keepWaiting { get { return _predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitingOn;
        private float _resumeTime;
        private int _yieldFrame;

        internal bool Done { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            MethodName = routine.GetType().Name.Split('>')[0].TrimStart('<');
            _stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            Owner._coroutines.Remove(this);
        }

        /// <summary>
        /// Whether what it waits on lets it go on in this phase of the frame.
        /// </summary>
        internal bool IsReady(PlayerLoop.Phase phase)
        {
            switch (_waitingOn)
            {
                case null:
                    return phase == PlayerLoop.Phase.Update && Time.frameCount > _yieldFrame;
                case WaitForSeconds _:
                    return phase == PlayerLoop.Phase.Update && Time.frameCount > _yieldFrame && Time.time >= _resumeTime;
                case WaitForFixedUpdate _:
                    return phase == PlayerLoop.Phase.FixedUpdate;
                case WaitForEndOfFrame _:
                    return phase == PlayerLoop.Phase.EndOfFrame;
                case Coroutine other:
                    return phase == PlayerLoop.Phase.Update && other.Done;
                case AsyncOperation operation:
                    return phase == PlayerLoop.Phase.Update && operation.isDone;
                case CustomYieldInstruction custom:
                    return phase == PlayerLoop.Phase.Update && !custom.keepWaiting;
                default:
                    return phase == PlayerLoop.Phase.Update && Time.frameCount > _yieldFrame;
            }
        }

        internal void Advance()
        {
            while (!Done)
            {
                if (!Object.IsAlive(Owner) || !Owner.gameObject.activeInHierarchy)
                {
                    Stop();
                    return;
                }
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitingOn = current;
                _yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                    _resumeTime = Time.time + wait.Seconds;
                return;
            }
        }
    }

    /// <summary>
    /// Runs the frames. The host (the example, a test) calls RunFrame; the scripts never do.
    /// </summary>
    public static class PlayerLoop
    {
        internal enum Phase
        {
            FixedUpdate,
            Update,
            EndOfFrame
        }

        internal sealed class Timer
        {
            public float Due;
            public bool Realtime;
            public Action Action;
            public bool Cancelled;
            public bool Repeats;
            public string Name;
            public MonoBehaviour Owner;
        }

        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Timer> Timers = new List<Timer>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> PendingDestroys = new List<Object>();
        private static double _fixedAccumulator;

        /// <summary>
        /// Raised after each fixed step's FixedUpdate: the physics step.
        /// </summary>
        internal static event Action<float> PhysicsStep;

        /// <summary>
        /// Raised after LateUpdate, before the end of the frame: rendering's place.
        /// </summary>
        internal static event Action Render;

        internal static void Register(MonoBehaviour behaviour) { Behaviours.Add(behaviour); }

        internal static Timer Schedule(float delay, bool realtime, Action action)
        {
            var timer = new Timer { Due = (realtime ? Time.unscaledTime : Time.time) + delay, Realtime = realtime, Action = action };
            Timers.Add(timer);
            return timer;
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++)
                RunFrame();
        }

        public static void RunFrame()
        {
            Time._frameCount++;
            // Every frame advances unscaled time by exactly FrameLength, whatever the wall clock
            // does, unlike Unity, which measures the real time that passed between frames.
            Time._unscaledDeltaTime = Time.FrameLength;
            Time._unscaledTime += Time.FrameLength;
            Time._deltaTime = Time.FrameLength * Time.timeScale;
            Time._time += Time._deltaTime;

            CallStarts();
            _fixedAccumulator += Time._deltaTime;
            // The number of catch-up steps per frame has no cap, unlike Unity, which limits
            // catching up with Time.maximumDeltaTime; here a large timeScale runs as many fixed
            // steps as the accumulator holds.
            while (Time.fixedDeltaTime > 0f && _fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixedTimeStep = true;
                try
                {
                    Call("FixedUpdate");
                    PhysicsStep?.Invoke(Time.fixedDeltaTime);
                    ResumeCoroutines(Phase.FixedUpdate);
                }
                finally
                {
                    Time._inFixedTimeStep = false;
                }
            }
            CallStarts();
            Call("Update");
            ResumeCoroutines(Phase.Update);
            RunTimers();
            Call("LateUpdate");
            GUI.BeginFrame();
            // OnGUI is sent once per frame, unlike Unity, which calls it once for each GUI event,
            // including at least a layout pass and a repaint pass.
            Call("OnGUI");
            Render?.Invoke();
            ResumeCoroutines(Phase.EndOfFrame);
            // Queued destroys are carried out at the very end of the frame, after rendering and
            // WaitForEndOfFrame coroutines, unlike Unity, which destroys them after the Update
            // loop and before rendering.
            ProcessDestroys();
        }

        /// <summary>
        /// Destroys every object and starts the clock again (a new run of the program).
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in GameObject.All.Where(g => g.transform.parent == null).ToArray())
                Object.DestroyImmediate(gameObject);
            GameObject.All.Clear();
            Behaviours.Clear();
            Timers.Clear();
            Coroutines.Clear();
            PendingDestroys.Clear();
            ScriptableObject.All.Clear();
            _fixedAccumulator = 0;
            Time._time = Time._unscaledTime = Time._fixedTime = 0f;
            Time._frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = Time.FrameLength;
            Reseted?.Invoke();
        }

        /// <summary>
        /// Lets the engine's other parts (physics, input) clear their state on Reset.
        /// </summary>
        internal static event Action Reseted;

        private static void CallStarts()
        {
            foreach (var behaviour in Behaviours.ToArray())
                if (!behaviour._started && Object.IsAlive(behaviour) && behaviour.isActiveAndEnabled)
                {
                    behaviour._started = true;
                    Messages.Send(behaviour, "Start");
                }
        }

        private static void Call(string message)
        {
            Behaviours.RemoveAll(b => b._destroyed);
            foreach (var behaviour in Behaviours.ToArray())
                if (behaviour._started && Object.IsAlive(behaviour) && behaviour.isActiveAndEnabled)
                    Messages.Send(behaviour, message);
        }

        private static void ResumeCoroutines(Phase phase)
        {
            Coroutines.RemoveAll(c => c.Done);
            foreach (var coroutine in Coroutines.ToArray())
                if (!coroutine.Done && coroutine.IsReady(phase))
                    coroutine.Advance();
        }

        private static void RunTimers()
        {
            foreach (var timer in Timers.ToArray())
            {
                if (timer.Cancelled)
                {
                    Timers.Remove(timer);
                    continue;
                }
                if ((timer.Realtime ? Time.unscaledTime : Time.time) < timer.Due)
                    continue;
                if (timer.Owner != null && !Object.IsAlive(timer.Owner))
                {
                    Timers.Remove(timer);
                    continue;
                }
                if (!timer.Repeats)
                    Timers.Remove(timer);
                timer.Action();
            }
        }

        private static void ProcessDestroys()
        {
            while (PendingDestroys.Count > 0)
            {
                var batch = PendingDestroys.ToArray();
                PendingDestroys.Clear();
                foreach (var obj in batch)
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
