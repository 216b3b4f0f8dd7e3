using UnityEngine;
using UnityEngine.SceneManagement;

public class Cartaskipper : MonoBehaviour
{
	private void Update()
	{
		// Checks if the user pressed the ESC key...
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// ... if so then the next level is loaded.
			if (GameManager.currentLevelIndex + 1 >= GameManager.levelArray.Length)
				Application.Quit();
			else
				GameManager.currentLevelIndex++;

			// The index only advances while another entry exists, so this lookup stays inside
			// levelArray.
			SceneManager.LoadScene(GameManager.levelArray[GameManager.currentLevelIndex]);
		}
	}
}
