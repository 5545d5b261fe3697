// Stand-in for the Unity engine, not Unity's code: objects, components, messages, coroutines and the
// frame loop, only as far as the game's scripts and their host call them. No physics, rendering,
// audio or animation is simulated; Motor is the host's side of it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destruido;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool sinA = a is null || a.destruido, sinB = b is null || b.destruido;
            return sinA || sinB ? sinA && sinB : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// In this stub, destruction happens at once and no OnDisable or OnDestroy is sent. Unity
        /// defers destruction to the end of the frame and sends both.
        /// </summary>
        public static void Destroy(Object o) => Motor.Destruir(o);
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).conservado = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Includes components on inactive objects, unlike Unity's FindObjectsOfType, which skips
        /// them. GameObjects are never in the list, so asking for GameObject finds none, while
        /// Unity would return them.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Motor.componentes.OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal bool activo = true, conservado;
        internal List<Component> componentes = new List<Component>();
        public Transform transform { get; }

        public GameObject(string nombre)
        {
            name = nombre;
            Motor.objetos.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => activo;
        public bool activeInHierarchy => activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool valor)
        {
            bool antes = activeInHierarchy;
            // Turning an object off sends nothing here, unlike Unity, which sends OnDisable to its
            // scripts.
            activo = valor;
            if (!antes && activeInHierarchy && !Motor.construyendo)
            {
                Motor.Despertar(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent here even when the object is active, unlike Unity,
            // which calls them inside AddComponent. This stub wakes scripts only in Cargar and on
            // SetActive(true).
            T c = new T { gameObject = this };
            componentes.Add(c);
            Motor.componentes.Add(c);
            return c;
        }

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();

        public static GameObject Find(string nombre) => Motor.objetos.FirstOrDefault(g => g.name == nombre && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // No scale: a child moves and turns with its parent.
    public class Transform : Component
    {
        Transform padre;
        internal List<Transform> hijos = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => padre;

        public Quaternion rotation
        {
            get => padre == null ? localRotation : padre.rotation * localRotation;
            set => localRotation = padre == null ? value : Quaternion.Inverse(padre.rotation) * value;
        }

        public Vector3 position
        {
            get => padre == null ? localPosition : padre.position + padre.rotation * localPosition;
            set => localPosition = padre == null ? value : Quaternion.Inverse(padre.rotation) * (value - padre.position);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public void Translate(Vector3 v) => position += rotation * v;
        public void Translate(Vector3 v, Space espacio) => position += espacio == Space.World ? v : rotation * v;

        public Transform GetChild(int i) => hijos[i];

        public void SetParent(Transform nuevo)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            padre?.hijos.Remove(this);
            padre = nuevo;
            nuevo?.hijos.Add(this);
            position = p;
            rotation = r;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool despierto, iniciado;

        public void StartCoroutine(IEnumerator rutina) => Motor.Empezar(this, rutina);
        // By name: the method is called here, and only a coroutine started this way stops by name.
        public void StartCoroutine(string metodo) => Motor.Empezar(this, (IEnumerator)Motor.Enviar(this, metodo), metodo);
        public void StopCoroutine(string metodo) => Motor.rutinas.RemoveAll(r => r.dueno == this && r.nombre == metodo);
        public void StopAllCoroutines() => Motor.rutinas.RemoveAll(r => r.dueno == this);
        public void Invoke(string metodo, float segundos) => Motor.invocaciones.Add((this, metodo, Motor.tiempo + segundos));
        public void CancelInvoke(string metodo) => Motor.invocaciones.RemoveAll(i => i.dueno == this && i.metodo == metodo);
    }

    public class WaitForSeconds
    {
        internal float segundos;
        public WaitForSeconds(float s) => segundos = s;
    }

    public class WaitForSecondsRealtime
    {
        internal float segundos;
        public WaitForSecondsRealtime(float s) => segundos = s;
    }

    public static class Motor
    {
        internal class Rutina
        {
            public MonoBehaviour dueno;
            public IEnumerator pasos;
            public string nombre;
            public int cuadro;
            public bool real;
            public double hasta;
        }

        class Contacto
        {
            public GameObject a, b;
            public bool nuevo = true, fin;
        }

        internal static List<GameObject> objetos = new List<GameObject>();
        internal static List<Component> componentes = new List<Component>();
        internal static List<Rutina> rutinas = new List<Rutina>();
        internal static List<(MonoBehaviour dueno, string metodo, double hasta)> invocaciones = new List<(MonoBehaviour, string, double)>();
        internal static Dictionary<string, System.Action> escenas = new Dictionary<string, System.Action>();
        static List<Contacto> contactos = new List<Contacto>();
        static List<(GameObject a, GameObject b, float v)> choques = new List<(GameObject, GameObject, float)>();
        internal static bool construyendo;
        internal static double tiempo, tiempoReal;
        static int cuadro;

        // One frame of 1/60 s of simulated time: Start, contacts, Update, Invoke, coroutines.
        public static void Cuadro()
        {
            cuadro++;
            Time.deltaTime = Time.timeScale / 60f;
            tiempo += Time.deltaTime;
            // Real time advances a fixed 1/60 s per frame. Unity's unscaled time follows the
            // actual clock instead.
            tiempoReal += 1 / 60.0;
            foreach (var c in componentes.OfType<MonoBehaviour>().ToList())
            {
                if (Activo(c) && !c.iniciado)
                {
                    c.iniciado = true;
                    Enviar(c, "Start");
                }
            }
            Contactos();
            foreach (var c in componentes.OfType<MonoBehaviour>().ToList())
            {
                if (Activo(c) && c.iniciado)
                {
                    Enviar(c, "Update");
                }
            }
            foreach (var i in invocaciones.Where(i => tiempo + 1e-6 >= i.hasta).ToList())
            {
                invocaciones.Remove(i);
                if (Activo(i.dueno))
                {
                    Enviar(i.dueno, i.metodo);
                }
            }
            foreach (var r in rutinas.ToList())
            {
                if (!rutinas.Contains(r))
                {
                    continue;
                }
                if (!Activo(r.dueno))
                {
                    rutinas.Remove(r);
                }
                else if (r.cuadro < cuadro && (r.real ? tiempoReal : tiempo) + 1e-6 >= r.hasta)
                {
                    Avanzar(r);
                }
            }
            Input.FinCuadro();
        }

        // Triggers: Enter, then Stay every frame until Dejar, then Exit.
        public static void Tocar(GameObject a, GameObject b) => contactos.Add(new Contacto { a = a, b = b });

        public static void Dejar(GameObject a, GameObject b)
        {
            foreach (var c in contactos.Where(c => c.a == a && c.b == b || c.a == b && c.b == a))
            {
                c.fin = true;
            }
        }

        // a hits b at speed v: a's body takes that speed towards b, then both get OnCollisionEnter.
        public static void Chocar(GameObject a, GameObject b, float v) => choques.Add((a, b, v));

        // Each test starts as a new run of the program would.
        public static void Reiniciar()
        {
            objetos.Clear();
            componentes.Clear();
            rutinas.Clear();
            invocaciones.Clear();
            escenas.Clear();
            contactos.Clear();
            choques.Clear();
            tiempo = tiempoReal = cuadro = 0;
            Time.timeScale = 1;
            Input.Soltar();
            Input.FinCuadro();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Application.cerrada = false;
        }

        static void Contactos()
        {
            foreach (var c in contactos.ToList())
            {
                if (c.fin || c.a.destruido || c.b.destruido)
                {
                    contactos.Remove(c);
                    if (c.fin && !c.nuevo)
                    {
                        Par(c.a, c.b, "OnTriggerExit", false);
                    }
                    continue;
                }
                if (c.nuevo)
                {
                    Par(c.a, c.b, "OnTriggerEnter", false);
                }
                c.nuevo = false;
                Par(c.a, c.b, "OnTriggerStay", false);
            }
            foreach (var (a, b, v) in choques.ToList())
            {
                Rigidbody cuerpo = a.GetComponent<Rigidbody>();
                if (cuerpo != null)
                {
                    Vector3 direccion = (b.transform.position - a.transform.position).normalized;
                    cuerpo.velocity = (direccion.sqrMagnitude > 0 ? direccion : new Vector3(0, -1, 0)) * v;
                }
                Par(a, b, "OnCollisionEnter", true);
            }
            choques.Clear();
        }

        // Both get the message with the other's collider, while both are active with a collider enabled.
        static void Par(GameObject a, GameObject b, string metodo, bool choque)
        {
            foreach (var (yo, otro) in new[] { (a, b), (b, a) })
            {
                Collider mio = yo.GetComponent<Collider>(), suyo = otro.GetComponent<Collider>();
                if (Toca(yo, mio) && Toca(otro, suyo))
                {
                    foreach (var c in yo.componentes.OfType<MonoBehaviour>().ToList())
                    {
                        Enviar(c, metodo, choque ? new Collision(suyo) : suyo);
                    }
                }
            }
        }

        /// <summary>
        /// Only an enabled collider on each side is required here. Unity also needs a Rigidbody on
        /// one side, and isTrigger set for trigger messages.
        /// </summary>
        static bool Toca(GameObject g, Collider c) => !g.destruido && g.activeInHierarchy && c != null && c.enabled;

        static bool Activo(MonoBehaviour c) => !c.destruido && c.gameObject.activeInHierarchy;

        // Messages by name, to private methods too; a coroutine started by name is what its method returns.
        internal static object Enviar(MonoBehaviour c, string metodo, params object[] datos)
        {
            MethodInfo m = c.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m != null && !c.destruido ? m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, datos, null) : null;
        }

        internal static void Empezar(MonoBehaviour dueno, IEnumerator pasos, string nombre = null)
        {
            var r = new Rutina { dueno = dueno, pasos = pasos, nombre = nombre };
            rutinas.Add(r);
            Avanzar(r);
        }

        static void Avanzar(Rutina r)
        {
            if (!r.pasos.MoveNext())
            {
                rutinas.Remove(r);
                return;
            }
            r.cuadro = cuadro;
            r.real = r.pasos.Current is WaitForSecondsRealtime;
            r.hasta = r.pasos.Current switch
            {
                WaitForSeconds w => tiempo + w.segundos,
                WaitForSecondsRealtime w => tiempoReal + w.segundos,
                _ => 0
            };
        }

        // Awake once, then OnEnable, for an object that becomes active in the hierarchy and its children.
        internal static void Despertar(GameObject g)
        {
            if (g.destruido || !g.activeInHierarchy)
            {
                return;
            }
            foreach (var c in g.componentes.OfType<MonoBehaviour>().ToList())
            {
                if (!c.despierto)
                {
                    c.despierto = true;
                    Enviar(c, "Awake");
                }
                Enviar(c, "OnEnable");
            }
            foreach (var h in g.transform.hijos.ToList())
            {
                Despertar(h.gameObject);
            }
        }

        internal static void Destruir(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var h in g.transform.hijos.ToList())
                {
                    Destruir(h.gameObject);
                }
                g.transform.parent?.hijos.Remove(g.transform);
                objetos.Remove(g);
                foreach (var c in g.componentes.ToList())
                {
                    Destruir(c);
                }
            }
            else if (o is Component c)
            {
                c.gameObject.componentes.Remove(c);
                componentes.Remove(c);
            }
            o.destruido = true;
        }

        // The scene's fields are all set by its builder before its first Awake.
        internal static void Cargar(string nombre)
        {
            // In this stub, loading and waking both complete inside the call. Unity's
            // LoadSceneAsync finishes on a later frame.
            foreach (var g in objetos.Where(g => g.transform.parent == null && !g.conservado).ToList())
            {
                Destruir(g);
            }
            int antes = objetos.Count;
            construyendo = true;
            escenas[nombre]();
            construyendo = false;
            foreach (var g in objetos.Skip(antes).Where(g => g.transform.parent == null).ToList())
            {
                Despertar(g);
            }
        }
    }
}
