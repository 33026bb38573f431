/*
 * Hides a canvas on load and reveals it only through ShowCanva, and plays a start clip once when
 * the scene begins. Three public methods each load a fixed ending or reveal scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoupableLogic : MonoBehaviour
{
    [SerializeField]
    private GameObject canva;

    [SerializeField]
    private AudioClip startClip;

    [SerializeField, Range(0f, 1f)]
    private float startVolume = 1f;
    
    public void Awake()
    {
        canva.SetActive(false);
    }

    private void Start()
    {
        if (startClip == null)
        {
            Debug.LogWarning("CoupableLogic: aucun AudioClip assigné pour lancer le son au chargement de la scène.");
            return;
        }

        // Reuses an AudioSource already on the object, or adds one.
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        audioSource.playOnAwake = false;
        // A spatialBlend of 0 plays the clip as 2D sound, so its volume does not depend on where
        // the listener is.
        audioSource.spatialBlend = 0f;
        audioSource.volume = startVolume;
        audioSource.clip = startClip;
        audioSource.Play();
    }


    public void LoadGameOver()
    {
        SceneManager.LoadScene("Credits_defaite");
    }
    public void LoadJugementFinal()
    {
        SceneManager.LoadScene("Reveal");
    }

    public void LoadHappyEnding()
    {
        SceneManager.LoadScene("Credits_victoire");
    }

    public void ShowCanva()
    {
        canva.SetActive(true);
    }
    
}
