/*
 * Checks the collision, grab and restart rules the job tests rely on, driving the game only
 * through host commands and reading component state afterwards. Two tests call Nueva partway
 * through to begin a second fresh run.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, grouped.
public class Reglas : Partida
{
    [Fact]
    public void Cuando_se_rompe_un_tarro()
    {
        Empezar();
        Tarro rojo = C<Tarro>("TarroRojo"), azul = C<Tarro>("TarroAzul");
        // A speed 3 hit from the fork only plays the touch sound; the check further down shows the
        // red jar survives this and the next three hits.
        Jugar("chocar Tenedor TarroRojo 3", "esperar 0.02");
        Assert.True(rojo.sndToque.isPlaying);
        Jugar("chocar Taza TarroRojo 1", "esperar 0.02");
        Jugar("chocar Mano TarroAzul 3", "esperar 0.02");
        Assert.False(azul.miTarro.activeSelf);
        Jugar("chocar TarroRojo Sillon 3", "esperar 0.02");
        // With the jar named first, even Mano at speed 3 leaves it whole, unlike the Mano hit on
        // the blue jar above.
        Jugar("chocar TarroRojo Mano 3", "esperar 0.02");
        Assert.True(rojo.miTarro.activeSelf);
        // At rest again, then hit hard by an object.
        C<Rigidbody>("TarroRojo").velocity = Vector3.zero;
        Jugar("chocar Taza TarroRojo 3", "esperar 0.02");
        Assert.False(rojo.miTarro.activeSelf);

        Nueva();
        Empezar();
        Jugar("chocar TarroRojo TarroAzul 3", "esperar 0.02");
        Assert.False(C<Tarro>("TarroRojo").miTarro.activeSelf);
        Assert.False(C<Tarro>("TarroAzul").miTarro.activeSelf);
    }

    [Fact]
    public void Solo_se_agarra_lo_que_se_toca_y_se_puede_coger()
    {
        Empezar();
        ControlAgarre mano = C<ControlAgarre>("Mano");
        Agarrar("Sillon");
        Assert.Null(mano.objetoCogido);
        // Touching and then leaving the cup before pressing grabs nothing, so only an object still
        // being touched is taken.
        Jugar("soltar", "dejar Mano Sillon", "tocar Mano Taza", "esperar 0.1", "dejar Mano Taza", "esperar 0.1", "presionar", "esperar 0.1");
        Assert.Null(mano.objetoCogido);
        Assert.Null(O("Taza").transform.parent);
        // The fork touched first, then the cup: the cup is grabbed as a plain object.
        Jugar("soltar", "tocar Mano Tenedor", "tocar Mano Taza", "esperar 0.1", "presionar", "esperar 0.1");
        Assert.Same(O("Taza"), mano.objetoCogido);
    }

    [Fact]
    public void R_no_reinicia_en_la_intro_ni_en_el_menu_y_Reiniciar_si()
    {
        Jugar("esperar 1");
        GameObject tenedor = O("Tenedor");
        Jugar("tecla R", "esperar 1");
        Assert.Same(tenedor, O("Tenedor"));
        // R is also ignored with the pause menu open, where the curtain is expected to sit at
        // alpha 0.2.
        Jugar("presionar", "esperar 0.05", "soltar", "esperar 3.1", "tecla Escape", "esperar 0.5", "tecla R", "esperar 1");
        Assert.Same(tenedor, O("Tenedor"));
        Assert.Equal(0.2f, C<UnityEngine.UI.Image>("Cortina").color.a);
        Jugar("boton Reiniciar", "esperar 1");
        // Comparing with null goes through Unity's overloaded equality, so a destroyed fork tests
        // true; the Reiniciar button also resumes time, closes the menu and locks the cursor.
        Assert.True(tenedor == null);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(O("MenuSalir").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }
}
