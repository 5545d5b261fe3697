/*
 * Handles a breakable jar. After the game starts, it plays a knock sound on collisions with
 * anything not tagged PastelTag or Player. It breaks when its own speed is above 2, or when an
 * ObjetoTag or Player body strikes it faster than 1.5. Breaking plays a sound, shakes the camera
 * through CamaraPrincipal, plays drip particles and swaps the intact model for detached debris.
 */
using UnityEngine;

public class Tarro : MonoBehaviour
{
    [Header("Sonidos")]
    public AudioSource sndToque;
    public AudioSource sndRoto;

    private CamaraPrincipal infoCamaraPrincipal;
    AdministradorJuego infoAdministrador;
    private Rigidbody miRigidbody;
    private MeshCollider miMeshCollider;

    public GameObject miTarro;
    public GameObject misEscombros;
    public ParticleSystem misGotas;

    private void Awake()
    {
        infoCamaraPrincipal = FindObjectOfType<CamaraPrincipal>();
        infoAdministrador = FindObjectOfType<AdministradorJuego>();
        miRigidbody = GetComponent<Rigidbody>();
        miMeshCollider = GetComponent<MeshCollider>();
    }

    
    private void OnCollisionEnter(Collision collision)
    {
        if (infoAdministrador.empezoJuego)
        {
            if (collision.collider.tag != "PastelTag" && collision.collider.tag != "Player")
            {
                sndToque.pitch = Random.Range(0.6f, 1f);
                sndToque.Play();
            }
        }

        // Above speed 2 the jar breaks against anything but Player or SillonTag, and a struck
        // TarroTag jar breaks as well.
        if (miRigidbody.velocity.magnitude > 2)
        {
            if (collision.collider.tag != "Player" && collision.collider.tag != "SillonTag")
            {
                if (collision.collider.tag == "TarroTag")
                {
                    collision.gameObject.GetComponent<Tarro>().Romper();
                }
                Romper();
            }
        }
        else
        {
            if (collision.collider.tag != "CubiertoTag")
            {
                if (collision.collider.tag == "ObjetoTag" ||
                collision.collider.tag == "Player" ||
                collision.collider.tag == "CubiertoTag")
                {
                    // Colliders without a Rigidbody are ignored here, so only a moving body can
                    // break a slow jar.
                    Rigidbody objetoRigidbody = collision.gameObject.GetComponent<Rigidbody>();
                    if (objetoRigidbody != null)
                    {
                        if (objetoRigidbody.velocity.magnitude > 1.5f)
                        {
                            Romper();
                        }
                    }
                }
            }
        }
    }

    public void Romper()
    {
        sndRoto.pitch = Random.Range(0.7f, 1.2f);
        sndRoto.Play();

        StartCoroutine(infoCamaraPrincipal.secuenciaSacudir(0.025f, 0.2f));
        misGotas.Play();
        // A kinematic body and a disabled collider stop further physics and collision callbacks on
        // the broken jar.
        miRigidbody.isKinematic = true;
        miMeshCollider.enabled = false;

        miTarro.SetActive(false);
        misEscombros.SetActive(true);
        // Unparenting leaves the shown debris independent of this object's transform.
        misEscombros.transform.SetParent(null);
    }
}
