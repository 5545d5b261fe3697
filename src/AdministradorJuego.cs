/*
 * Runs one game session from a single persistent component. Start fades in through SecIntro, and a
 * click in Update hands off to dialogoInicial, which enables the player's hand and plays the
 * opening lines. Three flags gate input in Update: estaEnIntro, estaEnMenu and haGanado decide
 * whether R restarts, whether Escape quits or toggles the pause menu, and whether a click starts
 * play. Pausing sets Time.timeScale to 0 and runs Desenfocar on real time, and resuming runs
 * Enfocar. ReiniciarNivel reloads the level scene and re-finds the scene objects it needs, and
 * secFinal plays the ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using TMPro;

public class AdministradorJuego : MonoBehaviour
{
    //INSTANCIA
    static AdministradorJuego _instancia;

    //INTERFAZ 
    public GameObject menuSalir;
    CamaraPrincipal infoCamaraPrincipal;
    Animator tituloAnimator;
    ControlJugador infoControlJugador;
    ControlAgarre infoControlAgarre;
    public GameObject cajaDialogo;
    public Image cortina;
    DepthOfField profundidadDeCampo;
    public PostProcessVolume infoPostPro;
    /// <summary>
    /// Set false only while the pause menu is open; ReactivarJuego and Reiniciar set it back to
    /// true.
    /// </summary>
    public bool juegoActivo;
    /// <summary>
    /// True from opening the pause menu until Escape, Continue, Reiniciar or a finished reload
    /// clears it.
    /// </summary>
    bool estaEnMenu;
    /// <summary>
    /// Set when SecIntro's fade ends. While it is true a left click starts play and Escape quits.
    /// dialogoInicial clears it, and a restart never sets it again.
    /// </summary>
    public bool estaEnIntro;
    public bool haGanado;
    public bool empezoJuego;

    //POSICIONES CAMARA
    public Transform posIntro;
    /// <summary>
    /// Re-found by name after each restart, because the reloaded scene replaces the Transform
    /// assigned here.
    /// </summary>
    public Transform posJuego;

    //SONIDO
    [Header ("Sonidos")]
    public AudioSource musicaFondo;
    public AudioSource musicaGanar;

    //DIALOGOS
    public TextMeshProUGUI textoDialogo;



    void Awake()
    {
        //SE BUSCAN COMPONENTES FALTANTES
        if(_instancia == null)
        {
            // The first instance survives scene loads, which lets ReiniciarNivel keep running
            // across its own LoadSceneAsync call.
            _instancia = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this);
        }

        // These lookups run once here; ReiniciarNivel repeats them after every reload.
        infoCamaraPrincipal = FindObjectOfType<CamaraPrincipal>();
        infoControlJugador = FindObjectOfType<ControlJugador>();
        tituloAnimator = GameObject.Find("Titulo").GetComponent<Animator>();
    }



    void Start()
    {
        //VELOCIDAD DE JUEGO A 60FPS
        Application.targetFrameRate = target;

        //INTERFAZ
        cajaDialogo.SetActive(false);
        textoDialogo.gameObject.SetActive(false);
        menuSalir.SetActive(false);
        // TryGetSettings fills profundidadDeCampo only when the profile has a DepthOfField;
        // Desenfocar and Enfocar write to it directly.
        infoPostPro.profile.TryGetSettings(out profundidadDeCampo);

        //SE INICIA EL JUEGO
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // SecIntro fades the curtain from black and then enables the click that starts play.
        StartCoroutine( SecIntro() );
        juegoActivo = true;
    }



    void Update()
    {
        //REiniciar nivel
        if ( Input.GetKeyDown(KeyCode.R) && !estaEnIntro && !estaEnMenu && !haGanado )
        {
            // The string form of StartCoroutine is used so that secFinal's
            // StopCoroutine("ReiniciarNivel") can find and stop it.
            StopAllCoroutines();
            StartCoroutine( "ReiniciarNivel" );
        }

        //MENU DE SALIDA
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // On the title screen and after winning, Escape quits outright. Otherwise it toggles
            // the pause menu and frees or relocks the cursor.
            if(estaEnIntro || haGanado)
            {
                Application.Quit();
            }
            else if(!estaEnMenu)
            {
                MenuSalir();
                estaEnMenu = true;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else
            {
                ReactivarJuego();
                estaEnMenu = false;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }

        //INICIAR JUEGO
        if(Input.GetMouseButtonDown(0) && estaEnIntro )
        {
            // Stops SecIntro's blinking so it can't re-show the prompt. The camera then moves
            // toward posJuego and the title plays its exit trigger. A second click while
            // estaEnIntro is still true starts this sequence over.
            StopAllCoroutines();
            StartCoroutine( infoCamaraPrincipal.desplazarCamara(posJuego.position, 3f) );
            tituloAnimator.SetTrigger("empezoJuego");
            textoDialogo.gameObject.SetActive(false);
            StartCoroutine( "dialogoInicial" );
        }
    }



    IEnumerator dialogoInicial()
    {
        //EMPEZO EL JUEGO
        musicaFondo.Play();
        // Two seconds after the click, the curtain is cleared and the hand enabled. estaEnIntro is
        // also cleared, which turns Escape into the pause key and allows R restarts.
        yield return new WaitForSeconds (2f);
        cortina.color = new Color( 0f, 0f, 0f, 0f );
        infoControlJugador.miAnimator.SetTrigger("empezoJuego");
        infoControlJugador.manoActiva = true;
        estaEnIntro = false;
        empezoJuego = true;

        //DIALOGO DE MAMA
        cajaDialogo.SetActive(true);
        textoDialogo.gameObject.SetActive(true);
        textoDialogo.text = "- It's a perfect time for a slice of cake -";
        yield return new WaitForSeconds (5f);
        cajaDialogo.SetActive(false);

        //DIALOGO DE HERMANO
        textoDialogo.text = "";
        yield return new WaitForSeconds (2f);
        cajaDialogo.SetActive(true);
        textoDialogo.text = "- luckily I bought this new \"extra long fork\" -";
        yield return new WaitForSeconds (6f);
        cajaDialogo.SetActive(false);
        textoDialogo.gameObject.SetActive(false);
    }



    /// <summary>
    /// Fades to black, reloads the scene and rewires references to the new objects. It then fades
    /// back in and, after 1 s, shows one random remark for 5 s.
    /// </summary>
    IEnumerator ReiniciarNivel()
    {
        //TRANSICION DE ENTRADA
        cortina = GameObject.Find("Cortina").GetComponent<Image>();
        float alpha = 0f;
        // 20 steps of 0.05 alpha, one every 0.025 s, give about 0.5 s of scaled time to full
        // black. The assignment after the loop removes float drift.
        for(int i =0; i<20;i++)
        {
            alpha += 0.05f;
            cortina.color = new Color( 0f, 0f, 0f, alpha );
            yield return new WaitForSeconds (0.025f);
        }
        cortina.color = new Color( 0f, 0f, 0f, 1f );

        //SE CARGA LA ESCENA NUEVA
        AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("Nivel", LoadSceneMode.Single);
        // Polls once per frame until the Single-mode load has replaced the old scene.
        while (!asyncLoadLevel.isDone)
        {
            Debug.Log("Loading the Scene");
            yield return null;
        }

        //SE BUSCAN COMPONENTES FALTANTES
        posJuego = GameObject.Find("PosJuego").GetComponent<Transform>();
        infoCamaraPrincipal = FindObjectOfType<CamaraPrincipal>();
        infoControlJugador = FindObjectOfType<ControlJugador>();
        tituloAnimator = GameObject.Find("Titulo").GetComponent<Animator>();

        //SE ASIGNAN PARAMETROS DEL JUEGO
        infoCamaraPrincipal.transform.position = posJuego.position;
        tituloAnimator.gameObject.SetActive(false);
        infoControlJugador.miAnimator.SetTrigger("empezoJuego");
        infoControlJugador.manoActiva = true;
        menuSalir.SetActive(false);
        estaEnMenu = false;

        //CONFIGURAR CONPONENTES FALTANTES
        if(textoDialogo == null)
        {
            textoDialogo = GameObject.Find("TextoDialogo").GetComponent<TextMeshProUGUI>();
        }
        textoDialogo.gameObject.SetActive(false);
        
        // profundidadDeCampo is fetched again from the new camera's volume, so that Desenfocar and
        // Enfocar act on the live profile.
        infoPostPro = GameObject.Find("CamaraPrincipal").GetComponent<PostProcessVolume>();
        infoPostPro.profile.TryGetSettings(out profundidadDeCampo);
        cajaDialogo.SetActive(false);

        //TRANSICON DE SALIDA
        alpha = 1f;
        for(int i =0; i<20;i++)
        {
            alpha -= 0.05f;
            cortina.color = new Color( 0f, 0f, 0f, alpha );
            yield return new WaitForSeconds (0.025f);
        }
        cortina.color = new Color( 0f, 0f, 0f, 0f );

        //DIALOGOS ALEATORIOS
        float x = Random.Range( 1, 9 );

        if (x == 1)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- Mmmmm I can feel the smell!!! -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else if (x == 2)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- Solo un milímetro más... -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else if (x == 3)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- Uaaaahhmm Hunger affects my precision -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else if (x == 4)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- Soon! I don't want the chocolate to melt -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else if (x == 5)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- Soon! I don't want the chocolate to melt -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else if (x == 6)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- All the tries are worth it when we talk about cakes -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else if (x == 7)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- Jummmm Maybe I shouldn't have thrown away the manual  -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else if (x == 8)
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "- Jummmm Maybe I shouldn't have thrown away the manual -";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds (1f);
            cajaDialogo.SetActive(true);
            textoDialogo.gameObject.SetActive(true);
            textoDialogo.text = "";
            yield return new WaitForSeconds (5f);
            cajaDialogo.SetActive(false);
            textoDialogo.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Called only from Update's Escape branch, which also sets estaEnMenu and unlocks the cursor.
    /// </summary>
    void MenuSalir()
    {
        //PAUSA EL JUEGO Y ABRE LA INTERFAZ DEL MENU
        textoDialogo.gameObject.SetActive(false);
        cajaDialogo.SetActive(false);
        juegoActivo = false;
        // Freezing scaled time also freezes any camera move or dialogue wait that is in progress.
        Time.timeScale = 0;
        // Only the focus effects are stopped: the intro, dialogue and restart wait on scaled
        // time, so they hold while paused and go on when the game resumes.
        StopCoroutine("Enfocar");
        StartCoroutine( "Desenfocar" );
    }



    /// <summary>
    /// Uses WaitForSecondsRealtime because timeScale is 0 here. Focus distance goes from 5 to 0
    /// over 20 steps of 0.25 and is then set to 1, while curtain alpha rises to 0.2 in steps of
    /// 0.01. The menu appears only after the effect ends.
    /// </summary>
    IEnumerator Desenfocar()
    {
        //EFECTO DE DESENFOQUE
        profundidadDeCampo.focusDistance.value = 5f;
        float alpha = 0f;
        for(int i =0; i < 20;i++)
        {
            alpha += 0.01f;
            cortina.color = new Color( 0f, 0f, 0f, alpha );
            profundidadDeCampo.focusDistance.value -= 0.25f;
            yield return new WaitForSecondsRealtime (0.005f);
        }
        cortina.color = new Color( 0f, 0f, 0f, 0.2f );
        profundidadDeCampo.focusDistance.value = 1f;

        //ABRIR INTERFAZ DE MENU
        menuSalir.SetActive(true);
    }



    /// <summary>
    /// Shared by the Escape branch and the Continue button; callers restore estaEnMenu and the
    /// cursor themselves.
    /// </summary>
    void ReactivarJuego()
    {
        //DESPAUSAR JUEGO Y ENFOCAR
        menuSalir.SetActive(false);
        juegoActivo = true;
        Time.timeScale = 1;
        // Stopping Desenfocar first keeps it from reopening the menu if the player resumes partway
        // through the effect.
        StopCoroutine("Desenfocar");
        StartCoroutine( "Enfocar" );
    }



    /// <summary>
    /// Mirrors Desenfocar: focus goes from 1 to 6 in 20 steps of 0.25 and is then set to 5 as the
    /// playing value, while alpha falls from 0.2 to 0.
    /// </summary>
    IEnumerator Enfocar()
    {
        //EFECTO DE ENFOQUE
        profundidadDeCampo.focusDistance.value = 1f;
        float alpha = 0.2f;
        for(int i =0; i<20;i++)
        {
            alpha -= 0.01f;
            cortina.color = new Color( 0f, 0f, 0f, alpha );
            profundidadDeCampo.focusDistance.value += 0.25f;
            yield return new WaitForSecondsRealtime (0.005f);
        }
        cortina.color = new Color( 0f, 0f, 0f, 0f );
        profundidadDeCampo.focusDistance.value = 5f;
    }



    /// <summary>
    /// Ends every running sequence, including a restart fade. It leaves the remark on screen and
    /// the hand disabled until ReiniciarNivel hides the text and re-enables the hand.
    /// </summary>
    public void CayoAlSuelo()
    {
        //SE CAYO LA CHOCOLATINA
        StopAllCoroutines();
        cajaDialogo.SetActive(false);
        cajaDialogo.SetActive(true);
        textoDialogo.gameObject.SetActive(true);
        textoDialogo.text = "- No lo comeré si ha caido al suelo -";
        infoControlJugador.manoActiva = false;
    }



    /// <summary>
    /// Fades from black over about 0.5 s and sets estaEnIntro. It then blinks the prompt three
    /// times (0.3 s off, 0.3 s on) and leaves it visible.
    /// </summary>
    IEnumerator SecIntro()
    {
        //TRANSICION DE ENTRADA
        float alpha = 1f;
        for(int i =0; i<20;i++)
        {
            alpha -= 0.05f;
            cortina.color = new Color( 0f, 0f, 0f, alpha );
            yield return new WaitForSeconds (0.025f);
        }
        cortina.color = new Color( 0f, 0f, 0f, 0f );

        //SE DA EL PERMISO PARA INICIAR EL JUEGO
        textoDialogo.gameObject.SetActive(true);
        textoDialogo.text = "Click to start";
        estaEnIntro = true;
        for ( int i = 0; i < 3; i += 1 )
        {
            textoDialogo.gameObject.SetActive(false);
            yield return new WaitForSeconds (.3f);
            textoDialogo.gameObject.SetActive(true);
            yield return new WaitForSeconds (.3f);
        }
    }



    public void Salir()
    {
        //SALIR DEL JUEGO DESDE MENU
        Application.Quit();
    }



    /// <summary>
    /// Menu-button path. timeScale must be back at 1 before ReiniciarNivel starts, because its
    /// fades wait on scaled time and would not advance while paused.
    /// </summary>
    public void Reiniciar()
    {
        //REINICIAR NIVEL DESDE MENU
        menuSalir.SetActive(false);
        StopAllCoroutines();
        estaEnMenu = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        juegoActivo = true;
        Time.timeScale = 1;
        StartCoroutine( "ReiniciarNivel" );
    }



    /// <summary>
    /// Button counterpart of the Escape resume branch in Update.
    /// </summary>
    public void Continuar()
    {
        //CONTINUAR EL JUEGO SI ESTA PAUSADO
        ReactivarJuego();
        estaEnMenu = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }



    /// <summary>
    /// Read by Start for Application.targetFrameRate.
    /// </summary>
    int target = 60;



    /// <summary>
    /// The caller must start this with StartCoroutine. haGanado blocks R and makes Escape quit, and
    /// ControlAgarre is looked up at call time. The opening dialogue and a restart's remark are
    /// stopped so that they can't hide the ending's lines.
    /// </summary>
    public IEnumerator secFinal()
    {
        //CINEMATIC FINAL
        StopCoroutine("dialogoInicial");
        StopCoroutine("ReiniciarNivel");
        empezoJuego = false;
        musicaFondo.Stop();
        musicaGanar.Play();
        haGanado = true;
        // The scene must contain a ControlAgarre at this point, since its haGanado is set without
        // a null check.
        infoControlAgarre = FindObjectOfType<ControlAgarre>();
        infoControlAgarre.haGanado = true;
        infoControlJugador.miAnimator.SetTrigger("ganoElJuego");

        // After 1 s the camera heads to PosFinal, which is found by name only now. The closing
        // line appears 2 s later.
        yield return new WaitForSeconds(1.0f);
        Transform posFinal = GameObject.Find("PosFinal").GetComponent<Transform>();
        StartCoroutine( infoCamaraPrincipal.desplazarCamara(posFinal.position, .3f) );
        yield return new WaitForSeconds(2.0f);

        cajaDialogo.SetActive(true);
        textoDialogo.gameObject.SetActive(true);
        textoDialogo.text = "- Finally! For a moment I thought that I would have to stand up  -";
        yield return new WaitForSeconds(4f);
        // After the closing line's 4 s there are 2 s blank. Two credits follow, each shown 3 s
        // with a 1 s gap before the next, and the last message stays on screen.
        textoDialogo.text = "";

        yield return new WaitForSeconds(2f);
        textoDialogo.text = "Developed by Tomas Ferrero";
        yield return new WaitForSeconds(3f);
        textoDialogo.text = "";

        yield return new WaitForSeconds(1f);
        textoDialogo.text = "Original music by www.bensound.com";
        yield return new WaitForSeconds(3f);
        textoDialogo.text = "";

        yield return new WaitForSeconds(1f);
        textoDialogo.text = "Thanks for playing!";
    }
}
