using UnityEngine;

/// <summary>
/// Click hook that does nothing yet.
/// </summary>
public class StartClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	public void OnMouseUp () {
	
	}
}
