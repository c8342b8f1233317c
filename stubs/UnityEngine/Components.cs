// Stand-in of the Unity engine (4.x script API), written from the game's calls: bodies, contacts,
// effects, sound and the immediate GUI. Nothing is rendered or heard: sounds print a line, and what
// the GUI draws in a step is kept for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force = force / mass;
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

        /// <summary>Bodies don't turn here: accepted with no effect.</summary>
        public void AddTorque(float x, float y, float z) { }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit { }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
        public float emissionRate;
    }

    public class Material
    {
        public Color color = Color.white;

        public void SetColor(string propertyName, Color value) => color = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public Color color = Color.white;
    }

    /// <summary>A named, silent placeholder for a sound.</summary>
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays for the clip's length of game time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float end;

        public bool isPlaying => Engine.time < end;

        public void Play()
        {
            end = Engine.time + clip.length;
            Console.WriteLine("sound: " + gameObject.name + " plays " + clip.name);
        }

        public void Stop() => end = 0;
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public string name;
        public int fontSize = 40;

        public Vector2 CalcSize(GUIContent content) => new Vector2(content.text.Length * fontSize * 0.6f, fontSize * 1.2f);
    }

    public class GUISkin : Object, IEnumerable
    {
        readonly List<GUIStyle> styles;

        public GUISkin(params string[] styleNames) { styles = styleNames.Select(n => new GUIStyle { name = n }).ToList(); }

        public GUIStyle GetStyle(string styleName) => styles.First(s => s.name == styleName);
        public IEnumerator GetEnumerator() => styles.GetEnumerator();
    }

    public static class GUI
    {
        public static void Box(Rect position, string text, GUIStyle style) => Engine.Drawn.Add(text);

        /// <summary>Returns the text with what was typed this step added; drawn in brackets.</summary>
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            text += Input.inputString;
            Engine.Drawn.Add("[" + text + "]");
            return text;
        }
    }
}
