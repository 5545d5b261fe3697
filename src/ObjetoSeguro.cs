/*
 * Keeps one instance alive across scene loads: the first one survives, and any later copy destroys
 * its own GameObject.
 */
using UnityEngine;

public class ObjetoSeguro : MonoBehaviour
{
    static ObjetoSeguro objetoSeguro;
    private void Awake() {
        if(objetoSeguro == null){
            DontDestroyOnLoad(gameObject);
            objetoSeguro = this;
        }else{
            if(objetoSeguro != this){
                Destroy(gameObject);
            }
        }
    }
}
