using UnityEngine;
using Yarn.Unity;

/// <summary>
/// Script à attacher aux objets focusables.
/// Crée automatiquement un outline mince à partir du mesh, affiché lors du survol.
/// Déclenche un node Yarn Spinner lors du clic.
/// </summary>
public class YarnInteractableOutline : MonoBehaviour
{
    /// <summary>
    /// Node name and runner are read at click time, so they may be changed at runtime; the outline
    /// settings below are read only once in Start.
    /// </summary>
    [Header("Yarn Dialogue Configuration")]
    [Tooltip("Le nom du node Yarn à lancer (ex: 'ObjectName' pour un node title: ObjectName)")]
    public string yarnNodeName = "StartNode";
    
    [Tooltip("Référence au DialogueRunner de la scène")]
    public DialogueRunner dialogueRunner;
    
    [Header("Outline Effect Settings")]
    [Tooltip("Couleur de l'outline")]
    public Color outlineColor = Color.yellow;
    
    [Tooltip("Épaisseur de l'outline")]
    [Range(0.01f, 0.15f)]
    public float outlineWidth = 0.05f;

    private bool isHovering = false;
    private GameObject outlineObject;

    void Start()
    {
        // Cherche le DialogueRunner de la scène s'il n'est pas assigné
        if (dialogueRunner == null)
        {
            // Takes the first runner found; with several in the scene, assign the intended one
            // explicitly.
            dialogueRunner = FindObjectOfType<DialogueRunner>();
            if (dialogueRunner == null)
            {
                Debug.LogError("Aucun DialogueRunner trouvé dans la scène! Ajoutez un Dialogue System à votre scène.");
            }
        }
        
        // Crée l'outline une seule fois au départ
        CreateOutline();
    }
    
    /// <summary>
    /// Crée un outline fin et net à partir du mesh de l'objet
    /// </summary>
    private void CreateOutline()
    {
        // Crée un parent pour l'outline
        outlineObject = new GameObject(gameObject.name + "_Outline");
        // The outline follows the object because it is a child, and it starts with identity
        // transform so copies can be placed in world space below.
        outlineObject.transform.SetParent(transform);
        outlineObject.transform.localPosition = Vector3.zero;
        outlineObject.transform.localRotation = Quaternion.identity;
        outlineObject.transform.localScale = Vector3.one;
        
        // Récupère tous les MeshRenderer de l'objet et de ses enfants
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        
        foreach (MeshRenderer mr in meshRenderers)
        {
            // Ignore l'objet outline lui-même
            if (mr.gameObject == outlineObject) continue;
            
            // Renderers without a MeshFilter have no geometry to copy.
            MeshFilter mf = mr.GetComponent<MeshFilter>();
            if (mf == null) continue;
            
            // Crée un enfant pour ce mesh
            GameObject meshCopy = new GameObject(mr.gameObject.name + "_OutlinePart");
            meshCopy.transform.SetParent(outlineObject.transform);
            meshCopy.transform.position = mr.transform.position;
            meshCopy.transform.rotation = mr.transform.rotation;
            // Le parent de l'outline porte déjà l'échelle de l'objet : la copie ne garde que le reste
            // de celle de l'original
            Vector3 originalScale = mr.transform.lossyScale;
            Vector3 parentScale = outlineObject.transform.lossyScale;
            meshCopy.transform.localScale = new Vector3(originalScale.x / parentScale.x, originalScale.y / parentScale.y, originalScale.z / parentScale.z); // Garde la même échelle
            
            // Ajoute le MeshFilter
            MeshFilter meshFilter = meshCopy.AddComponent<MeshFilter>();
            // Same mesh asset as the original, so edits to the source mesh show here too.
            meshFilter.mesh = mf.sharedMesh;
            
            // Ajoute le MeshRenderer avec un matériau unlit (sans ombre)
            MeshRenderer meshRenderer = meshCopy.AddComponent<MeshRenderer>();
            // One new material per copied part, colour fixed now: changing outlineColor after
            // Start has no effect.
            // Seules les faces arrière de la copie sont dessinées : l'original reste visible devant,
            // bordé par l'outline
            Material outlineMaterial = new Material(Shader.Find("Hidden/Internal-Colored"));
            outlineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Front);
            outlineMaterial.color = outlineColor;
            meshRenderer.material = outlineMaterial;
            
            // Disable shadows
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            meshRenderer.receiveShadows = false;
            
            // Légèrement plus gros que l'original (juste assez pour être visible)
            meshCopy.transform.localScale *= 1f + outlineWidth;
        }
        
