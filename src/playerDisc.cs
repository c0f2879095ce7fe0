using UnityEngine;

/// <summary>
/// Spins the disc under a player only while that player holds the ball.
/// </summary>
public class playerDisc : MonoBehaviour {

	private AflPlayer aflPlayer;
	private string myPlayerName;

	// Use this for initialization
	void Start () {
		this.aflPlayer = this.transform.parent.GetComponent<AflPlayer>();
		// Compared with the holder's name each frame, so player objects need unique names.
		this.myPlayerName = this.transform.parent.name;
	}
	
	// Update is called once per frame
	void Update () {
				if (this.aflPlayer.ballState.playerWithBallName == this.myPlayerName) {
						// Turns 400 degrees a second, independent of frame rate.
						transform.Rotate (0, 400 * Time.deltaTime, 0);
				}
	}
}
