/*
 * Loads the banquet scene by its fixed name when LoadBal is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroLogic : MonoBehaviour
{
    public void LoadBal()
    {
        SceneManager.LoadScene("SCENE_BANQUET");
    }
}
