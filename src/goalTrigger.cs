/*
 * Caches the GameManager from the "ball" object at start; entering its trigger runs no code.
 */
using UnityEngine;

public class goalTrigger : MonoBehaviour
{
				private GameManager gameManager;
				// Use this for initialization
				void Start ()
				{
								this.gameManager = GameObject.Find ("ball").GetComponent<GameManager> ();
				}
		
				void OnTriggerEnter (Collider other) {
				}
}
