/*
 * Drives the arm from mouse movement and the fingers from the left button. Mouse deltas build up
 * in posX and posY, which are kept within -1 to 1 and sent to the Animator each frame while the
 * game is active. When manoActiva is set, the finger and thumb transforms ease toward a gripping
 * pose or back to their starting pose. pDedos and pPulgar copy the rotations as they were before
 * this frame's easing.
 */
using UnityEngine;



public class ControlJugador : MonoBehaviour
{

    AdministradorJuego infoAdministradorJuego;
    float factorSuavizado = 0.02f;
    public Animator miAnimator;
    

    [Header("Dedos")]
    public Transform pulgar;
    public Transform dedos;

    public Transform pPulgar;
    public Transform pDedos;

    float velocidadDedos = 12f;

    public float posX;
    public float posY;

    //Rotacion de agarre 
    Quaternion rotInicialDedos;
    Quaternion rotInicialPulgar;

    Quaternion rotDestinoDedos;
    Quaternion rotDestinoPulgar;

    public bool manoActiva;
    private void Awake() {
        infoAdministradorJuego = FindObjectOfType<AdministradorJuego>();
        miAnimator = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        rotInicialDedos = dedos.localRotation;
        rotInicialPulgar = pulgar.localRotation;

        // Grip targets are fixed once from the rest rotations: the thumb turns +55 degrees on Y
        // and -55 on Z, and the fingers turn -70 on Z.
        rotDestinoPulgar = Quaternion.Euler(rotInicialPulgar.eulerAngles.x,rotInicialPulgar.eulerAngles.y + 55,rotInicialPulgar.eulerAngles.z - 55);
        rotDestinoDedos = Quaternion.Euler(rotInicialDedos.eulerAngles.x,rotInicialDedos.eulerAngles.y,rotInicialDedos.eulerAngles.z - 70);
        
    }

    // Update is called once per frame
    void Update()
    {
        if(infoAdministradorJuego.juegoActivo){
            MovimientoBrazo();
        }
        
    }



    void MovimientoBrazo(){
        
        
        //Mouse 
        if (posX < 1f || posX > -1){
            // With factorSuavizado 0.02, a mouse delta of 10 moves posX by 0.2, so crossing the
            // whole range takes 100 units of mouse movement.
            posX = posX + Input.GetAxis("Mouse X")*factorSuavizado;
            posX = Mathf.Clamp(posX,-1f,1f);
        }
       
        if (posY < 1f || posY > -1){
            posY = posY + Input.GetAxis("Mouse Y")*factorSuavizado;
            posY = Mathf.Clamp(posY,-1f ,1f);
        }
        

        miAnimator.SetFloat("posX",posX);
        miAnimator.SetFloat("posY",posY);

        if(manoActiva){
            MoverDedos();
        }    

    }

    void MoverDedos(){
        pDedos.localRotation = dedos.localRotation;
        pPulgar.localRotation = pulgar.localRotation;

        if(Input.GetMouseButton(0)){
            

            // At 60 fps the lerp factor is 12/60 = 0.2, so each frame closes about a fifth of the
            // remaining angle.
            dedos.localRotation = Quaternion.Lerp(dedos.localRotation,rotDestinoDedos,velocidadDedos * Time.deltaTime);
            pulgar.localRotation = Quaternion.Lerp(pulgar.localRotation,rotDestinoPulgar,velocidadDedos * Time.deltaTime);
            miAnimator.SetBool("estaPresionando",true);
            
        }else{
            // After a win the fingers keep their current pose, so a closed grip stays closed.
            if(!infoAdministradorJuego.haGanado){
                dedos.localRotation = Quaternion.Lerp(dedos.localRotation,rotInicialDedos,velocidadDedos * Time.deltaTime);
                pulgar.localRotation = Quaternion.Lerp(pulgar.localRotation,rotInicialPulgar,velocidadDedos * Time.deltaTime);

                miAnimator.SetBool("estaPresionando",false);
            }

           
        }
    }
}
