using UnityEngine;
using Yarn.Unity;
using System.Collections.Generic;

/// <summary>
/// Object that glows on hover and, when clicked, starts a Yarn node, with the glow turned off while
/// any dialogue runs.
/// </summary>
public class YarnInteractable : MonoBehaviour
{
    [Header("Yarn Dialogue Configuration")]
    [Tooltip("Le nom du node Yarn à lancer (ex: 'ObjectName' pour un node title: ObjectName)")]
    public string yarnNodeName = "StartNode";
    
    [Tooltip("Référence au DialogueRunner de la scène")]
    public DialogueRunner dialogueRunner;
    
    [Header("Hover Effect Settings")]
    [Tooltip("Illuminer SEULEMENT les enfants (utile si ce script est sur un GameObject vide)")]
    public bool illuminateChildrenOnly = true;
    
    [Tooltip("Couleur du glow lors du survol")]
    public Color hoverColor = new Color(1f, 0.8f, 0f, 1f); // Orange/jaune par défaut
    
    [Tooltip("Intensité de l'émission du glow")]
    [Range(0f, 5f)]
    public float glowIntensity = 1.5f;
    
    [Tooltip("Augmenter la luminosité au survol (fonctionne mieux si émission ne marche pas)")]
    [Range(1f, 3f)]
    public float brightnessFactor = 1.5f;
    
    private bool isHovering = false;
    private bool isDialogueRunning = false;
    private Renderer[] renderers;
    private Material[][] originalMaterials;
    private Material[][] hoverMaterials;
    
    void Start()
    {
        // Chercher automatiquement le DialogueRunner si pas assigné
        if (dialogueRunner == null)
        {
            dialogueRunner = FindObjectOfType<DialogueRunner>();
            
            if (dialogueRunner == null)
            {
                Debug.LogError("Aucun DialogueRunner trouvé dans la scène! Ajoutez un Dialogue System à votre scène.");
            }
        }
        
        // S'abonner aux événements du DialogueRunner
        if (dialogueRunner != null)
        {
            dialogueRunner.onDialogueStart.AddListener(HandleDialogueStart);
            dialogueRunner.onDialogueComplete.AddListener(HandleDialogueComplete);
            
            // Vérifier si un dialogue tourne déjà au démarrage
            if (dialogueRunner.IsDialogueRunning)
            {
                // Called here, before the renderers are collected, so its restore does nothing
                // yet; the flag alone blocks hover.
                HandleDialogueStart();
            }
        }
        
        // Récupérer les renderers pour le hover effect
        if (illuminateChildrenOnly)
        {
            // Récupérer SEULEMENT les enfants, pas le parent
            Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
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
                
                // Méthode 1: Activer l'émission (fonctionne avec URP/HDRP et certains shaders Standard)
                if (hoverMaterials[i][j].HasProperty("_EmissionColor"))
                {
                    hoverMaterials[i][j].EnableKeyword("_EMISSION");
                    // With the defaults, (1, 0.8, 0) × 1.5 gives an emission of (1.5, 1.2, 0).
                    hoverMaterials[i][j].SetColor("_EmissionColor", hoverColor * glowIntensity);
                }
                
                // Méthode 2: Augmenter la couleur de base si pas d'émission
                if (hoverMaterials[i][j].HasProperty("_Color"))
                {
                    Color originalColor = hoverMaterials[i][j].GetColor("_Color");
                    hoverMaterials[i][j].SetColor("_Color", originalColor * brightnessFactor);
                }
                
                if (hoverMaterials[i][j].HasProperty("_BaseColor"))
                {
                    Color originalColor = hoverMaterials[i][j].GetColor("_BaseColor");
                    hoverMaterials[i][j].SetColor("_BaseColor", originalColor * brightnessFactor);
                }
            }
            
        }
    }
    
    void OnMouseEnter()
    {
        // Vérifier si le jeu est en pause
        if (PauseManager.Instance != null && PauseManager.Instance.IsPaused)
            return;
            
        // isHovering is set before the dialogue check, so the glow can come back once the dialogue
        // ends.
        isHovering = true;
        Debug.Log("Mouse Enter sur: " + gameObject.name);
        
        // Ne pas illuminer si un dialogue est en cours
        if (isDialogueRunning)
            return;
        
        // Changer les matériaux directement
        ApplyHoverMaterials();
    }
    
    void OnMouseExit()
    {
        isHovering = false;
        Debug.Log("Mouse Exit sur: " + gameObject.name);
        
        // Restaurer les matériaux originaux
        RestoreOriginalMaterials();
    }
    void OnMouseDown()
    {
        // Vérifier si le jeu est en pause
        if (PauseManager.Instance != null && PauseManager.Instance.IsPaused)
            return;
            
        // Starts only when no dialogue is running, which keeps overlapping StartDialogue calls
        // from happening.
        if (isHovering && dialogueRunner != null && !dialogueRunner.IsDialogueRunning)
        {
            // Démarrer le dialogue Yarn
            dialogueRunner.StartDialogue(yarnNodeName);
        }
    }
    
    void OnDisable()
    {
        // Restaurer les matériaux quand l'objet est désactivé
        RestoreOriginalMaterials();
    }
    
    void OnDestroy()
    {
        // Se désabonner des événements
        if (dialogueRunner != null)
        {
            // Removes the listeners so the runner does not call into a destroyed component.
            dialogueRunner.onDialogueStart.RemoveListener(HandleDialogueStart);
            dialogueRunner.onDialogueComplete.RemoveListener(HandleDialogueComplete);
        }
        
        // Nettoyer les matériaux créés
        if (hoverMaterials != null)
        {
            foreach (Material[] matArray in hoverMaterials)
            {
                foreach (Material mat in matArray)
                {
                    if (mat != null)
                    {
                        Destroy(mat);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Responds to every dialogue on the runner, not only this object's, so every interactable
    /// stops glowing.
    /// </summary>
    void HandleDialogueStart()
    {
        isDialogueRunning = true;
        RestoreOriginalMaterials();
    }
    
    void HandleDialogueComplete()
    {
        isDialogueRunning = false;
        
        // Réactiver le hover si la souris est toujours dessus
        if (isHovering)
        {
            ApplyHoverMaterials();
        }
    }

    private void ApplyHoverMaterials()
    {
        if (renderers == null || hoverMaterials == null) return;
        
        for (int i = 0; i < renderers.Length; i++)
        {
            // Assumes no renderer was destroyed; unlike the restore, this loop has no null check.
            renderers[i].materials = hoverMaterials[i];
        }
    }
    
    private void RestoreOriginalMaterials()
    {
        if (renderers == null || originalMaterials == null) return;
        
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].materials = originalMaterials[i];
            }
        }
    }
}
