/*
 * Drives each documented feature through typed player commands, then reads the result back from
 * the scene's objects, components, cursor state, loaded-scene name and log lines. xUnit creates a
 * new instance for each test, so the constructor rebuilds the scene before every test. The static
 * helpers are shared with RuleTests through a static import.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;
using Xunit;

// The stand-in holds one world: the tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of JOBS.md, through the start's scene and the commands a player types.</summary>
public class JobTests
{
    public JobTests() => Scene.Build();

    /// <summary>
    /// Runs the commands in the given order through Program.Run, so later commands see the state
    /// the earlier ones left.
    /// </summary>
    internal static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    internal static GameObject Get(string name) => Engine.Find(name);
    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden even when its
    /// own flag is on; tests that care about the object's own flag read activeSelf instead.
    /// </summary>
    internal static bool Shown(string name) => Get(name).activeInHierarchy;
    /// <summary>
    /// Returns null when the slot's Image has no sprite, which is how an empty journal slot is
    /// detected.
    /// </summary>
    internal static string Sprite(string slot) => Get(slot).GetComponent<Image>().sprite?.name;
    internal static Color Colour(string name) => Get(name).GetComponent<Renderer>().material.color;
    /// <summary>
    /// Lists the indices 0 to 2 of Camera0 to Camera2 whose Camera is enabled, joined by commas:
    /// only Camera1 enabled gives "1", and Camera0 and Camera2 together would give "0,2".
    /// </summary>
    internal static string Cameras() => string.Join(",", Enumerable.Range(0, 3).Where(i => Get("Camera" + i).GetComponent<Camera>().enabled));
    /// <summary>
    /// Counts log entries that contain the text, so "Dialogue lancé" also matches the full line
    /// "Dialogue lancé : Majordome".
    /// </summary>
    internal static int Count(string log) => Engine.Logs.Count(l => l.Contains(log));

    [Fact]
    public void CamerasCycleAndViewButtonSwitches()
    {
        Assert.Equal("0", Cameras());
        Do("press RightArrow");
        Assert.Equal("1", Cameras());
        // From camera 1, the first left press goes to 0 and the second wraps to 2.
        Do("press LeftArrow", "press LeftArrow");
        Assert.Equal("2", Cameras());
        Do("button Vue TeleportCameraID");
        Assert.Equal("1", Cameras());
    }

    [Fact]
    public void LookingAroundTurnsAndTeleports()
    {
        Do("hold D 30");
        Assert.Equal(30f, Get("Camera0").transform.localRotation.eulerAngles.y, 3);
        Do("press W");
        // The position is compared as the string Vector3.ToString produces, so this check also
        // depends on that format.
        Assert.Equal("(0, 1.6, 4)", Get("Camera0").transform.position.ToString());
    }

    [Fact]
    public void TabPausesAndResumes()
    {
        Do("press Tab");
        Assert.True(Shown("MenuPause"));
        // Pausing sets the time scale to zero and frees the cursor; resuming sets it back to one.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Do("press Tab");
        Assert.False(Shown("MenuPause"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeMenu()
    {
        Do("press Escape");
        Assert.True(Shown("MenuEchap"));
        Do("button Echap RetourAuJeu");
        Assert.False(Shown("MenuEchap"));
        Do("button Echap MenuPrincipal");
        Assert.Equal("MAINMENU", Engine.LoadedScene);
        Do("button Echap QuitterLeJeu");
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void InGameMenu()
    {
        // The four panels start with their own active flag off.
        Assert.All(new[] { "Canvas", "MenuPanel", "Deplacement", "JournalPanel" }, n => Assert.False(Get(n).activeSelf));
        Do("button Menu OnToggleMenu");
        Assert.True(Shown("MenuPanel"));
        Do("button Menu OnToggleMenu");
        // The second toggle hides the whole Canvas, not only MenuPanel.
        Assert.False(Shown("Canvas"));
        // Opening the moving menu from the main menu hides MenuPanel while Deplacement is shown.
        Do("button Menu ShowMainMenu", "button Menu ShowMovingMenu");
        Assert.True(Shown("Deplacement"));
        Assert.False(Shown("MenuPanel"));
        Do("button FermerDeplacement CloseMovingCanvasFunction");
        Assert.False(Get("Deplacement").activeSelf);
        Assert.True(Shown("MenuPanel"));
        Do("button Menu ShowJournalMenu");
        Assert.True(Shown("JournalPanel"));
        Do("button Menu CloseMainMenu");
        Assert.False(Shown("Canvas") || Get("JournalPanel").activeSelf);
        Do("button Menu AccuseLogic");
        Assert.Equal("accusation", Engine.LoadedScene);
    }

    [Fact]
    public void JournalPages()
    {
        // The letter is collected first so that Case0 has a sprite when the notes page is checked.
        Do("hover Lettre", "click", "button Journal OpenJournal", "button Journal OpenIndices");
        Assert.True(Shown("PageIndices"));
        Assert.False(Shown("PageContexte"));
        Do("button Journal OpenContxt");
        Assert.True(Shown("PageContexte"));
        Do("button Journal OpenNotesRecuperer");
        // The notes page shows two slots at a time, starting with Case0 and Case1.
        Assert.True(Shown("Collections") && Shown("Case0") && Shown("Case1"));
        Assert.False(Shown("PageContexte") || Shown("Case2"));
        Assert.Equal("indice_lettre", Sprite("Case0"));
        // One turn to the right moves the two-slot window by one slot, to Case1 and Case2.
        Do("button Journal TournerADroite");
        Assert.False(Shown("Case0"));
        Assert.True(Shown("Case1") && Shown("Case2"));
        Do("button Journal CloseJournal");
        Assert.False(Shown("JournalPanel"));
    }

    [Fact]
    public void ClueWithPreview()
    {
        Do("hover Indice");
        // Hovering the clue scales Couteau to 1.2 and tints its red channel to 0.9.
        Assert.Equal(1.2f, Get("Couteau").transform.localScale.x, 3);
        Assert.Equal(0.9f, Colour("Couteau").r, 3);
        // The first click only opens the preview, with the journal slot still empty. The second
        // click closes the preview, fills Case0, plays the sound once, disables the clue's
        // collider and removes Couteau.
        Do("click");
        Assert.True(Shown("Apercu"));
        Assert.Equal("indice_couteau", Get("ApercuImage").GetComponent<Image>().sprite.name);
        Assert.Null(Sprite("Case0"));
        Do("click");
        Assert.False(Shown("Apercu"));
        Assert.Equal("indice_couteau", Sprite("Case0"));
        Assert.Equal(1, Count("Son joué : son_indice"));
        Assert.False(Get("Indice").GetComponent<Collider>().enabled);
        Assert.Null(Get("Couteau"));
        // A bare "hover" ends the current hover before the collected clue is hovered and clicked
        // again.
        Do("hover", "hover Indice", "click", "click");
        Assert.Equal(0, Get("Journal").GetComponent<Journal>().NombresIndicesTrouver);
    }

    [Fact]
    public void SimpleClue()
    {
        // A clue without a preview is collected on its first click.
        Do("hover Lettre", "click");
        Assert.Equal("indice_lettre", Sprite("Case0"));
        Assert.Null(Get("Lettre"));
    }

    [Fact]
    public void Examining()
    {
        // Hovering an examinable object sets the magnifier cursor texture, and ending the hover
        // clears it back to null.
        Do("hover Horloge");
        Assert.Equal("curseur_loupe", Engine.CursorTexture.name);
        Do("click");
        Assert.True(Shown("PanneauDialogue"));
        Assert.Equal("Une horloge arrêtée à minuit.", Get("TexteDialogue").GetComponent<TextMeshProUGUI>().text);
        Do("button Fermer");
        Assert.False(Shown("PanneauDialogue"));
        Do("hover");
        Assert.Null(Engine.CursorTexture);
    }

    [Fact]
    public void TalkingWithGlow()
    {
        Do("hover Majordome");
        // Corps has a red of 0.3 while it glows under the cursor and 0.2 while a dialogue runs;
        // stopping the dialogue with the cursor still on it brings the glow back.
        Assert.Equal(0.3f, Colour("Corps").r, 3);
        Do("click");
        // Counts the log line that DialogueRunner.StartDialogue writes with the node name.
        Assert.Equal(1, Count("Dialogue lancé : Majordome"));
        Assert.Equal(0.2f, Colour("Corps").r, 3);
        Do("dialogue stop");
        Assert.Equal(0.3f, Colour("Corps").r, 3);
    }

    [Fact]
    public void TalkingWithOutline()
    {
        // Jaunes, faces arrière seules, à peine plus grandes que la toile (échelle 2) et le cadre (os).
        Assert.Equal(2, Get("Tableau_Outline").transform.Cast<Transform>().Count(t => t.GetComponent<Renderer>().material.color.b == 0f
            && t.GetComponent<Renderer>().material.GetInt("_Cull") == (int)UnityEngine.Rendering.CullMode.Front));
        // The outline part's world scale is 2.1.
        Assert.Equal(2.1f, Get("Tableau_OutlinePart").transform.lossyScale.x, 3);
        // The frame outline's mesh puts vertex 1 at an x of 1.05.
        Assert.Equal(1.05f, Get("Cadre_OutlinePart").GetComponent<SkinnedMeshRenderer>().sharedMesh.vertices[1].x, 3);
        Assert.False(Shown("Tableau_Outline"));
        Do("hover Tableau");
        Assert.True(Shown("Tableau_Outline"));
        Do("click");
        Assert.Equal(1, Count("Dialogue lancé : Tableau"));
        Do("hover");
        Assert.False(Shown("Tableau_Outline"));
    }

    [Fact]
    public void AccusationOutcome()
    {
        Assert.False(Shown("CanvasCoupable"));
        // The accusation music has already played once, straight from the scene build and before
        // any command.
        Assert.Equal(1, Count("Son joué : musique_accusation"));
        Do("button Coupable ShowCanva");
        Assert.True(Shown("CanvasCoupable"));
        Do("button Coupable LoadGameOver");
        Assert.Equal("Credits_defaite", Engine.LoadedScene);
        Do("button Coupable LoadJugementFinal");
        Assert.Equal("Reveal", Engine.LoadedScene);
        Do("button Coupable LoadHappyEnding");
        Assert.Equal("Credits_victoire", Engine.LoadedScene);
    }

    [Fact]
    public void SceneFlow()
    {
        Do("button Chargeur LoadSceneWithName");
        Assert.Equal("introduction", Engine.LoadedScene);
        Do("button Intro LoadBal");
        Assert.Equal("SCENE_BANQUET", Engine.LoadedScene);
        Do("button Accusation AccusationFinaleLoader");
        Assert.Equal("finalAccusation", Engine.LoadedScene);
        Do("button Chargeur ApplicationQuit");
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void DropdownSample()
    {
        // Picks option 2 in Liste and option 1 in ListeVide, and the button writes both values as
        // "2 - 1".
        Do("select Liste 2", "select ListeVide 1", "button Choix OnButtonClick");
        Assert.Equal("Selected values:\n2 - 1", Get("ChoixTexte").GetComponent<TextMeshProUGUI>().text);
    }
}
