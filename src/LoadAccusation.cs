/*
 * Loads the final accusation scene by its fixed name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadAccusation : MonoBehaviour
{
	public void AccusationFinaleLoader()
	{
		SceneManager.LoadScene("finalAccusation");
	}
}
