// The scene "Nivel", built in code with its fields set as the Inspector would before the first
// Awake. Blank objects: no meshes, art or sound files.
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using TMPro;

public static class Nivel
{
    public static void Construir()
    {
        //ADMINISTRADOR E INTERFAZ
        AdministradorJuego administrador = Objeto("Administrador", null, 0, 0, 0).AddComponent<AdministradorJuego>();
        administrador.musicaFondo = Objeto("MusicaFondo", administrador.transform, 0, 0, 0).AddComponent<AudioSource>();
        administrador.musicaGanar = Objeto("MusicaGanar", administrador.transform, 0, 0, 0).AddComponent<AudioSource>();
        Transform canvas = Objeto("Canvas", null, 0, 0, 0).transform;
        canvas.gameObject.AddComponent<ObjetoSeguro>();
        administrador.cortina = Objeto("Cortina", canvas, 0, 0, 0).AddComponent<Image>();
        administrador.cortina.color = new Color(0f, 0f, 0f, 1f);
        administrador.cajaDialogo = Objeto("CajaDialogo", canvas, 0, 0, 0);
        // The only TextMeshProUGUI in the scene. After every frame, Anfitrion.Esperar reads the
        // first one it finds and prints its text whenever that text changes.
        administrador.textoDialogo = Objeto("TextoDialogo", canvas, 0, 0, 0).AddComponent<TextMeshProUGUI>();
        // Anfitrion.Boton looks this object up by name with GameObject.Find, which skips inactive
        // objects. While MenuSalir is inactive, every button command answers that the menu is not
        // open.
        administrador.menuSalir = Objeto("MenuSalir", canvas, 0, 0, 0);
        Objeto("Titulo", null, 0, 2, 0).AddComponent<Animator>();

        //CAMARA
        administrador.posIntro = Objeto("PosIntro", null, 0, 1.5f, -6).transform;
        administrador.posJuego = Objeto("PosJuego", null, 0, 1.5f, -3).transform;
        Objeto("PosFinal", null, 1.5f, 1.3f, -1.5f);
        // Starts at PosIntro's coordinates (0, 1.5, -6), 3 units behind PosJuego on z. The camera
        // script gets PosJuego, and the manager gets both points.
        GameObject camara = Objeto("CamaraPrincipal", null, 0, 1.5f, -6);
        camara.AddComponent<CamaraPrincipal>().posJuego = administrador.posJuego;
        administrador.infoPostPro = camara.AddComponent<PostProcessVolume>();
        // Without this entry, the profile's TryGetSettings<DepthOfField> finds nothing and returns
        // false.
        administrador.infoPostPro.profile.settings.Add(new DepthOfField());

        //OSO
        GameObject oso = Objeto("Oso", null, 0, 0, 0);
        ControlJugador jugador = oso.AddComponent<ControlJugador>();
        Animator animatorOso = oso.AddComponent<Animator>();
        // Placed relative to Oso at the origin, so the hand sits at (0.5, 1, 0) in the world. Its
        // four children are small offsets from it; for example, Pulgar ends up at (0.5, 1.05, 0).
        GameObject mano = Objeto("Mano", oso.transform, 0.5f, 1, 0, "Player");
        jugador.pulgar = Objeto("Pulgar", mano.transform, 0, 0.05f, 0).transform;
        jugador.dedos = Objeto("Dedos", mano.transform, 0.05f, 0, 0).transform;
        jugador.pPulgar = Objeto("PPulgar", mano.transform, 0, 0.05f, 0.01f).transform;
        jugador.pDedos = Objeto("PDedos", mano.transform, 0.05f, 0, 0.01f).transform;
        // Motor sends trigger and collision messages only when both objects have an enabled
        // collider, so without this box the hand takes part in no contact.
        mano.AddComponent<BoxCollider>();
        mano.AddComponent<Rigidbody>().isKinematic = true;
        mano.AddComponent<AudioSource>();
        ControlAgarre agarre = mano.AddComponent<ControlAgarre>();
        // The grip script drives the bear's Animator, which lives on the parent Oso, not on Mano.
        agarre.miAnimator = animatorOso;
        agarre.agarre = Objeto("Agarre", mano.transform, 0, 0.1f, 0).transform;

        //OBJETOS DE LA REPISA
        GameObject tenedor = Cuerpo(Objeto("Tenedor", null, 1, 1, 0, "CubiertoTag"));
        tenedor.AddComponent<AudioSource>();
        tenedor.AddComponent<Sonido>();
        Objeto("Mango", tenedor.transform, 0, -0.1f, 0);
        GameObject punta = Objeto("Punta", tenedor.transform, 0, 0.15f, 0);
        // The tip carries its own script and collider because Motor delivers contact messages only
        // to scripts on the touched object itself. A contact with Punta, at (1, 1.15, 0) in the
        // world, therefore reaches this script and not the scripts on Tenedor.
        punta.AddComponent<Tenedor>();
        punta.AddComponent<BoxCollider>();

        GameObject pastel = Cuerpo(Objeto("Pastel", null, 2, 1.2f, 0, "PastelTag"));
        pastel.AddComponent<Pastel>().misParticulas = pastel.AddComponent<ParticleSystem>();
        Objeto("Porcion", pastel.transform, 0, 0.05f, 0);

        // Both jars sit at height 1, at x 1.5 and 2.6. The colour is added to every child's name,
        // so the pieces of each jar have distinct names for Buscar and the ver command.
        Tarro("Rojo", 1.5f);
        Tarro("Azul", 2.6f);

        GameObject taza = Cuerpo(Objeto("Taza", null, -0.5f, 1, 0, "ObjetoTag"));
        taza.AddComponent<AudioSource>();
        taza.AddComponent<Sonido>();
        // Floor and armchair have colliders but no Rigidbody. They can be touched or hit, but
        // Motor.Chocar sets a speed only on an object that has a body.
        Objeto("Suelo", null, 0, 0, 0, "SueloTag").AddComponent<BoxCollider>();
        Objeto("Sillon", null, -2, 0.5f, 0, "SillonTag").AddComponent<BoxCollider>();
    }

