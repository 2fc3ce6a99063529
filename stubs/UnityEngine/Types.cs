// Stand-in for the Unity engine, which these machines lack: the values, renderers, animators, effects
// and cursor that the scripts of src/ use. Nothing is drawn or heard: each keeps what it was told,
// for the host or a test to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0, 1, 0, 1);

        public static Color red => new Color(1, 0, 0, 1);
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        /// <summary>
        /// Here isPlaying stays true once set, whereas Unity's turns false again when the system
        /// stops.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip
    {
    }

    public class AudioSource : Component
    {
        public bool stopped;
        public AudioClip playedOneShot;

        public void Stop()
        {
            stopped = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            playedOneShot = clip;
        }
    }

    public class Texture2D
    {
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static Texture2D texture;
        public static Vector2 hotspot;

        /// <summary>
        /// cursorMode is ignored here, while Unity uses it to choose a hardware or software cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }
    }
}
