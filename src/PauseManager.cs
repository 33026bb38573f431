/*
 * Holds the game's pause state in a single persistent instance that other scripts query through
 * Instance.IsPaused. The pause key toggles between Pause, which shows the menu, optionally sets
 * Time.timeScale to 0 and frees the cursor, and Resume, which hides the menu and sets the time
 * scale back to 1.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public static PauseManager Instance { get; private set; }
    
    [Header("Pause Settings")]
    [Tooltip("Le GameObject du menu pause (sera activé/désactivé)")]
    public GameObject pauseMenuUI;
    
    [Tooltip("Touche pour ouvrir/fermer le menu pause")]
    public KeyCode pauseKey = KeyCode.Tab;
    
    [Tooltip("Mettre le jeu en pause temporelle (Time.timeScale = 0)")]
    public bool freezeTime = true;
    
    
    private bool isPaused = false;
    
    public bool IsPaused => isPaused;
    
    
    void Awake()
    {
        // Singleton pattern
        if (Instance == null)
        {
            // The first instance becomes Instance and survives scene loads; any later instance
            // destroys its own GameObject.
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    void Start()
    {
        // S'assurer que le menu pause est caché au démarrage
        if (pauseMenuUI != null)
        {
            pauseMenuUI.SetActive(false);
        }
    }
    
    void Update()
    {
        // Vérifier si la touche pause est pressée
        if (Input.GetKeyDown(pauseKey))
        {
            // Update still runs while Time.timeScale is 0, so the same key can resume the game.
            if (isPaused)
                Resume();
            else
                Pause();
        }
    }
    
    public void Pause()
    {
        isPaused = true;
        
        // Afficher le menu pause
        if (pauseMenuUI != null)
        {
            pauseMenuUI.SetActive(true);
        }
        
        // Geler le temps
        if (freezeTime)
        {
            Time.timeScale = 0f;
        }
        
        // Rendre le curseur visible
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        Debug.Log("Jeu en pause");
    }
    
    public void Resume()
    {
        isPaused = false;
        
        // Cacher le menu pause
        if (pauseMenuUI != null)
        {
            pauseMenuUI.SetActive(false);
        }
        
        // Reprendre le temps
        if (freezeTime)
        {
            // Sets the scale back to 1 whatever it was before pausing.
            Time.timeScale = 1f;
        }

        Debug.Log("Jeu repris");
    }
}
