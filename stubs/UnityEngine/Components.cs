// Plain stand-in for the Unity engine (not Unity): the built-in components that the scripts use.
// Physics is a simple step (gravity, velocity, spin); rendering and sound keep only their state.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7f;
        public bool isKinematic;
        public bool useGravity = true;

        // Only ForceMode.Acceleration is used: the spin changes by torque * fixedDeltaTime.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + transform.rotation * torque * Time.fixedDeltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                // Gravity is a fixed (0, -9.81, 0) here; Unity uses Physics.gravity, which a
                // project can change.
                velocity = velocity + new Vector3(0, -9.81f, 0) * dt;
            }
            transform.position = transform.position + velocity * dt;
            // No drag is applied here; in Unity, angularDrag (0.05 by default) slows the spin each
            // step.
            if (angularVelocity.sqrMagnitude > 0)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * 57.29578f, angularVelocity) * transform.rotation;
            }
        }
    }

    /// <summary>
    /// Unity's Collider is an abstract base that AddComponent cannot add; this one can be added
    /// directly and has no shape or size.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
    }

    public class Shader : Object
    {
        // The shaders that the project's assets hold: the host names them.
        public static readonly HashSet<string> available = new HashSet<string>();
        internal static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            return available.Contains(name) ? new Shader { name = name } : null;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                ids[name] = id = ids.Count + 1;
            }
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public float GetFloat(int nameID)
        {
            float value;
            floats.TryGetValue(nameID, out value);
            return value;
        }

        public override string ToString()
        {
            return name + " (mainTexture " + (mainTexture ? mainTexture.name : "none") + string.Concat(Shader.ids.Where(p => floats.ContainsKey(p.Value)).Select(p => ", " + p.Key + " " + floats[p.Value].ToString(CultureInfo.InvariantCulture))) + ")";
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioClip : Object
    {
    }

    // Keeps what is playing; there is no speaker, so a one-shot sound prints a line.
    public class AudioSource : Behaviour
    {
        bool paused;

        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log(name + " plays " + clip + " once");
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Animator : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// In Unity, Text, Image and Button are MonoBehaviours with an enabled flag; here they are
    /// plain Components without one.
    /// </summary>
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
