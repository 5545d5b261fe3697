/*
 * Once AdministradorJuego reports the game has started, plays this AudioSource at a random pitch
 * on each collision except with PastelTag or Player objects.
 */
using UnityEngine;

public class Sonido : MonoBehaviour
{
    AdministradorJuego infoAdministrador;
    AudioSource miSonido;
    private void Awake()
    {
        infoAdministrador = FindObjectOfType<AdministradorJuego>();
        miSonido = this.GetComponent<AudioSource>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (infoAdministrador.empezoJuego)
        {
            if (collision.collider.tag != "PastelTag" && collision.collider.tag != "Player")
            {
                miSonido.pitch = Random.Range(0.5f, 1.2f);
                miSonido.Play();
            }
        }
    }
}
