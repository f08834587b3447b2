using UnityEngine;

/// <summary>
/// Behaviour with empty hooks.
/// </summary>
public class UIRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
