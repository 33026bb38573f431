/*
 * Makes an object a collectible clue. Hovering highlights its renderers and enlarges its direct
 * children, clicking opens a preview panel showing the clue sprite, and the next left click closes
 * the panel and hands the sprite to the Journal. Start builds, for each renderer, the saved shared
 * materials and a parallel array of brightened copies; ApplyHoverMaterials and
 * RestoreOriginalMaterials swap between them by index. Once CollectIndice sets isAlreadyCollected,
 * hovering and clicking no longer react, and OnDestroy destroys the copies.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class IndiceInteract : MonoBehaviour
{
    [Header("Indice Configuration")]
    [Tooltip("L'image de l'indice à ajouter au journal")]
    public Sprite imageIndice;
    
    [Tooltip("Référence au Journal pour ajouter l'indice")]
    public Journal journal;
    
    [Tooltip("Son joué quand l'indice est collecté")]
    public AudioClip collectSFX;
    
    [Tooltip("Volume du son de collecte")]
    [Range(0f, 1f)]
    public float sfxVolume = 1f;
    
    [Tooltip("Détruire les enfants quand l'indice est collecté")]
    public bool destroyChildrenOnCollect = true;
    
    [Header("UI Preview Settings")]
    [Tooltip("Panel UI qui affiche l'indice en grand (sera activé/désactivé)")]
    public GameObject indicePreviewPanel;
    
    [Header("Hover Effect Settings")]
    [Tooltip("Surligner les matériaux des enfants au survol")]
    public bool highlightChildrenMaterials = true;
    
    [Tooltip("Ajouter un effet visuel sur les enfants au survol (scaling)")]
    public bool highlightChildren = true;
    
    [Tooltip("Couleur du glow lors du survol")]
    public Color hoverColor = new Color(1f, 0.8f, 0f, 1f);
    
    [Tooltip("Intensité de l'émission du glow")]
    [Range(0f, 10f)]
    public float glowIntensity = 3f;
    
    [Tooltip("Augmenter la luminosité au survol")]
    [Range(1f, 5f)]
    public float brightnessFactor = 3f;
    
    [Tooltip("Debug: afficher les logs sur les matériaux")]
    public bool debugMode = false;
    
    /// <summary>
    /// Set only by an OnMouseEnter that passed the pause and collected checks; OnMouseDown requires
    /// it, and OnMouseExit uses it to undo exactly the scaling that entry applied.
    /// </summary>
    private bool isHovering = false;
    /// <summary>
    /// Set at the start of CollectIndice, even when collecting then fails, so the object stops
    /// responding either way.
    /// </summary>
    private bool isAlreadyCollected = false;
    private bool isPreviewOpen = false;
    /// <summary>
    /// True only during the frame in which a click opened the preview; Update clears it at the end
    /// of every call.
    /// </summary>
    private bool previewOpenedThisFrame = false;
    private Renderer[] renderers;
    /// <summary>
    /// originalMaterials and hoverMaterials are parallel to renderers: row i holds the materials of
    /// renderers[i], in slot order.
    /// </summary>
    private Material[][] originalMaterials;
    private Material[][] hoverMaterials;
    
    void Start()
    {
        if (journal == null)
        {
            // Falls back to the first Journal found in the scene when none is assigned in the
            // inspector.
            journal = FindFirstObjectByType<Journal>();
            if (journal == null)
            {
                Debug.LogError("Aucun Journal trouvé dans la scène! Ajoutez un Journal à votre scène.");
            }
        }
        
        if (imageIndice == null)
        {
            Debug.LogWarning("Aucune image d'indice assignée à " + gameObject.name);
        }
        
        // Désactiver le panel de preview au démarrage
        if (indicePreviewPanel != null)
        {
            // The panel starts hidden; Update only watches for the closing click once
            // ShowIndicePreview has set isPreviewOpen.
            indicePreviewPanel.SetActive(false);
        }
        
        // Récupérer les renderers
        if (highlightChildrenMaterials)
        {
            // Récupérer SEULEMENT les enfants, pas le parent
            Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
            // GetComponentsInChildren also returns this object's own Renderer, so it is filtered
            // out here, leaving only descendants to highlight.
            List<Renderer> childRenderers = new List<Renderer>();
            
            foreach (Renderer r in allRenderers)
            {
                // Exclure le parent lui-même
                if (r.gameObject != gameObject)
                {
                    childRenderers.Add(r);
                }
            }
            
            renderers = childRenderers.ToArray();
        }
        else
        {
            // In this branch the object's own Renderer, if it has one, is highlighted too.
            renderers = GetComponentsInChildren<Renderer>();
        }
        
        originalMaterials = new Material[renderers.Length][];
        hoverMaterials = new Material[renderers.Length][];
        
        for (int i = 0; i < renderers.Length; i++)
        {
            // Sauvegarder les matériaux originaux (partagés : lire materials en ferait des copies jamais détruites)
            originalMaterials[i] = renderers[i].sharedMaterials;
            
            // Créer des matériaux de hover
            hoverMaterials[i] = new Material[originalMaterials[i].Length];
            for (int j = 0; j < originalMaterials[i].Length; j++)
            {
                // Copier le matériau original
                hoverMaterials[i][j] = new Material(originalMaterials[i][j]);
                
                if (debugMode)
                {
                    Debug.Log($"Renderer: {renderers[i].gameObject.name}, Material: {hoverMaterials[i][j].name}");
                }
                
                // Méthode 1: Activer l'émission
                if (hoverMaterials[i][j].HasProperty("_EmissionColor"))
                {
                    hoverMaterials[i][j].EnableKeyword("_EMISSION");
                    // Emission is the hover colour scaled by glowIntensity; with the defaults, (1,
                    // 0.8, 0, 1) times 3 gives (3, 2.4, 0, 3).
                    hoverMaterials[i][j].SetColor("_EmissionColor", hoverColor * glowIntensity);
                    if (debugMode)
                    {
                        Debug.Log($"✓ _EmissionColor appliquée");
                    }
                }
                
                // Méthode 2: Augmenter la couleur de base si pas d'émission
                if (hoverMaterials[i][j].HasProperty("_Color"))
                {
                    Color originalColor = hoverMaterials[i][j].GetColor("_Color");
                    // Multiplying a Color scales all four channels, alpha included: with the
                    // default factor 3, a colour (0.5, 0.5, 0.5, 1) becomes (1.5, 1.5, 1.5, 3).
                    hoverMaterials[i][j].SetColor("_Color", originalColor * brightnessFactor);
                    if (debugMode)
                    {
                        Debug.Log($"✓ _Color augmentée");
                    }
                }
                
                // A material can carry both _Color and _BaseColor; each one present is brightened
                // on its own.
                if (hoverMaterials[i][j].HasProperty("_BaseColor"))
                {
                    Color originalColor = hoverMaterials[i][j].GetColor("_BaseColor");
                    hoverMaterials[i][j].SetColor("_BaseColor", originalColor * brightnessFactor);
                    if (debugMode)
                    {
                        Debug.Log($"✓ _BaseColor augmentée");
                    }
                }
            }
        }
    }
    
    void Update()
    {
        // Fermer le panel avec clic gauche quand il est ouvert, sauf le clic qui vient de l'ouvrir
        if (isPreviewOpen && Input.GetMouseButtonDown(0) && !previewOpenedThisFrame)
        {
            // Any left click while the preview is open closes it and collects, wherever the
            // pointer is.
            ClosePreviewAndCollect();
        }
        // Cleared after the check so the guard covers only the frame of the opening click.
        previewOpenedThisFrame = false;
    }
    
    void OnMouseEnter()
    {
        if (PauseManager.Instance != null && PauseManager.Instance.IsPaused)
            return;
        
        // A collected clue no longer highlights; isHovering stays false, so the matching exit
        // skips the unscaling.
        if (isAlreadyCollected)
            return;
            
        isHovering = true;
        Debug.Log("Mouse Enter sur indice: " + gameObject.name);
        
        // Effet de scaling
        if (highlightChildren)
        {
            foreach (Transform child in transform)
            {
                // Only direct children are scaled, each by 1.2: a local scale of 1 becomes 1.2,
                // and the division on exit returns it to 1.
                child.localScale *= 1.2f;
            }
        }
        
        // Changer les matériaux
        ApplyHoverMaterials();
    }
    
    void OnMouseExit()
    {
        // The flag is captured before clearing so scaling is undone only when the matching entry
        // actually scaled.
        bool wasHovering = isHovering;
        isHovering = false;
        Debug.Log("Mouse Exit sur indice: " + gameObject.name);
        
        // Restaurer le scale
        if (highlightChildren && wasHovering)
        {
            foreach (Transform child in transform)
            {
                child.localScale /= 1.2f;
            }
        }
        
        // Restaurer les matériaux originaux
        RestoreOriginalMaterials();
    }
    
    void OnMouseDown()
    {
        if (PauseManager.Instance != null && PauseManager.Instance.IsPaused)
            return;
            
        // A click counts only after an accepted hover and only while the clue is not yet
        // collected.
        if (isHovering && !isAlreadyCollected)
        {
            ShowIndicePreview();
        }
    }
    
    /// <summary>
    /// Disabling while hovered puts the saved materials back so the object is not left highlighted.
    /// </summary>
    void OnDisable()
    {
        // Restaurer les matériaux quand l'objet est désactivé
        RestoreOriginalMaterials();
    }
    
    void OnDestroy()
    {
        // Nettoyer les matériaux créés
        if (hoverMaterials != null)
        {
            foreach (Material[] matArray in hoverMaterials)
            {
                foreach (Material mat in matArray)
                {
                    if (mat != null)
                    {
                        // Only the hover copies are destroyed; originalMaterials holds shared
                        // materials that this component did not create.
                        Destroy(mat);
                    }
                }
            }
        }
    }
    
    void ShowIndicePreview()
    {
        // Afficher le panel de preview si configuré
        if (indicePreviewPanel != null && imageIndice != null)
        {
            // Le panel est encore inactif : chercher l'Image aussi parmi les enfants inactifs
            Image previewImage = indicePreviewPanel.GetComponentInChildren<Image>(true);
            if (previewImage != null)
            {
                previewImage.sprite = imageIndice;
            }
            
            indicePreviewPanel.SetActive(true);
            // The opening-frame guard is set only when the preview was closed; a click while it is
            // already open leaves the guard false, so that frame's Update closes the panel and
            // collects.
            previewOpenedThisFrame = !isPreviewOpen;
            isPreviewOpen = true;
            
            Debug.Log("Preview d'indice affiché: " + gameObject.name);
        }
        else
        {
            // Si pas de panel configuré, collecter directement
            Debug.LogWarning("Système de preview non configuré, collecte directe de l'indice");
            // Without a panel or a sprite, the clue is collected at once; with no sprite,
            // CollectIndice logs an error but still marks the clue collected.
            CollectIndice();
        }
    }
    
    void ClosePreviewAndCollect()
    {
        // Cacher le panel
        if (indicePreviewPanel != null)
        {
            indicePreviewPanel.SetActive(false);
        }
        
        isPreviewOpen = false;
        CollectIndice();
    }
    
    void CollectIndice()
    {
        // Marked first, before the Journal check, so even a failed collection stops later hover
        // and click handling.
        isAlreadyCollected = true;
        
        // Ajouter l'indice au journal
        if (journal != null && imageIndice != null)
        {
            if (collectSFX != null)
            {
                AudioSource.PlayClipAtPoint(collectSFX, transform.position, sfxVolume);
            }
            
            // The journal's counter is incremented before the sprite is added to its canvas.
            journal.NombresIndicesTrouver++;
            journal.AddIndicesIntoCanvas(imageIndice);
            
            Debug.Log("Indice collecté: " + gameObject.name);
            
            // Restaurer les matériaux avant la destruction
            RestoreOriginalMaterials();
            
            // Désactiver le collider
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                // With its collider disabled, the object no longer receives the OnMouse callbacks.
                col.enabled = false;
            }
            
            // Détruire les enfants
            if (destroyChildrenOnCollect)
            {
                foreach (Transform child in transform)
                {
                    // Destroy takes effect after the current frame's update, so removing children
                    // while iterating transform does not disturb the loop.
                    Destroy(child.gameObject);
                }
            }
        }
        else
        {
            Debug.LogError("Impossible de collecter l'indice: Journal ou ImageIndice manquant!");
        }
    }

    private void ApplyHoverMaterials()
    {
        if (renderers == null || hoverMaterials == null) return;
        
        for (int i = 0; i < renderers.Length; i++)
        {
            // Assigns row i of the copies to renderer i, relying on the parallel layout Start
            // built.
            renderers[i].materials = hoverMaterials[i];
        }
    }
    
    private void RestoreOriginalMaterials()
    {
        if (renderers == null || originalMaterials == null) return;
        
        for (int i = 0; i < renderers.Length; i++)
        {
            // Renderers destroyed in the meantime, e.g. children removed on collection, are
            // skipped.
            if (renderers[i] != null)
            {
                renderers[i].materials = originalMaterials[i];
            }
        }
    }
}
