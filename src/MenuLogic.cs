/*
 * Drives an in-game menu through one private state switch: each public button method maps to a
 * MenuState, and DoMenu shows or hides panels for that state. Awake starts with everything closed,
 * and OnToggleMenu flips between closed and the main panel depending on whether the root canvas is
 * active. The Accuse state leaves the panels alone and loads the accusation scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuLogic : MonoBehaviour
{
    public enum MenuState
    {
        Closed,
        MainMenu,
        Moving,
        Journal,
        Accuse,
    }
    
    [SerializeField]
    private GameObject canva;

    [SerializeField]
    private GameObject menuPanel;
    
    [SerializeField]
    private GameObject movingPanel;

    [SerializeField]
    private GameObject journalPanel;

    private void Awake()
    {
        // Closing in Awake hides every panel before the first frame, whatever state they were
        // saved in.
        DoMenu(MenuState.Closed);
    }
    
    public void OnToggleMenu()
    {
        // Only the root canvas is tested, so toggling while a sub-panel is open still closes
        // everything.
        if (canva.activeSelf)
        {
            DoMenu(MenuState.Closed);
        }
        else
        {
            DoMenu(MenuState.MainMenu);
        }
    }

    private void DoMenu(MenuState menu)
    {
        switch (menu)
        {
            case MenuState.MainMenu:
                canva.SetActive(true);
                menuPanel.SetActive(true);
                break;
            // Moving and Journal show their panel without activating the root canvas, so it must
            // already be open from the main menu.
            case MenuState.Moving:
                movingPanel.SetActive(true);
                menuPanel.SetActive(false);
                break;
            case MenuState.Journal:
                journalPanel.SetActive(true);
                menuPanel.SetActive(false);
                break;
            case MenuState.Accuse:
                SceneManager.LoadScene("accusation");
                break;
            // Closed is the only state that hides the sub-panels, so going from Moving to Journal
            // leaves the moving panel active too.
            default:
                journalPanel.SetActive(false);
                movingPanel.SetActive(false);
                canva.SetActive(false);
                menuPanel.SetActive(false);
                break;
        }
    }

    public void ShowMovingMenu()
    {
        DoMenu(MenuState.Moving);
    }
    
    public void ShowJournalMenu()
    {
        DoMenu(MenuState.Journal);
    }

    public void ShowMainMenu()
    {
        DoMenu(MenuState.MainMenu);
    }

    public void CloseMainMenu()
    {
        DoMenu(MenuState.Closed);
    }

    public void AccuseLogic()
    {
        DoMenu(MenuState.Accuse);
    }
}
