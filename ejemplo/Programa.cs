// Plays the host's part, as the Unity player would: registers and loads the scene "Nivel", then runs
// frames from commands, one a line, until the input ends or the game quits.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Turns command lines into input, contact, movement and inspection calls on Motor and Input. It
/// writes each change of the dialogue text with its time stamp, plus the replies of ver and boton.
/// </summary>
public class Anfitrion
{
    readonly TextWriter salida;
    string textoAnterior = "";

    public Anfitrion(TextWriter salida)
    {
        this.salida = salida;
        // The builder must be registered first. LoadSceneAsync calls Motor.Cargar at once, which
        // looks the name up and runs Nivel.Construir before returning.
        SceneManager.RegistrarEscena("Nivel", Nivel.Construir);
        SceneManager.LoadSceneAsync("Nivel", LoadSceneMode.Single);
    }

    static void Main()
    {
        Anfitrion anfitrion = new Anfitrion(System.Console.Out);
        string linea;
        // cerrada is tested before ReadLine, so once Application.Quit runs, no further line is
        // read.
        while (!Application.cerrada && (linea = System.Console.ReadLine()) != null)
        {
            anfitrion.Ejecutar(linea);
        }
    }

    // Any live object by name, active or not; the oldest where the name repeats.
    public static GameObject Buscar(string nombre) => Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.name == nombre)?.gameObject;

    // Each command sets what the next frame sees; only esperar runs frames.
    public void Ejecutar(string linea)
    {
        // Words are split on spaces with empty entries dropped, so repeated spaces are harmless
        // and a blank line does nothing.
        string[] p = linea.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0)
        {
            return;
        }
        System.Action accion;
        // Only reading is guarded. A missing word (IndexOutOfRangeException), a bad number, or an
        // unknown command, key, button or name (FormatException) prints No entiendo and runs
        // nothing. Exceptions thrown while the action runs are not caught here.
        try
        {
            accion = Leer(p);
        }
        catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException || e is System.ArgumentException)
        {
            salida.WriteLine("No entiendo: " + linea);
            return;
        }
        accion();
    }

    System.Action Leer(string[] p)
    {
        switch (p[0])
        {
            case "esperar":
                // Converts seconds to frames at 60 per second, rounded, with at least one. For
                // example, esperar 0.5 gives 30 frames, while esperar 0.001 or a negative time
                // gives 1.
                int cuadros = System.Math.Max(1, (int)System.Math.Round(Numero(p[1]) * 60));
                return () => Esperar(cuadros);
            case "presionar":
                return Input.Presionar;
            case "soltar":
                return Input.Soltar;
            case "raton":
                float x = Numero(p[1]), y = Numero(p[2]);
                return () => Input.MoverRaton(x, y);
            case "tecla":
                KeyCode tecla = p[1] == "R" ? KeyCode.R : p[1] == "Escape" ? KeyCode.Escape : throw new System.FormatException();
                return () => Input.Teclear(tecla);
            case "boton":
                string nombre = p[1] == "Continuar" || p[1] == "Reiniciar" || p[1] == "Salir" ? p[1] : throw new System.FormatException();
                return () => Boton(nombre);
            case "tocar":
            case "dejar":
            case "chocar":
                // Names are resolved when the line is read, and the action keeps the objects
                // found, so a later rename or duplicate does not change which objects it uses.
                GameObject a = Objeto(p[1]), b = Objeto(p[2]);
                float v = p[0] == "chocar" ? Numero(p[3]) : 0;
                return p[0] == "tocar" ? () => Motor.Tocar(a, b) : p[0] == "dejar" ? () => Motor.Dejar(a, b) : () => Motor.Chocar(a, b, v);
            case "mover":
                GameObject o = Objeto(p[1]);
                Vector3 destino = new Vector3(Numero(p[2]), Numero(p[3]), Numero(p[4]));
                return () => o.transform.position = destino;
            case "ver":
                GameObject visto = Objeto(p[1]);
                return () => Ver(visto);
            default:
                throw new System.FormatException();
        }
    }

    void Esperar(int cuadros)
    {
        for (int i = 0; i < cuadros && !Application.cerrada; i++)
        {
            Motor.Cuadro();
            string texto = Object.FindObjectOfType<TextMeshProUGUI>().text;
            if (texto != textoAnterior)
            {
                // unscaledTime counts frames at 1/60 s and ignores timeScale, so the stamp keeps
                // moving even when timeScale is 0. A time of 1.5 s prints as "   1.50" followed by
                // two spaces and the text.
                salida.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,7:0.00}  {1}", Time.unscaledTime, texto));
                textoAnterior = texto;
            }
        }
    }

    // The pause menu's buttons, which can only be clicked while the menu is open.
    void Boton(string nombre)
    {
        // GameObject.Find skips inactive objects, so a deactivated MenuSalir counts as a closed
        // menu.
        if (GameObject.Find("MenuSalir") == null)
        {
            salida.WriteLine("El menú no está abierto");
            return;
        }
        AdministradorJuego administrador = Object.FindObjectOfType<AdministradorJuego>();
        if (nombre == "Continuar")
        {
            administrador.Continuar();
        }
        else if (nombre == "Reiniciar")
        {
            administrador.Reiniciar();
        }
        else
        {
            administrador.Salir();
        }
    }

    void Ver(GameObject o)
    {
        Transform padre = o.transform.parent;
        // Uses activeSelf, not activeInHierarchy, so a child of an inactive parent still shows as
        // activo. The position shown is the world one.
        string linea = o.name + ": " + (o.activeSelf ? "activo" : "inactivo") + ", en " + o.transform.position + ", padre " + (padre == null ? "ninguno" : padre.gameObject.name);
        // Every AudioSource on the object counts, and a single playing one is enough for sonando.
        // The sound part is left out when the object has none.
        AudioSource[] sonidos = Object.FindObjectsOfType<AudioSource>().Where(s => s.gameObject == o).ToArray();
        if (sonidos.Length > 0)
        {
            linea += ", sonido " + (sonidos.Any(s => s.isPlaying) ? "sonando" : "callado");
        }
        ParticleSystem particulas = o.GetComponent<ParticleSystem>();
        if (particulas != null)
        {
            linea += ", partículas " + (particulas.isPlaying ? "sí" : "no");
        }
        salida.WriteLine(linea);
    }

    /// <summary>
    /// An unknown name throws FormatException, which Ejecutar reports as No entiendo.
    /// </summary>
    static GameObject Objeto(string nombre) => Buscar(nombre) ?? throw new System.FormatException();

    /// <summary>
    /// The invariant culture reads a period as the decimal mark on any machine.
    /// </summary>
    static float Numero(string texto) => float.Parse(texto, CultureInfo.InvariantCulture);
}
