/*
 * Moves the camera in two ways applied in Update: a random shake around a stored rest position,
 * and an eased glide toward a target. The public methods and coroutines only set the flags and
 * values that Update reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamaraPrincipal : MonoBehaviour
{  
    public Transform posJuego; 
    Vector3 posOriginal; 
    bool seEstaSacudiendo;
    float fuerzaSacudida;


    //Mova la camara
    bool seEstaDesplazando;
    Vector3 destino;
    float velocidad;
    private void OnEnable() {
        posOriginal = posJuego.position;
    }

    private void Update(){
        
        if(seEstaSacudiendo){
            // A new offset inside a sphere of radius fuerzaSacudida is picked each frame, so the
            // shake never drifts away from posOriginal.
            transform.localPosition = posOriginal + Random.insideUnitSphere * fuerzaSacudida;
        }
        if (seEstaDesplazando){
            transform.position = Vector3.Lerp(transform.position,destino,velocidad * Time.deltaTime);
        }
    }


    public void Sacudir(float fuerza){
        fuerzaSacudida = fuerza;
        seEstaSacudiendo = true;
    }

    public void Estabilzar(){
        seEstaSacudiendo = false;
        transform.localPosition = posOriginal;
    }

    public IEnumerator secuenciaSacudir(float fuerza, float duracion){
        Sacudir(fuerza);
        yield return new WaitForSeconds(duracion);
        Estabilzar();
    }

    public IEnumerator desplazarCamara(Vector3 valor,float vel){
        velocidad = vel;
        destino = valor;
        seEstaDesplazando = true;
        // The glide stops after a fixed three seconds, whether or not destino was reached.
        yield return new WaitForSeconds(3f);
        seEstaDesplazando = false;
    }
}
