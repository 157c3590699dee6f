// Stand-in for Unity's plain components and assets (audio, animation, rendering, gizmos) and the UI
// components of UnityEngine.UI: they keep what scripts set on them, so the host can show it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastPlayed;
        /// <summary>
        /// Play and PlayOneShot only record the clip in lastPlayed and no sound plays, unlike
        /// Unity's AudioSource.
        /// </summary>
        public void Play() { if (enabled) lastPlayed = clip; }
        public void PlayOneShot(AudioClip clip) { if (enabled) lastPlayed = clip; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class Animation : Behaviour
    {
        public string lastPlayed;
        /// <summary>
        /// Always returns true, while Unity's Animation.Play returns false when no clip of that
        /// name can be played.
        /// </summary>
        public bool Play(string animation) { lastPlayed = animation; return true; }
    }

    public class Material
    {
        public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Canvas : Behaviour { }

    /// <summary>Keeps what OnDrawGizmos draws, for the host's `gizmos`.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static readonly List<string> drawn = new List<string>();
        public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " -> " + to + " " + color); }
        public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " r " + radius + " " + color); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        float _fill = 1;
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
    }

    /// <summary>
    /// Empty here: there is no onClick event, unlike Unity's Button.
    /// </summary>
    public class Button : MonoBehaviour { }

    public class Slider : MonoBehaviour
    {
        float _value;
        public float minValue, maxValue = 1;
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}
