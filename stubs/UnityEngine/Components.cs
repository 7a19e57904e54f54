// Stand-in for the Unity engine's Animation, Animator, audio (AudioClip, AudioListener, AudioSource), Camera, Canvas,
// CanvasGroup, CanvasRenderer, Light, ParticleSystem, TextMesh and TextGenerator.
// Not Unity: keeps parameters, play state, colours and settings; plays, sounds and draws nothing (see README, stubs/).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- animation ----

    public enum QueueMode { PlayNow = 2 }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1 }

    public enum AvatarIKGoal { LeftHand = 2, RightHand = 3 }

    public sealed class AnimationState
    {
    }

    public sealed class Animation : Behaviour
    {
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return new AnimationState();
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();
        float _speed = 1f;
        AnimatorUpdateMode _updateMode = AnimatorUpdateMode.Normal;

        /// <summary>For hosts and tests: the state last started with Play, or null.</summary>
        public string currentState;

        public float speed { get { return _speed; } set { _speed = value; } }
        public AnimatorUpdateMode updateMode { get { return _updateMode; } set { _updateMode = value; } }

        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        // A parameter set by the id StringToHash gave is the parameter of that name.
        public void SetFloat(int id, float value) { floats[hashNames[id]] = value; }
        static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
        public static int StringToHash(string name) { int h = 0; foreach (char c in name) h = unchecked(h * 31 + c); hashNames[h] = name; return h; }
        public void SetInteger(string name, int value) { ints[name] = value; }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        /// <summary>For hosts and tests: whether a trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) { return triggers.Contains(name); }

        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }

        // The base layer always weighs 1, as in Unity; other layers start at 0.
        public float GetLayerWeight(int layerIndex)
        {
            float w;
            if (layerWeights.TryGetValue(layerIndex, out w)) return w;
            return layerIndex == 0 ? 1f : 0f;
        }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 p; return ikPositions.TryGetValue(goal, out p) ? p : Vector3.zero; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[goal] = value; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // ---- audio ----

    public sealed class AudioClip : Object
    {
        float _length;

        AudioClip() { }

        public float length { get { return _length; } }

        /// <summary>For hosts and tests: a silent placeholder clip of the given length in seconds.</summary>
        public static AudioClip Create(string name, float length)
        {
            var clip = new AudioClip();
            clip.name = name;
            clip._length = length;
            return clip;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static float _volume = 1f;

        public static float volume { get { return _volume; } set { _volume = value; } }

        internal static void Reset() { _volume = 1f; }
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        bool _loop;
        float _volume = 1f;
        bool _playing;
        float _startedAt;
        float _time;

        /// <summary>For hosts and tests: the clips given to PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (ReferenceEquals(_clip, value)) return;
                // Giving a playing source another clip stops it, as in Unity.
                _clip = value;
                _playing = false;
                _time = 0f;
            }
        }

        public bool loop { get { return _loop; } set { _loop = value; } }
        public float volume { get { return _volume; } set { _volume = Math.Max(0f, Math.Min(1f, value)); } }

        // Playing lasts the clip's length in scaled game time (Time.time); a looping source goes on until stopped.
        public bool isPlaying
        {
            get
            {
                if (!_playing) return false;
                if (_clip == null || (!_loop && Elapsed() >= _clip.length))
                {
                    _playing = false;
                    _time = 0f;
                    return false;
                }
                return true;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying) return _time;
                float e = Elapsed();
                if (_loop && _clip.length > 0f) e %= _clip.length;
                return e;
            }
            set
            {
                if (isPlaying) _startedAt = Time.time - value;
                else _time = value;
            }
        }

        float Elapsed() { return Time.time - _startedAt; }

        public void Play()
        {
            // Starts from the time set before Play, else from the beginning.
            _startedAt = Time.time - _time;
            _time = 0f;
            _playing = _clip != null;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }

        public void Stop()
        {
            _playing = false;
            _time = 0f;
        }
    }

    // ---- camera ----

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        float _aspect = 16f / 9f;
        Color _backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        CameraClearFlags _clearFlags = CameraClearFlags.Skybox;
        float _fieldOfView = 60f;
        float _orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var cam in FindObjectsOfType<Camera>())
                    if (cam.enabled && cam.gameObject.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        public float aspect { get { return _aspect; } set { _aspect = value; } }
        public Color backgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; } }
        public CameraClearFlags clearFlags { get { return _clearFlags; } set { _clearFlags = value; } }
        public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }

        // A perspective camera: the ray starts at the camera and passes through the screen point.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float w = Screen.width > 0 ? Screen.width : 1f;
            float h = Screen.height > 0 ? Screen.height : 1f;
            return new Ray(transform.position, ViewDirection(pos.x / w, pos.y / h).normalized);
        }

        // A perspective camera: the point at distance position.z in front of the camera, through the viewport point.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + ViewDirection(position.x, position.y) * position.z;
        }

        // The world direction, one unit deep along the view, through a viewport point (0..1 on both axes).
        Vector3 ViewDirection(float vx, float vy)
        {
            float tanHalf = (float)Math.Tan(_fieldOfView * 0.5f * Math.PI / 180.0);
            var local = new Vector3((2f * vx - 1f) * tanHalf * _aspect, (2f * vy - 1f) * tanHalf, 1f);
            return transform.rotation * local;
        }
    }

    // ---- canvas ----

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        float _alpha = 1f;

        public float alpha { get { return _alpha; } set { _alpha = Math.Max(0f, Math.Min(1f, value)); } }
    }

    public sealed class CanvasRenderer : Component
    {
        float _alpha = 1f;

        public float GetAlpha() { return _alpha; }
        public void SetAlpha(float alpha) { _alpha = alpha; }
    }

    public sealed class TextGenerator
    {
        public TextGenerator() { fontSizeUsedForBestFit = 14; }

        // Nothing is laid out: the host (or the UI stand-in) sets the size a best-fit text would use.
        public int fontSizeUsedForBestFit { get; internal set; }
    }

    public sealed class TextMesh : Component
    {
        Color _color = Color.white;
        string _text = "";

        public Color color { get { return _color; } set { _color = value; } }
        public string text { get { return _text; } set { _text = value; } }
    }

    // ---- light ----

    public sealed class Light : Behaviour
    {
        Color _color = Color.white;
        float _intensity = 1f;

        public Color color { get { return _color; } set { _color = value; } }
        public float intensity { get { return _intensity; } set { _intensity = value; } }
    }

    // ---- particles ----

    public class ParticleSystem : Component
    {
        MinMaxCurve _rateOverTime = 10f;
        bool _playing;

        public struct MinMaxCurve
        {
            float _constant;

            public MinMaxCurve(float constant) { _constant = constant; }

            public float constant { get { return _constant; } set { _constant = value; } }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // A view onto its system, as in Unity: setting a copy's rate changes the system.
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve rateOverTime
            {
                get { return system._rateOverTime; }
                set { system._rateOverTime = value; }
            }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>Whether Play was called and Stop not since; no particles are made.</summary>
        public bool isPlaying { get { return _playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { SetPlaying(true, withChildren); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { SetPlaying(false, withChildren); }

        void SetPlaying(bool playing, bool withChildren)
        {
            _playing = playing;
            if (!withChildren) return;
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) ps._playing = playing;
        }
    }
}
