/*
 * Escape opens a pause canvas, whose buttons close it, load the main menu scene or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuEchap : MonoBehaviour
{
	public GameObject Canvas_MenuEchap;

	void Start()
	{
	}

	void Update()
	{
		// Escape only opens the canvas; closing it goes through RetourAuJeu.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Canvas_MenuEchap.SetActive(true);
		}
	}

	public void RetourAuJeu()
	{
		Canvas_MenuEchap.SetActive(false);
	}

	public void MenuPrincipal()
	{
		SceneManager.LoadScene("MAINMENU");
	}

	public void QuitterLeJeu()
	{
		Application.Quit();
	}
}
