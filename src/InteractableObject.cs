/*
 * Shows a dialogue panel with fixed text when the object is clicked, and swaps the mouse cursor
 * while the pointer is over it. The panel starts hidden. OnMouseDown opens it when the pointer is
 * over the object and the game is not paused, and CloseDialogue, which Start wires to the close
 * button, hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InteractableObject : MonoBehaviour
{
    [Header("Dialogue Settings")]
    [TextArea(3, 10)]
    public string dialogueText = "Entrez votre texte de dialogue ici...";
    [Header("UI References")]
    public GameObject dialoguePanel;
    public TextMeshProUGUI dialogueTextComponent;
    public Button closeButton;
    
    [Header("Cursor Settings")]
    public Texture2D hoverCursor;
    public Vector2 cursorHotspot = Vector2.zero;
    
    private bool isHovering = false;

    void Start()
    {
        if (dialoguePanel != null)
        {
            dialoguePanel.SetActive(false);
        }
        
        // Setup close button if it exists
        if (closeButton != null)
        {
            closeButton.onClick.AddListener(CloseDialogue);
        }
    }

    void OnMouseEnter()
    {
        isHovering = true;
        
        // Change cursor on hover
        if (hoverCursor != null)
        {
            Cursor.SetCursor(hoverCursor, cursorHotspot, CursorMode.Auto);
        }
        else
        {
            // Without a hover texture, the cursor is reset to the system default instead.
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
    
    void OnMouseExit()
    {
        isHovering = false;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
    
    void OnMouseDown()
    {
        if (PauseManager.Instance != null && PauseManager.Instance.IsPaused)
            return;
            
        // isHovering ensures the click follows an OnMouseEnter on this object.
        if (isHovering)
        {
            ShowDialogue();
        }
    }
    
    void ShowDialogue()
    {
        if (dialoguePanel != null)
        {
            dialoguePanel.SetActive(true);
            
            if (dialogueTextComponent != null)
            {
                // The text is written each time the panel opens, so edits to dialogueText apply on
                // the next click.
                dialogueTextComponent.text = dialogueText;
            }
        }
        else
        {
            Debug.LogWarning("Dialogue Panel n'est pas assigné dans l'inspecteur!");
        }
    }
    
    public void CloseDialogue()
    {
        if (dialoguePanel != null)
        {
            dialoguePanel.SetActive(false);
        }
    }
    
    void OnDisable()
    {
        // Resets the cursor so a custom hover cursor does not persist if the object is disabled
        // while under the pointer.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
}
