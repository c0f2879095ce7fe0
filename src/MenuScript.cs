/*
 * Handles the main menu buttons: Start caches the GameManager on the "ball" object and the menu
 * canvas, and the new-game handler needs both.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
	
	private GameManager gameManager;
	private Canvas mainMenuCanvas;

	// Use this for initialization
	void Start () {
		this.gameManager = GameObject.Find ("ball").GetComponent<GameManager>();
		this.mainMenuCanvas = GameObject.Find ("MainMenuCanvas").GetComponent<Canvas>();

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void onExitClick () {
		Application.Quit ();
	}

	public void onNewGameClick () {
		// The manager is given the menu canvas, play starts in DecisionForward and the menu is
		// hidden, so Start must have run before the button is clicked.
		this.gameManager.mainMenu = this.mainMenuCanvas;
		this.gameManager.gameState = GameManager.GameState.DecisionForward;
		this.mainMenuCanvas.enabled = false;
	}

	public void onNewMultiGameClick () {
		Application.Quit ();
	}
}
