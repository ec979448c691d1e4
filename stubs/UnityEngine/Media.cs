// Stand-in for the Unity engine's camera, audio and animator parts, with no pixels or sound: a
// camera maps screen points to the world by its orthographic size, an audio source plays for its
// clip's length, an animator keeps its state and clip lengths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Color backgroundColor { get; set; }
        public float depth { get; set; }

        /// <summary>
        /// The enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        /// <summary>
        /// What the camera sees: its orthographic rectangle, between its near and far planes.
        /// </summary>
        internal Bounds ViewBounds
        {
            get { return new Bounds(transform.position, new Vector3(orthographicSize * 2f * aspect, orthographicSize * 2f, 2000f)); }
        }

        /// <summary>
        /// The camera is always treated as orthographic and unrotated here, and the given z comes
        /// back unchanged. Unity treats that z as a distance in front of the camera, so its result
        /// lies at the camera's z plus that distance.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = orthographicSize * 2f / Screen.height;
            var center = transform.position;
            return new Vector3(center.x + (position.x - Screen.width / 2f) * unitsPerPixel, center.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        /// <summary>
        /// The returned z is the input's own z here, whereas Unity returns the point's distance
        /// from the camera in world units.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var pixelsPerUnit = Screen.height / (orthographicSize * 2f);
            var center = transform.position;
            return new Vector3((position.x - center.x) * pixelsPerUnit + Screen.width / 2f, (position.y - center.y) * pixelsPerUnit + Screen.height / 2f, position.z);
        }
    }

    /// <summary>
    /// A clip of silence with a length.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>
    /// Plays its clip for the clip's length (in unscaled time, so a pause doesn't hold it), or until
    /// stopped when it loops.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _startTime;
        [NonSerialized] private float _pausedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get
            {
                if (!_playing || clip == null || !isActiveAndEnabled)
                    return false;
                // Pitch never changes how long a clip plays here; in Unity a pitch of 2 ends a
                // clip in half its length.
                if (!loop && Time.unscaledTime - _startTime >= clip.length)
                    _playing = false;
                return _playing;
            }
        }

        /// <summary>
        /// This is read-only here, while in Unity setting time seeks within the clip.
        /// </summary>
        public float time
        {
            get { return clip == null ? 0f : _playing ? (Time.unscaledTime - _startTime) % Math.Max(clip.length, 1e-6f) : Math.Max(_pausedAt, 0f); }
        }

        public void Play(ulong delay = 0)
        {
            if (clip == null)
                return;
            _playing = true;
            _pausedAt = -1f;
            _startTime = Time.unscaledTime + delay / 44100f;
            Debug.Log("[Audio] " + name + " plays " + clip.name + (loop ? " (loop)" : "") + " at volume " + volume.ToString("0.##"));
        }

        public void Stop()
        {
            _playing = false;
            _pausedAt = -1f;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            _pausedAt = time;
            _playing = false;
        }

        public void UnPause()
        {
            if (_pausedAt < 0f)
                return;
            _playing = true;
            _startTime = Time.unscaledTime - _pausedAt;
            _pausedAt = -1f;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            // This only logs and plays nothing, where Unity plays the clip once at volumeScale
            // times the source's volume.
            Debug.Log("[Audio] " + name + " one shot " + (oneShot != null ? oneShot.name : "null"));
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    /// <summary>
    /// Keeps its parameters and the state it was told to play; the current clip is the one of
    /// its controller whose name is the state's.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public float speed { get; set; } = 1f;
        public string CurrentState { get; private set; } = "";

        /// <summary>
        /// The state changes within the call, and layer and normalizedTime are ignored; Unity
        /// applies Play on the animator's next update.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { CurrentState = stateName; }

        /// <summary>
        /// By hash: the controller's first state is the default one.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            var clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
            // Any other hash is kept as its decimal text, which no clip name matches, so
            // GetCurrentAnimatorClipInfo falls back to the first clip; Unity resolves the hash to
            // the state it names.
            CurrentState = stateNameHash == 0 && clips.Length > 0 ? clips[0].name : stateNameHash.ToString();
        }

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { return _parameters.TryGetValue(name, out var v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(name, out var v) ? (float)v : 0f; }
        /// <summary>
        /// The parameter stays true, since nothing here consumes it; in Unity a transition that
        /// uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { _parameters[name] = true; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
            var clip = clips.FirstOrDefault(c => c.name == CurrentState) ?? clips.FirstOrDefault();
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
        }
    }

    /// <summary>
    /// The legacy animation component: plays its clip for the clip's length.
    /// </summary>
    public class Animation : Behaviour
    {
        [NonSerialized] private float _endTime = -1f;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return _endTime >= 0f && Time.time < _endTime; } }

        public bool Play()
        {
            if (clip == null)
                return false;
            _endTime = Time.time + clip.length;
            return true;
        }

        public void Stop() { _endTime = -1f; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get; internal set; }
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            var sceneName = name;
            return GameObject.All.Where(g => g.transform.parent == null && g._sceneName == sceneName && Object.IsAlive(g)).ToArray();
        }
    }

    /// <summary>
    /// Scenes are builders that the host registers by name; loading one runs its builder on a
    /// later frame. A single load first destroys the root objects not kept across loads.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        public static Scene ActiveScene { get; private set; }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void Register(string sceneName, Action builder) { Builders[sceneName] = builder; }

        public static Scene GetActiveScene() { return ActiveScene; }

        public static Scene GetSceneByName(string sceneName)
        {
            return new Scene { name = sceneName, isLoaded = GameObject.All.Any(g => g._sceneName == sceneName) };
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // The scene is built within this call, whereas Unity finishes LoadScene on the next
            // frame.
            Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation();
            PlayerLoop.Schedule(0f, true, () =>
            {
                Load(sceneName, mode);
                operation.Complete();
            });
            return operation;
        }

        /// <summary>
        /// The scene's root objects go at the end of the frame; the operation is done on the
        /// next one.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Debug.Log("[Scene] unloading " + sceneName);
            foreach (var root in GameObject.All.Where(g => g.transform.parent == null && g._sceneName == sceneName).ToArray())
                Object.Destroy(root);
            var operation = new AsyncOperation();
            PlayerLoop.Schedule(0f, true, operation.Complete);
            return operation;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var root in GameObject.All.Where(g => g.transform.parent == null && !g._dontDestroyOnLoad).ToArray())
                    Object.DestroyImmediate(root);
            Debug.Log("[Scene] loading " + sceneName);
            var before = new HashSet<GameObject>(GameObject.All);
            Builders[sceneName]();
            foreach (var root in GameObject.All.Where(g => g.transform.parent == null && !before.Contains(g)))
                root._sceneName = sceneName;
            var scene = new Scene { name = sceneName, isLoaded = true };
            if (mode == LoadSceneMode.Single)
                ActiveScene = scene;
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
