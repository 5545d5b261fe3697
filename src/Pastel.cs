/*
 * Plays this object's particles whenever it moves fast enough in a frame. On touching a collider
 * tagged SueloTag it fires the cayoAlSuelo trigger on the Oso object's animator, makes
 * ControlAgarre drop its object and calls AdministradorJuego.CayoAlSuelo.
 */
using UnityEngine;

public class Pastel : MonoBehaviour
{
    public ParticleSystem misParticulas;
    private ControlJugador infoControlJugador;
    private ControlAgarre infoControlAgarre;
    private AdministradorJuego infoAdministrador;

    private Vector3 posAnterior;
    private Vector3 posActual;

    public float velocidad;
    private void Awake()
    {
        infoControlJugador = GameObject.Find("Oso").GetComponent<ControlJugador>();
        infoControlAgarre = FindObjectOfType<ControlAgarre>();
        infoAdministrador = FindObjectOfType<AdministradorJuego>();
    }
    void Start()
    {
        // Seeding both positions makes the first Update measure zero movement.
        posActual = transform.position;
        posAnterior = posActual;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "SueloTag")
        {
            infoControlJugador.miAnimator.SetTrigger("cayoAlSuelo");            
            infoControlAgarre.SoltarObjeto();
            infoAdministrador.CayoAlSuelo();
        }
    }

    // Update is called once per frame
    void Update()
    {
        posActual = transform.position;
        // Squared distance moved this frame, not a per-second speed, so it depends on frame rate;
        // a 0.03 unit move gives 0.0009 and passes the check, while 0.02 gives 0.0004 and does
        // not.
        velocidad = (posActual - posAnterior).sqrMagnitude;

        if (velocidad > 0.0005f)
        {
            misParticulas.Play();
            Debug.Log("Activó partículas");
        }
        posAnterior = posActual;        
    }
}
