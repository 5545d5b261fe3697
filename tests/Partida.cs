using System.IO;
using System.Reflection;
using UnityEngine;

// The engine's state is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a new run of the program would, through the same host, scene and loop.
public abstract class Partida
{
    protected StringWriter salida;
    Anfitrion anfitrion;

    protected Partida() => Nueva();

    protected void Nueva()
    {
        Motor.Reiniciar();
        typeof(AdministradorJuego).GetField("_instancia", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ObjetoSeguro).GetField("objetoSeguro", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        salida = new StringWriter();
        anfitrion = new Anfitrion(salida);
    }

    protected void Jugar(params string[] lineas)
    {
        foreach (string linea in lineas)
        {
            anfitrion.Ejecutar(linea);
        }
    }

    // Past the intro: a click, then the camera's 3 s glide to PosJuego.
    protected void Empezar() => Jugar("esperar 1", "presionar", "esperar 0.05", "soltar", "esperar 3.1");

    protected void Agarrar(string objeto) => Jugar("tocar Mano " + objeto, "esperar 0.1", "presionar", "esperar 0.1");

    protected static GameObject O(string nombre) => Anfitrion.Buscar(nombre);

    protected static T C<T>(string nombre) => O(nombre).GetComponent<T>();

    protected static float Distancia(string a, string b) => (O(a).transform.position - O(b).transform.position).magnitude;
}
