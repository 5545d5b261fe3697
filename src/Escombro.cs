/*
 * Debris piece that is pushed away from its parent's position when enabled, with a force that
 * grows with its distance from the parent. Desactivar freezes it and turns off its collider.
 */
using UnityEngine;

public class Escombro : MonoBehaviour
{
 
    Rigidbody miRigidbody;
    MeshCollider miMeshCollider;
    Vector3 direccion;
    private void Awake() {
        miRigidbody = GetComponent<Rigidbody>();
        miMeshCollider = GetComponent<MeshCollider>();
    }

    private void OnEnable() {
        
        direccion = transform.position - transform.parent.position;
        miRigidbody.AddForce(direccion * 100);
    }

   
    void Desactivar(){
        miRigidbody.isKinematic = true;
        miMeshCollider.enabled = false;
    }
}
