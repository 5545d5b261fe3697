/*
 * Catches a PastelTag object on trigger contact by keeping its first child on this object and
 * destroying the rest. It starts AdministradorJuego.secFinal when ControlAgarre holds an object
 * named Tenedor.
 */
using UnityEngine;

public class Tenedor : MonoBehaviour
{
    AdministradorJuego infoAdministrador;
    ControlAgarre infoControlAgarre;
    public bool cogioElPastel;
    private void Awake()
    {
        infoAdministrador = FindObjectOfType<AdministradorJuego>();
        infoControlAgarre = FindObjectOfType<ControlAgarre>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PastelTag")
        {
            cogioElPastel = true;
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            other.transform.GetChild(0).position = this.transform.position;
            // Reparenting before Destroy keeps the child alive when its former parent is removed.
            other.transform.GetChild(0).SetParent(this.transform);
            Destroy(other.gameObject);            

            if (infoControlAgarre.objetoCogido != null)
            {
                if (infoControlAgarre.objetoCogido.name == "Tenedor")
                {
                    StartCoroutine(infoAdministrador.secFinal());
                }
            }
        }
    }
}
