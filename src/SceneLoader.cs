/*
 * Button handlers: one loads the introduction scene by its fixed name, the other quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public string NomdeScene = "";

    public void LoadSceneWithName()
    {
        SceneManager.LoadScene("introduction");

    }

    public void ApplicationQuit()
    {
        Application.Quit();
    }
    
}
