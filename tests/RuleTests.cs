/*
 * Pushes the features past their normal use: list ends, angle limits, page limits, pause,
 * overlapping dialogues and missing references. It uses the same command helpers and a fresh scene
 * per test as JobTests.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>The rules that the jobs rest on, where they can break.</summary>
public class RuleTests
{
    public RuleTests() => Scene.Build();

    [Fact]
    public void CamerasWrapAtBothEndsAndIgnoreAnIndexOutOfTheList()
    {
        // Left from camera 0 wraps to 2, and right from 2 wraps back to 0.
        Do("press LeftArrow");
        Assert.Equal("2", Cameras());
        Do("press RightArrow");
        Assert.Equal("0", Cameras());
        // Indices 3 and -1 fall outside the three cameras and leave camera 0 active.
        Do("button Cameras SetCamera 3", "button Cameras SetCamera -1");
        Assert.Equal("0", Cameras());
    }

    [Fact]
    public void TurnStopsAtMaxAngle()
    {
        // Holding far past the limit clamps the turn to 60 in either direction.
        Do("hold D 100");
        Assert.Equal(60f, Get("Camera0").transform.localRotation.eulerAngles.y, 3);
        Do("hold A 200");
        Assert.Equal(-60f, Get("Camera0").transform.localRotation.eulerAngles.y, 3);
    }

    [Fact]
    public void JournalPagesStopAtBothEndsAndASecondClueFillsTheNextSlot()
    {
        // The knife needs two clicks (preview, then collect), and it fills Case1 because Case0
        // already holds the letter.
        Do("hover Lettre", "click", "hover Indice", "click", "click");
        Assert.Equal("indice_lettre", Sprite("Case0"));
        Assert.Equal("indice_couteau", Sprite("Case1"));
        // Turning left on the first page keeps the window at Case0 and Case1.
        Do("button Journal OpenJournal", "button Journal OpenNotesRecuperer", "button Journal TournerAGauche");
        Assert.True(Shown("Case0") && Shown("Case1"));
        // Six right turns would pass the end, but the window stops at Case4 and Case5.
        for (int i = 0; i < 6; i++)
            Do("button Journal TournerADroite");
        Assert.True(Shown("Case4") && Shown("Case5"));
        Assert.False(Shown("Case3"));
    }

    [Fact]
    public void WhilePausedCluesAndTalkingObjectsIgnoreTheMouse()
    {
        Do("press Tab", "hover Indice", "click");
        // While paused, hovering and clicking leave the clue unscaled and unpreviewed, Corps does
        // not glow, and no dialogue starts.
        Assert.Equal(1f, Get("Couteau").transform.localScale.x, 3);
        Assert.False(Shown("Apercu"));
        Do("hover Majordome", "click");
        Assert.Equal(0.2f, Colour("Corps").r, 3);
        Assert.Equal(0, Count("Dialogue lancé"));
        Do("hold D 30");
        // Camera turning is ignored during the pause too.
        Assert.Equal(0f, Get("Camera0").transform.localRotation.eulerAngles.y, 3);
    }

    [Fact]
    public void GlowComesBackAfterADialogueOnlyIfStillHoveredAndNoSecondDialogueStarts()
    {
        // Neither the second click nor the click on another talking object starts a new dialogue
        // while one is running.
        Do("hover Majordome", "click", "click", "hover Tableau", "click");
        Assert.Equal(1, Count("Dialogue lancé"));
        // The hover ends before the dialogue stops, so Corps keeps its unglowed red of 0.2.
        Do("hover Majordome", "hover", "dialogue stop");
        Assert.Equal(0.2f, Colour("Corps").r, 3);
    }

    [Fact]
    public void DropdownWithoutAChoiceShowsAnError()
    {
        Do("button Choix OnButtonClick");
        Assert.Equal("Error: Please make a selection", Get("ChoixTexte").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void ClueWithoutImageOrJournalIsNotCollected()
    {
        // Without an image, the first click logs the collection error.
        Get("Indice").GetComponent<IndiceInteract>().imageIndice = null;
        Do("hover Indice", "click");
        Assert.Equal(1, Count("Erreur : Impossible de collecter"));
        // Rebuilds the scene so the knife clue starts over before its journal is removed.
        Scene.Build();
        Get("Indice").GetComponent<IndiceInteract>().journal = null;
        Do("hover Indice", "click", "click");
        Assert.Equal(1, Count("Erreur : Impossible de collecter"));
        // The failed collection leaves the clue enabled, Couteau in place and Case0 empty.
        Assert.True(Get("Indice").GetComponent<Collider>().enabled);
        Assert.NotNull(Get("Couteau"));
        Assert.Null(Sprite("Case0"));
    }

    [Fact]
    public void AccusationWithoutStartClipWarns()
    {
        // The object stays inactive until the private canva field is set through reflection, so
        // the component's activation callbacks already see a canvas but no audio clip.
        GameObject culprit = new GameObject("Coupable2");
        culprit.SetActive(false);
        CoupableLogic logic = culprit.AddComponent<CoupableLogic>();
        typeof(CoupableLogic).GetField("canva", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(logic, new GameObject("Canva2"));
        culprit.SetActive(true);
        // One frame-driving command is enough for exactly one warning about the missing clip.
        Do("hover");
        Assert.Equal(1, Count("Avertissement : CoupableLogic: aucun AudioClip"));
    }
}
