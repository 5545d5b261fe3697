/*
 * Lets the hand grab and throw physics objects. Trigger events track which tagged object is in
 * reach. A left click parents that object to agarre and makes it kinematic. Releasing the button
 * unparents it and pushes it along the hand's movement over the last frame. The hand's BoxCollider
 * is off while holding and comes back two seconds after a release. Grabbing cutlery whose second
 * child's Tenedor reports a caught cake starts the manager's final sequence.
 */
using UnityEngine;


public class ControlAgarre : MonoBehaviour
{
    
    //Info
    AdministradorJuego infoAdministrador;
    public Animator miAnimator;
    
    BoxCollider miBoxCollider;

    ControlJugador infoControlJugador;

    //Agarre 
    [Header("Agarre")]
    public Transform agarre;
    public GameObject objetoTocado;
    public GameObject objetoCogido;
    float fuerzaLanzamiento = 1500f;
    AudioSource sndAgarrar;

    public Vector3 direccionLanzamiento;
    Vector3 posAnterior;
    Vector3 posActual;
    Vector3 posContacto;

    bool estaAgarrando;
    bool estaAjustado;
    bool esCubierto;
    public float magnitudDistancia;

    float tiempoDeAjuste;

    public bool haGanado;
    private void Awake() {
        infoAdministrador = FindObjectOfType<AdministradorJuego>();
        miBoxCollider = GetComponent<BoxCollider>();
        infoControlJugador = FindObjectOfType<ControlJugador>();
        sndAgarrar = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(infoAdministrador.juegoActivo){
            posActual = transform.position;
            // Movement is flattened to the XY plane and covers one frame, so a faster swipe gives
            // a longer vector and a stronger throw.
            posActual.z = 0f;
            posAnterior.z = 0f;
            direccionLanzamiento = posActual - posAnterior;
           

            if(Input.GetMouseButtonDown(0)){
                AgarrarObjeto();
            }
            // While haGanado is set, releasing the button keeps the object held.
            if(Input.GetMouseButtonUp(0) && !haGanado ){
                SoltarObjeto();
            }

            // This is stored after the release check, so a throw in this frame uses this frame's
            // movement.
            posAnterior = transform.position;

            if(objetoTocado != null){
                Debug.DrawLine(transform.position,objetoTocado.transform.position,Color.red);
            }
            

            if(objetoCogido != null){
                AtraerObjeto();
            }

            miAnimator.SetBool("esCubierto",esCubierto);
        }
        
         
    }

    

    private void OnTriggerStay(Collider other) {
        Debug.Log("Tocó objeto");
        // Only these tags can be grabbed; the last one touched wins, and esCubierto follows it.
        if(other.tag == "ObjetoTag" || other.tag == "CubiertoTag" || other.tag == "TarroTag"){
            objetoTocado = other.gameObject;
        }

        if (objetoTocado == other.gameObject){
            esCubierto = other.tag == "CubiertoTag";
        }


       
    }

    private void OnTriggerExit(Collider other) {
        if(other.tag == "ObjetoTag" || other.tag == "CubiertoTag" || other.tag == "TarroTag" ){
            // Leaving a tagged object that is not the current target leaves objetoTocado
            // unchanged.
            if (objetoTocado == other.gameObject){
                objetoTocado = null;
                esCubierto = false;    
            }
            
        }
       
    }


    void AgarrarObjeto(){
        // Only one object can be held at a time; clicks while something is held are ignored.
        if(objetoTocado != null && objetoCogido == null){

            sndAgarrar.pitch = Random.Range(0.8f,1.1f);
            sndAgarrar.Play();


            objetoTocado.transform.SetParent(agarre);
            miBoxCollider.enabled = false;
            // Turning the collider off stops trigger updates while holding. Cancelling a pending
            // ActivarCollider keeps a release followed by a regrab within two seconds from
            // re-enabling the collider mid-hold.
            CancelInvoke("ActivarCollider");
            Rigidbody rbObjeto = objetoTocado.GetComponent<Rigidbody>();
            rbObjeto.isKinematic = true;

            Vector3 distanciaCruces = transform.position - objetoTocado.transform.position;
            
            
            if (esCubierto){
                
                objetoTocado.transform.position = transform.position;
                objetoTocado.transform.up = transform.up;
                // Cutlery needs at least two children, with a Tenedor on the second; otherwise
                // this lookup fails.
                if(objetoTocado.transform.GetChild(1).gameObject.GetComponent<Tenedor>().cogioElPastel){
                    StartCoroutine(infoAdministrador.secFinal());
                }
            }else{
                objetoTocado.transform.position = transform.position;
                // distanciaCruces points from the object to the hand, so the -0.16 step moves the
                // object 0.16 units back toward the side it was grabbed from.
                objetoTocado.transform.Translate(distanciaCruces.normalized * -0.16f, Space.World);
            }
            
            
            rbObjeto.velocity = Vector3.zero;
            rbObjeto.angularVelocity = Vector3.zero;

            objetoCogido = objetoTocado;
            
        }
    }

    public void SoltarObjeto(){
        
        if(objetoCogido != null){
            Rigidbody rbObjeto = objetoCogido.GetComponent<Rigidbody>();

            Invoke("ActivarCollider",2f);

            estaAgarrando = false;
            estaAjustado = false;

            objetoCogido.transform.SetParent(null);
            rbObjeto.isKinematic = false;

            rbObjeto.velocity = Vector3.zero;
            rbObjeto.angularVelocity = Vector3.zero;
            // The force scales with the frame movement: with fuerzaLanzamiento 1500, moving 0.01
            // units in the last frame gives a force of 15.
            rbObjeto.AddForce(direccionLanzamiento * fuerzaLanzamiento);
            

            objetoCogido = null;
        }
      
    }

    void ActivarCollider(){
        miBoxCollider.enabled = true;
    }



    void AtraerObjeto(){

    }


}
