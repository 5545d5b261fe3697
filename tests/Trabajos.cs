/*
 * Plays each job from a fresh start through the shared host and checks what the player would see
 * or hear: the curtain fade, dialogue written to the output, arm and finger animation, grabbing
 * and throwing, winning, losing, pausing and restarting. The waits are chosen to land either
 * mid-transition, where values are checked as ranges, or after a transition ends, where exact end
 * values are checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

// One test a job, as a player would play it from the start.
public class Trabajos : Partida
{
    [Fact]
    public void Intro_la_cortina_se_abre_y_parpadea_el_aviso()
    {
        // At 0.3 s the curtain is still fading; by 0.75 s it is fully open.
        Jugar("esperar 0.3");
        Assert.InRange(C<Image>("Cortina").color.a, 0.1f, 0.9f);
        Jugar("esperar 0.45");
        Assert.Equal(0f, C<Image>("Cortina").color.a);
        // The host writes on-screen text into salida, so shown text is checked by searching that
        // output.
        Assert.Contains("Click to start", salida.ToString());
        Assert.False(O("TextoDialogo").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Jugar("esperar 2");
        Assert.True(O("TextoDialogo").activeSelf);
    }

    [Fact]
    public void Un_clic_empieza_el_juego()
    {
        // One second after the click the title has started and the music plays, but the hand stays
        // inactive until the camera's glide ends.
        Jugar("esperar 1", "presionar", "esperar 0.05", "soltar", "esperar 1");
        Assert.True(C<Animator>("Titulo").GetBool("empezoJuego"));
        Assert.True(C<AudioSource>("MusicaFondo").isPlaying);
        Assert.False(C<ControlJugador>("Oso").manoActiva);
        Jugar("esperar 2.1");
        Assert.True(C<Animator>("Oso").GetBool("empezoJuego"));
        Assert.True(C<ControlJugador>("Oso").manoActiva);
        // At 3.15 s after the click the 3 s glide is over, so the camera is within 0.01 of
        // PosJuego.
        Assert.True(Distancia("CamaraPrincipal", "PosJuego") < 0.01f);
        Jugar("esperar 7");
        Assert.Contains("- It's a perfect time for a slice of cake -", salida.ToString());
        Assert.Contains("- luckily I bought this new \"extra long fork\" -", salida.ToString());
    }

    [Fact]
    public void El_raton_mueve_el_brazo_salvo_en_pausa()
    {
        Empezar();
        Animator oso = C<Animator>("Oso");
        // The arm parameters scale mouse motion by 0.02: 10 gives posX 0.2 and -5 gives posY -0.1.
        Jugar("raton 10 -5", "esperar 0.02");
        Assert.Equal(0.2f, oso.GetFloat("posX"), 4);
        Assert.Equal(-0.1f, oso.GetFloat("posY"), 4);
        // A move of 100 would give 2, but posX stops at 1.
        Jugar("raton 100 0", "esperar 0.02");
        Assert.Equal(1f, oso.GetFloat("posX"));
        // While paused, mouse motion leaves posX at its last value.
        Jugar("tecla Escape", "esperar 0.1", "raton -10 0", "esperar 0.02");
        Assert.Equal(1f, oso.GetFloat("posX"));
    }

    [Fact]
    public void El_boton_cierra_los_dedos_y_soltarlo_los_abre()
    {
        Empezar();
        Jugar("presionar", "esperar 1");
        Vector3 pDedos = O("PDedos").transform.localRotation.eulerAngles, pPulgar = O("PPulgar").transform.localRotation.eulerAngles;
        // Unity reports Euler angles in the range 0 to 360, so a closed finger bone reads 290
        // rather than -70.
        Assert.Equal(290f, pDedos.z, 0);
        Assert.Equal(55f, pPulgar.y, 0);
        Assert.Equal(305f, pPulgar.z, 0);
        Assert.True(C<Animator>("Oso").GetBool("estaPresionando"));
        Jugar("soltar", "esperar 1");
        // A quaternion w above 0.9999 means the bone is back at its rest rotation within rounding.
        Assert.True(O("Dedos").transform.localRotation.w > 0.9999f);
        Assert.True(O("PDedos").transform.localRotation.w > 0.9999f);
        Assert.False(C<Animator>("Oso").GetBool("estaPresionando"));
    }

    [Fact]
    public void Agarrar_lleva_el_tenedor_a_la_mano()
    {
        Empezar();
        // The hand and fork start at different tilts, so matching up vectors afterwards shows the
        // grab turned the fork to the hand.
        O("Mano").transform.localRotation = Quaternion.Euler(0, 0, 30);
        O("Tenedor").transform.localRotation = Quaternion.Euler(0, 0, 90);
        Agarrar("Tenedor");
        Transform tenedor = O("Tenedor").transform, mano = O("Mano").transform;
        Assert.Same(O("Agarre").transform, tenedor.parent);
        Assert.True(C<Rigidbody>("Tenedor").isKinematic);
        Assert.True((tenedor.position - mano.position).magnitude < 1e-4f);
        Assert.True((tenedor.up - mano.up).magnitude < 1e-4f);
        Assert.True(C<AudioSource>("Mano").isPlaying);
        // The hand's collider is off while it holds something.
        Assert.False(C<BoxCollider>("Mano").enabled);
    }

    [Fact]
    public void Soltar_lanza_con_el_movimiento_de_la_mano()
    {
        Empezar();
        Agarrar("Taza");
        // The cup keeps a 0.16 offset from the hand, whereas the fork snaps onto the hand's
        // position.
        Assert.Equal(0.16f, Distancia("Taza", "Mano"), 4);
        // The hand's move just before release sets the throw, giving the cup an x velocity of 3.
        Jugar("mover Mano 0.6 1 0", "soltar", "esperar 0.02");
        Rigidbody taza = C<Rigidbody>("Taza");
        Assert.Null(taza.transform.parent);
        Assert.False(taza.isKinematic);
        Assert.Equal(3f, taza.velocity.x, 3);
        Assert.False(C<BoxCollider>("Mano").enabled);
        // The hand's collider is expected to come back within 2 s of the throw.
        Jugar("esperar 2");
        Assert.True(C<BoxCollider>("Mano").enabled);
    }

    [Fact]
    public void El_tenedor_en_la_mano_pincha_el_pastel()
    {
        Empezar();
        Agarrar("Tenedor");
        // The tip of the held fork touching the cake replaces Pastel with a Porcion fixed to the
        // tip, and the game is won.
        Jugar("tocar Punta Pastel", "esperar 0.1");
        Assert.Null(O("Pastel"));
        Assert.Same(O("Punta").transform, O("Porcion").transform.parent);
        Assert.True(Distancia("Porcion", "Punta") < 1e-4f);
        Assert.True(C<AdministradorJuego>("Administrador").haGanado);
        Assert.True(C<AudioSource>("MusicaGanar").isPlaying);
    }

    [Fact]
    public void El_final_con_un_tenedor_que_ya_tiene_la_porcion()
    {
        Empezar();
        // The tip takes the slice even when the fork is not held, but the win waits until the fork
        // is grabbed.
        Jugar("tocar Punta Pastel", "esperar 0.1");
        Assert.True(C<Tenedor>("Punta").cogioElPastel);
        Assert.False(C<AdministradorJuego>("Administrador").haGanado);
        Agarrar("Tenedor");
        float antes = Distancia("CamaraPrincipal", "PosFinal");
        // After release and 17.5 s, the ending has swapped the music and moved the camera more
        // than halfway to PosFinal. The fork is still in the grip and the press flag stays set.
        Jugar("soltar", "esperar 17.5");
        Assert.False(C<AudioSource>("MusicaFondo").isPlaying);
        Assert.True(C<AudioSource>("MusicaGanar").isPlaying);
        Assert.True(Distancia("CamaraPrincipal", "PosFinal") < antes / 2);
        Assert.Same(O("Agarre").transform, O("Tenedor").transform.parent);
        Assert.True(C<Animator>("Oso").GetBool("estaPresionando"));
        Assert.True(O("TextoDialogo").activeSelf && O("CajaDialogo").activeSelf);
        string texto = salida.ToString();
        foreach (string linea in new[] { "- Finally! For a moment I thought that I would have to stand up  -", "Developed by Tomas Ferrero", "Original music by www.bensound.com", "Thanks for playing!" })
        {
            Assert.Contains(linea, texto);
        }
        GameObject tenedor = O("Tenedor");
        // At the end, R no longer restarts and Escape closes the game.
        Jugar("tecla R", "esperar 2");
        Assert.Same(tenedor, O("Tenedor"));
        Jugar("tecla Escape", "esperar 0.02");
        Assert.True(Application.cerrada);
    }

    [Fact]
    public void El_pastel_en_el_suelo_acaba_el_intento()
    {
        Empezar();
        Agarrar("Taza");
        // The cake landing on the sofa changes nothing; only Suelo ends the attempt, dropping the
        // cup and disabling the hand.
        Jugar("chocar Pastel Sillon 3", "esperar 0.02");
        Assert.True(C<ControlJugador>("Oso").manoActiva);
        Jugar("chocar Pastel Suelo 3", "esperar 0.02");
        Assert.True(C<Animator>("Oso").GetBool("cayoAlSuelo"));
        Assert.Null(O("Taza").transform.parent);
        Assert.Contains("- No lo comeré si ha caido al suelo -", salida.ToString());
        Assert.False(C<ControlJugador>("Oso").manoActiva);
    }

    [Fact]
    public void Las_particulas_del_pastel_salen_al_moverse()
    {
        // This runs before the click. A move to height 1.21 leaves the particles off, while a move
        // to 1.3 starts them.
        Jugar("esperar 0.1", "mover Pastel 2 1.21 0", "esperar 0.02");
        Assert.False(C<ParticleSystem>("Pastel").isPlaying);
        Jugar("mover Pastel 2 1.3 0", "esperar 0.02");
        Assert.True(C<ParticleSystem>("Pastel").isPlaying);
    }

    [Fact]
    public void Escape_pausa_desenfoca_y_continuar_reanuda()
    {
        Empezar();
        // The pause drives the depth of field focus distance from 5 down to 1 over about half a
        // second, and back to 5 on resume.
        C<PostProcessVolume>("CamaraPrincipal").profile.TryGetSettings(out DepthOfField foco);
        Jugar("tecla Escape", "esperar 0.1");
        Assert.Equal(0f, Time.timeScale);
        Assert.InRange(foco.focusDistance.value, 1.5f, 4.5f);
        Jugar("esperar 0.5");
        Assert.Equal(1f, foco.focusDistance.value);
        Assert.True(O("MenuSalir").activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Jugar("tecla Escape", "esperar 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(5f, foco.focusDistance.value);
        Assert.False(O("MenuSalir").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The Continuar button resumes the game just as a second Escape does.
        Jugar("tecla Escape", "esperar 0.5", "boton Continuar", "esperar 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(5f, foco.focusDistance.value);
        Assert.False(O("MenuSalir").activeSelf);
        // The pauses hold the opening dialogue, the intro's fade and a restart; resuming goes on.
        Jugar("esperar 6");
        Assert.Contains("- luckily I bought this new \"extra long fork\" -", salida.ToString());
        Nueva();
        // A pause during the intro must not block the click and glide that follow.
        Jugar("esperar 0.2", "tecla Escape", "esperar 0.5", "tecla Escape", "esperar 0.5");
        Empezar();
        Assert.True(C<ControlJugador>("Oso").manoActiva);
        GameObject tenedor = O("Tenedor");
        // A restart started just before a pause carries on once the game is resumed, and the title
        // stays hidden.
        Jugar("tecla R", "esperar 0.2", "tecla Escape", "esperar 0.5", "boton Continuar", "esperar 1");
        Assert.True(tenedor == null);
        Assert.False(O("Titulo").activeSelf);
    }

    [Fact]
    public void R_reinicia_el_nivel()
    {
        Empezar();
        GameObject tenedor = O("Tenedor");
        // R first fades the curtain out; the new scene loads before 2.5 s.
        Jugar("tecla R", "esperar 0.3");
        Assert.InRange(C<Image>("Cortina").color.a, 0.1f, 0.9f);
        Jugar("esperar 2.2");
        Assert.True(tenedor == null);
        // Only one manager and one ObjetoSeguro exist after the reload, so the objects carried
        // over are not duplicated.
        Assert.Single(Object.FindObjectsOfType<AdministradorJuego>());
        Assert.Single(Object.FindObjectsOfType<ObjetoSeguro>());
        Assert.False(O("Titulo").activeSelf);
        Assert.Equal(0f, Distancia("CamaraPrincipal", "PosJuego"));
        Assert.Equal(0f, C<Image>("Cortina").color.a);
        Assert.True(C<ControlJugador>("Oso").manoActiva);
        // The last output line is a number, two spaces and a line framed by " - ", which shows the
        // restarted level begins its dialogue at once.
        Assert.Matches(@"^ *[\d.]+  - .+ -$", salida.ToString().TrimEnd().Split('\n').Last());
        tenedor = O("Tenedor");
        // A second restart in the same run works the same way.
        Jugar("tecla R", "esperar 2.5");
        Assert.True(tenedor == null);
        Assert.False(O("Titulo").activeSelf);
        Assert.Single(Object.FindObjectsOfType<AdministradorJuego>());
    }

    [Fact]
    public void Un_tarro_rapido_se_rompe()
    {
        Empezar();
        Jugar("chocar TarroRojo Suelo 3", "esperar 0.02");
        Tarro rojo = C<Tarro>("TarroRojo");
        Assert.True(rojo.sndToque.isPlaying);
        Assert.True(rojo.sndRoto.isPlaying);
        Assert.True(rojo.misGotas.isPlaying);
        // A breaking jar shakes the camera slightly off PosJuego; by 0.3 s it is back exactly.
        Assert.InRange(Distancia("CamaraPrincipal", "PosJuego"), 1e-6f, 0.03f);
        Assert.False(rojo.miTarro.activeSelf);
        Assert.True(rojo.misEscombros.activeSelf);
        Assert.Null(rojo.misEscombros.transform.parent);
        for (int i = 0; i < 3; i++)
        {
            Transform pieza = O("EscombroRojo" + i).transform;
            Vector3 afuera = pieza.position - rojo.misEscombros.transform.position;
            // Each debris piece is pushed outward at twice its offset from the debris centre, so a
            // piece 0.1 to the right moves at 0.2.
            Assert.True((pieza.GetComponent<Rigidbody>().velocity - afuera * 2).magnitude < 1e-4f);
        }
        Jugar("esperar 0.3");
        Assert.Equal(0f, Distancia("CamaraPrincipal", "PosJuego"));
    }

    [Fact]
    public void Los_golpes_suenan_tras_empezar_salvo_con_pastel_o_jugador()
    {
        // Hits before the click stay silent.
        Jugar("esperar 1", "chocar Taza Suelo 2", "esperar 0.02");
        Assert.False(C<AudioSource>("Taza").isPlaying);
        Empezar();
        // After the start, hits against the cake or the hand stay silent, while the floor hit
        // sounds.
        Jugar("chocar Taza Pastel 2", "chocar Taza Mano 2", "esperar 0.02");
        Assert.False(C<AudioSource>("Taza").isPlaying);
        Jugar("chocar Taza Suelo 2", "esperar 0.02");
        Assert.True(C<AudioSource>("Taza").isPlaying);
    }

    [Fact]
    public void Escape_en_la_intro_o_Salir_cierran_el_juego()
    {
        // Escape during the intro closes the game, but once play has begun it only pauses, and the
        // Salir button closes the game.
        Jugar("esperar 1", "tecla Escape", "esperar 0.02");
        Assert.True(Application.cerrada);
        Nueva();
        Empezar();
        Jugar("tecla Escape", "esperar 0.5");
        Assert.False(Application.cerrada);
        Jugar("boton Salir");
        Assert.True(Application.cerrada);
    }
}