        // Gère aussi les SkinnedMeshRenderer
        SkinnedMeshRenderer[] skinnedRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        
        foreach (SkinnedMeshRenderer smr in skinnedRenderers)
        {
            GameObject skinnedCopy = new GameObject(smr.gameObject.name + "_OutlinePart");
            skinnedCopy.transform.SetParent(outlineObject.transform);
            skinnedCopy.transform.position = smr.transform.position;
            skinnedCopy.transform.rotation = smr.transform.rotation;
            skinnedCopy.transform.localScale = smr.transform.localScale * (1f + outlineWidth);
            
            SkinnedMeshRenderer outlineRenderer = skinnedCopy.AddComponent<SkinnedMeshRenderer>();
            // Les os de l'original placent les sommets sans tenir compte de l'échelle de la copie :
            // c'est une copie du mesh qui est agrandie
            Mesh outlineMesh = Instantiate(smr.sharedMesh);
            Vector3[] vertices = outlineMesh.vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] *= 1f + outlineWidth;
            }
            outlineMesh.vertices = vertices;
            outlineRenderer.sharedMesh = outlineMesh;
            // Reusing the original bones makes the copy follow the same animation without its own
            // skeleton.
            outlineRenderer.bones = smr.bones;
            outlineRenderer.rootBone = smr.rootBone;
            
            Material outlineMaterial = new Material(Shader.Find("Hidden/Internal-Colored"));
            outlineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Front);
            outlineMaterial.color = outlineColor;
            outlineRenderer.material = outlineMaterial;
            
            // Disable shadows
            outlineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            outlineRenderer.receiveShadows = false;
        }
        
        // L'outline est caché par défaut
        outlineObject.SetActive(false);
    }

    /// <summary>
    /// Mouse events need a Collider on this object or one of its children.
    /// </summary>
    void OnMouseEnter()
    {
        isHovering = true;
        
        // Affiche l'outline
        if (outlineObject != null)
        {
            outlineObject.SetActive(true);
        }
    }

    void OnMouseExit()
    {
        isHovering = false;
        
        // Cache l'outline
        if (outlineObject != null)
        {
            outlineObject.SetActive(false);
        }
    }

    void OnMouseDown()
    {
        // Vérifier si le jeu est en pause
        if (PauseManager.Instance != null && PauseManager.Instance.IsPaused)
            return;
            
        // Si on survole l'objet ET que le DialogueRunner existe
        if (isHovering && dialogueRunner != null && !dialogueRunner.IsDialogueRunning)
        {
            // Déclenche le dialogue Yarn avec le nom du node
            dialogueRunner.StartDialogue(yarnNodeName);
        }
    }
    
    /// <summary>
    /// S'assure que l'outline se cache quand l'objet est désactivé
    /// </summary>
    void OnDisable()
    {
        if (outlineObject != null)
        {
            outlineObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Nettoie l'outline quand l'objet est détruit
    /// </summary>
    void OnDestroy()
    {
        if (outlineObject != null)
        {
            // Les matériaux et les meshes créés pour l'outline ne sont pas détruits avec lui
            foreach (Renderer part in outlineObject.GetComponentsInChildren<Renderer>(true))
            {
                Destroy(part.sharedMaterial);
                if (part is SkinnedMeshRenderer skinnedPart)
                {
                    Destroy(skinnedPart.sharedMesh);
                }
            }
            // The outline copies are removed together with this object.
            Destroy(outlineObject);
        }
    }
}
