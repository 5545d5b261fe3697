// Stand-in for the Unity engine and its packages (UI, TextMeshPro, post-processing, scene loading),
// not their code: the components that the game's scripts call. Nothing moves, sounds or renders;
// each keeps what it was told, for the host and the tests to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;

        // One physics step of 0.02 s on a mass of 1.
        public void AddForce(Vector3 fuerza) => velocity += fuerza * 0.02f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class MeshCollider : Collider { }

    // The other object's side of a contact.
    public class Collision
    {
        internal Collision(Collider otro) => collider = otro;

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parametros = new Dictionary<string, object>();

        public void SetTrigger(string nombre) => parametros[nombre] = true;
        public void SetBool(string nombre, bool valor) => parametros[nombre] = valor;
        public void SetFloat(string nombre, float valor) => parametros[nombre] = valor;
        public bool GetBool(string nombre) => parametros.TryGetValue(nombre, out object v) && (bool)v;
        public float GetFloat(string nombre) => parametros.TryGetValue(nombre, out object v) ? (float)v : 0;
    }

    public class AsyncOperation
    {
        public bool isDone => true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    // Scenes are not files: the host registers a builder for each name.
    public static class SceneManager
    {
        public static void RegistrarEscena(string nombre, System.Action construir) => Motor.escenas[nombre] = construir;

        public static AsyncOperation LoadSceneAsync(string nombre, LoadSceneMode modo)
        {
            Motor.Cargar(nombre);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Component
    {
        public PostProcessProfile profile = new PostProcessProfile();
    }

    public class PostProcessProfile
    {
        public List<object> settings = new List<object>();

        public bool TryGetSettings<T>(out T ajuste) where T : class
        {
            ajuste = settings.OfType<T>().FirstOrDefault();
            return ajuste != null;
        }
    }

    public class DepthOfField
    {
        public FloatParameter focusDistance = new FloatParameter();
    }

    public class FloatParameter
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
