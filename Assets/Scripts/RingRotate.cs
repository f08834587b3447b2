using UnityEngine;

/// <summary>
/// Spins slowly at 12.5 degrees per second, scaled by frame time.
/// </summary>
public class RingRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.Rotate(new Vector3(0,0,-12.5f*Time.deltaTime));
	}
}
