/*
 * Cycles through a list of scene cameras, keeping one of them enabled at a time. Start removes
 * null entries, clamps the starting index and disables every other camera. After that, the arrow
 * keys in Update, or other scripts through NextCamera, PreviousCamera and SetCamera, move
 * currentCameraIndex and swap which camera is enabled. Each switch disables the old camera before
 * enabling the new one, so the enabled flags follow the index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour
{
    [Header("Configuration des Caméras")]
    [Tooltip("Liste des caméras dans l'ordre. Ajouter toutes les caméras de la scène ici.")]
    public List<Camera> cameras = new List<Camera>();
    
    [Header("Options")]
    [Tooltip("Afficher le nom de la caméra active dans la console")]
    public bool showDebugInfo = true;
    
    [Tooltip("Index de la caméra active au démarrage (commence à 0)")]
    public int startCameraIndex = 0;
    
    /// <summary>
    /// Index into cameras of the enabled camera; every switch method indexes the list with it
    /// directly.
    /// </summary>
    private int currentCameraIndex = 0;
    
    void Start()
    {
        // Vérifier les caméras assignées
        if (cameras == null || cameras.Count == 0)
        {
            Debug.LogError("CameraManager: Aucune caméra assignée! Ajoutez des caméras dans la liste.");
            // Returning here leaves every camera in its inspector state and the index at 0; Update
            // and the switch methods then do nothing because they need at least two cameras.
            return;
        }
        
        // Enlever les références null
        cameras.RemoveAll(cam => cam == null);
        
        if (cameras.Count == 0)
        {
            Debug.LogError("CameraManager: Toutes les caméras sont null!");
            return;
        }
        
        // Définir la caméra de départ
        currentCameraIndex = Mathf.Clamp(startCameraIndex, 0, cameras.Count - 1);
        
        // Désactiver toutes les caméras sauf celle de départ
        for (int i = 0; i < cameras.Count; i++)
        {
            // The clamp above brings out-of-range start values into range, e.g. startCameraIndex 5
            // with 3 cameras becomes 2, so this loop enables camera 2 and disables 0 and 1.
            cameras[i].enabled = (i == currentCameraIndex);
        }
        
        if (showDebugInfo)
        {
            Debug.Log($"CameraManager: Caméra active - {cameras[currentCameraIndex].name}");
        }
    }
    
    void Update()
    {
        // With zero or one camera there is nothing to switch to, so arrow keys are ignored.
        if (cameras == null || cameras.Count <= 1)
            return;
            
        // Touche Droite = Caméra suivante
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            NextCamera();
        }
        
        // Touche Gauche = Caméra précédente  
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            PreviousCamera();
        }
    }
    
    /// <summary>
    /// Steps forward with wraparound: with 3 cameras, index 2 becomes (2 + 1) % 3 = 0.
    /// </summary>
    public void NextCamera()
    {
        if (cameras == null || cameras.Count <= 1)
            return;
            
        // Désactiver la caméra actuelle
        cameras[currentCameraIndex].enabled = false;
        
        // Passer à la suivante
        currentCameraIndex = (currentCameraIndex + 1) % cameras.Count;
        
        // Activer la nouvelle caméra
        cameras[currentCameraIndex].enabled = true;
        
        if (showDebugInfo)
        {
            // The logged position is 1-based, so index 0 of 3 cameras prints (1/3).
            Debug.Log($"CameraManager: Changement vers - {cameras[currentCameraIndex].name} ({currentCameraIndex + 1}/{cameras.Count})");
        }
    }
    
    /// <summary>
    /// Steps backward; decrementing index 0 gives -1, which is wrapped to Count - 1, e.g. 2 with 3
    /// cameras.
    /// </summary>
    public void PreviousCamera()
    {
        if (cameras == null || cameras.Count <= 1)
            return;
            
        // Désactiver la caméra actuelle
        cameras[currentCameraIndex].enabled = false;
        
        // Passer à la précédente
        currentCameraIndex--;
        if (currentCameraIndex < 0)
        {
            currentCameraIndex = cameras.Count - 1;
        }
        
        // Activer la nouvelle caméra
        cameras[currentCameraIndex].enabled = true;
        
        if (showDebugInfo)
        {
            Debug.Log($"CameraManager: Changement vers - {cameras[currentCameraIndex].name} ({currentCameraIndex + 1}/{cameras.Count})");
        }
    }
    
    // Méthode publique pour changer de caméra depuis d'autres scripts
    public void SetCamera(int index)
    {
        // Out-of-range indices are ignored without a log; passing the current index disables and
        // re-enables the same camera, leaving it enabled.
        if (cameras == null || index < 0 || index >= cameras.Count)
            return;
            
        cameras[currentCameraIndex].enabled = false;
        currentCameraIndex = index;
        cameras[currentCameraIndex].enabled = true;
        
        if (showDebugInfo)
        {
            Debug.Log($"CameraManager: Changement vers - {cameras[currentCameraIndex].name} ({currentCameraIndex + 1}/{cameras.Count})");
        }
    }
    
    public Camera GetActiveCamera()
    {
        // Returns null when the list is null or the index no longer fits, e.g. after Start emptied
        // the list; otherwise returns the camera this manager enabled.
        if (cameras == null || currentCameraIndex >= cameras.Count)
            return null;
        return cameras[currentCameraIndex];
    }
}
