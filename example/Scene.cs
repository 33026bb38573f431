using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

/// <summary>
/// One scene of the game, built from the project's components and wired as the game's scene would
/// wire them. As in Unity's scene loading, the serialized fields are set before Awake: everything is
/// built under an inactive root that is activated at the end. Art is a blank named placeholder.
/// </summary>
public static class Scene
{
    static GameObject root;

    public static void Build()
    {
        Engine.NewScene();
        // PauseManager.Instance est statique : une nouvelle scène le remet à zéro, comme un redémarrage du jeu.
        typeof(PauseManager).GetProperty("Instance").SetValue(null, null);
        root = new GameObject("Scene");
        root.SetActive(false);

        // Caméras : PlayerCam sur la première, un bouton de vue vers la caméra 1.
        Camera[] cameras = { Obj("Camera0").AddComponent<Camera>(), Obj("Camera1").AddComponent<Camera>(), Obj("Camera2").AddComponent<Camera>() };
        PlayerCam playerCam = cameras[0].gameObject.AddComponent<PlayerCam>();
        playerCam.teleportPosition = new[] { new Vector3(0f, 1.6f, 4f) };
        CameraManager cameraManager = Obj("Cameras").AddComponent<CameraManager>();
        cameraManager.cameras.AddRange(cameras);

        // Menu en jeu, avec ses panneaux de déplacement et de journal.
        GameObject canvas = Obj("Canvas");
        GameObject menuPanel = Obj("MenuPanel", canvas), movingPanel = Obj("Deplacement", canvas), journalPanel = Obj("JournalPanel", canvas);
        MenuLogic menu = Obj("Menu").AddComponent<MenuLogic>();
        Set(menu, "canva", canvas);
        Set(menu, "menuPanel", menuPanel);
        Set(menu, "movingPanel", movingPanel);
        Set(menu, "journalPanel", journalPanel);
        TeleportCamera view = Obj("Vue", movingPanel).AddComponent<TeleportCamera>();
        view.CM = cameraManager;
        view.IDCam = 1;
        CloseMovingCanvas closeMoving = Obj("FermerDeplacement", movingPanel).AddComponent<CloseMovingCanvas>();
        closeMoving.MovingCanvas = movingPanel;
        // Le panneau de menu, que le panneau de déplacement a remplacé (le canvas reste affiché).
        closeMoving.Canvas = menuPanel;

        // Journal : deux pages et six cases d'indices, vides.
        Journal journal = Obj("Journal").AddComponent<Journal>();
        journal.MenuCanva = canvas;
        journal.JournalMenu = journalPanel;
        journal.ButtonCollections = Obj("Collections", journalPanel);
        journal.Pages = new[] { Obj("PageContexte", journalPanel), Obj("PageIndices", journalPanel, false) };
        journal.PagesIndices = Enumerable.Range(0, 6).Select(i => Obj("Case" + i, journalPanel, false)).ToArray();
        foreach (GameObject slot in journal.PagesIndices)
            slot.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        PauseManager pause = Obj("Pause").AddComponent<PauseManager>();
        pause.pauseMenuUI = Obj("MenuPause", pause.gameObject);
        MenuEchap escape = Obj("Echap").AddComponent<MenuEchap>();
        escape.Canvas_MenuEchap = Obj("MenuEchap", escape.gameObject, false);

        // Indice avec aperçu, et indice simple.
        GameObject preview = Obj("Apercu");
        Obj("ApercuImage", preview).AddComponent<Image>();
        GameObject clue = Obj("Indice");
        clue.AddComponent<Collider>();
        Obj("Couteau", clue).AddComponent<MeshRenderer>().material = Mat("Standard", new Color(0.3f, 0.3f, 0.3f));
        IndiceInteract clueScript = clue.AddComponent<IndiceInteract>();
        clueScript.imageIndice = Art<Sprite>("indice_couteau");
        clueScript.journal = journal;
        clueScript.collectSFX = Art<AudioClip>("son_indice");
        clueScript.indicePreviewPanel = preview;
        GameObject letter = Obj("Lettre");
        letter.AddComponent<Collider>();
        RecupIndice letterScript = letter.AddComponent<RecupIndice>();
        letterScript.jl = journal;
        letterScript.ImageIndice = Art<Sprite>("indice_lettre");

        // Dialogues Yarn : un personnage qui brille, un tableau avec un contour.
        Obj("Dialogue").AddComponent<DialogueRunner>();
        GameObject butler = Obj("Majordome");
        butler.AddComponent<Collider>();
        GameObject body = Obj("Corps", butler);
        body.AddComponent<MeshFilter>().mesh = Art<Mesh>("corps");
        body.AddComponent<MeshRenderer>().material = Mat("Standard", new Color(0.2f, 0.2f, 0.4f));
        butler.AddComponent<YarnInteractable>().yarnNodeName = "Majordome";
        GameObject painting = Obj("Tableau");
        painting.transform.localScale = new Vector3(2f, 1.5f, 1f);
        painting.AddComponent<Collider>();
        painting.AddComponent<MeshFilter>().mesh = Art<Mesh>("toile");
        painting.AddComponent<MeshRenderer>().material = Mat("Standard", new Color(0.5f, 0.4f, 0.3f));
        SkinnedMeshRenderer frame = Obj("Cadre", painting).AddComponent<SkinnedMeshRenderer>();
        frame.sharedMesh = Art<Mesh>("cadre");
        frame.sharedMesh.vertices = new[] { new Vector3(-1f, -1f, 0f), new Vector3(1f, 1f, 0f) };
        frame.material = Mat("Standard", new Color(0.6f, 0.5f, 0.1f));
        painting.AddComponent<YarnInteractableOutline>().yarnNodeName = "Tableau";

        // Objet à examiner.
        GameObject panel = Obj("PanneauDialogue");
        GameObject clock = Obj("Horloge");
        clock.AddComponent<Collider>();
        InteractableObject clockScript = clock.AddComponent<InteractableObject>();
        clockScript.dialogueText = "Une horloge arrêtée à minuit.";
        clockScript.dialoguePanel = panel;
        clockScript.dialogueTextComponent = Obj("TexteDialogue", panel).AddComponent<TextMeshProUGUI>();
        clockScript.closeButton = Obj("Fermer", panel).AddComponent<Button>();
        clockScript.hoverCursor = new Texture2D(32, 32) { name = "curseur_loupe" };

        // Changements de scène, accusation, exemple de listes déroulantes.
        Obj("Chargeur").AddComponent<SceneLoader>();
        Obj("Intro").AddComponent<IntroLogic>();
        Obj("Accusation").AddComponent<LoadAccusation>();
        CoupableLogic culprit = Obj("Coupable").AddComponent<CoupableLogic>();
        Set(culprit, "canva", Obj("CanvasCoupable", culprit.gameObject));
        Set(culprit, "startClip", Art<AudioClip>("musique_accusation"));
        DropdownSample sample = Obj("Choix").AddComponent<DropdownSample>();
        Set(sample, "text", Obj("ChoixTexte", sample.gameObject).AddComponent<TextMeshProUGUI>());
        Set(sample, "dropdownWithoutPlaceholder", Obj("Liste", sample.gameObject).AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Obj("ListeVide", sample.gameObject).AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Set(sample, "dropdownWithPlaceholder", withPlaceholder);

        root.SetActive(true);
        Engine.Frame();
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent((parent ?? root).transform);
        g.SetActive(active);
        return g;
    }

    static T Art<T>(string name) where T : Object, new() => new T { name = name };

    static Material Mat(string shader, Color color) => new Material(Shader.Find(shader)) { color = color };

    // Les champs privés [SerializeField] sont remplis par réflexion, comme le fait le sérialiseur de Unity.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
