/*
 * Switches the main menu between its main buttons, a quit-confirmation canvas and a credits canvas
 * by toggling enabled flags, and loads the water scene or quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menuScript : MonoBehaviour {
	public Canvas quitMenu; 
	public Button playText; 
	public Button exitText;
	public Canvas creditsMenu;

	// Use this for initialization
	void Start () {
		quitMenu = quitMenu.GetComponent<Canvas>();
		playText = playText.GetComponent<Button>();
		exitText = exitText.GetComponent<Button>();
		creditsMenu = creditsMenu.GetComponent<Canvas>();
		// At first only the main buttons show, and the press handlers open the other canvases.
		quitMenu.enabled = false;
		creditsMenu.enabled = false;
	}

	public void CreditsPress() {
		quitMenu.enabled = false;
		playText.enabled = false;
		exitText.enabled = false;
		creditsMenu.enabled = true;
	}

	public void ExitPress()
	{
		quitMenu.enabled = true;
		playText.enabled = false;
		exitText.enabled = false;
	}

	/// <summary>
	/// NoPress and BackPress do the same thing, restoring the main menu from the quit view or the
	/// credits view.
	/// </summary>
	public void NoPress()
	{
		quitMenu.enabled = false;
		playText.enabled = true;
		exitText.enabled = true;
		creditsMenu.enabled = false;
	}

	public void BackPress()
	{
		quitMenu.enabled = false;
		playText.enabled = true;
		exitText.enabled = true;
		creditsMenu.enabled = false;
	}

	public void StartLevel()
	{
		SceneManager.LoadScene("water");
	}

	public void ExitGame()
	{
		Application.Quit();
	}

}