    static GameObject Objeto(string nombre, Transform padre, float x, float y, float z, string tag = "Untagged")
    {
        GameObject objeto = new GameObject(nombre) { tag = tag };
        // Parent first, then place: SetParent keeps the world pose, and a new object starts at the
        // origin, so the position set next is taken relative to the parent. With padre null, the
        // coordinates are world ones.
        objeto.transform.SetParent(padre);
        objeto.transform.localPosition = new Vector3(x, y, z);
        return objeto;
    }

    static GameObject Cuerpo(GameObject objeto)
    {
        objeto.AddComponent<Rigidbody>();
        objeto.AddComponent<BoxCollider>();
        return objeto;
    }

    // A jar on the shelf: whole glass, and an inactive holder with its debris pieces.
    static void Tarro(string color, float x)
    {
        GameObject objeto = Objeto("Tarro" + color, null, x, 1, 0, "TarroTag");
        objeto.AddComponent<Rigidbody>();
        objeto.AddComponent<MeshCollider>();
        Tarro tarro = objeto.AddComponent<Tarro>();
        // Two AudioSources on one object: GetComponent<AudioSource> always returns the first, so
        // the fields are the only way to tell the touch sound from the breaking sound.
        tarro.sndToque = objeto.AddComponent<AudioSource>();
        tarro.sndRoto = objeto.AddComponent<AudioSource>();
        tarro.misGotas = objeto.AddComponent<ParticleSystem>();
        tarro.miTarro = Objeto("Vidrio" + color, objeto.transform, 0, 0, 0);
        tarro.misEscombros = Objeto("Escombros" + color, objeto.transform, 0, 0, 0);
        for (int i = 0; i < 3; i++)
        {
            // The pieces are spaced 0.08 apart on x and 0.04 on y. For i = 0, 1, 2 they sit at
            // (-0.08, 0, 0.03), (0, 0.04, 0.03) and (0.08, 0.08, 0.03) from the holder, so
            // TarroRojo's first piece is at (1.42, 1, 0.03).
            GameObject pieza = Objeto("Escombro" + color + i, tarro.misEscombros.transform, 0.08f * (i - 1), 0.04f * i, 0.03f);
            pieza.AddComponent<Rigidbody>();
            pieza.AddComponent<MeshCollider>();
            pieza.AddComponent<Escombro>();
        }
        // Switched off before the scene wakes. Motor.Cargar gives Awake only to objects active in
        // the hierarchy, so the Escombro scripts get Awake, OnEnable and Start only after the
        // holder is set active.
        tarro.misEscombros.SetActive(false);
    }
}
