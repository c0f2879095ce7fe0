using UnityEngine;

/// <summary>
/// Moves this object along a camera ray onto a plane through its own position that faces the
/// camera.
/// </summary>
public class ballTrail : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//Reflect the ball's position about the camera's normal
		//See http://www.unifycommunity.com/wiki/index.php?title=ScreenToWorldPlane
		Plane p = new Plane(Camera.main.transform.forward*-1, transform.position);
		Ray r = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position));
		float distance;
		// Raycast fails when the ray is parallel to or points away from the plane; the position is
		// then left unchanged.
		if (p.Raycast(r, out distance)) {
			transform.position = r.GetPoint(distance);
		}
	}
}
