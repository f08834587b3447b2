using UnityEngine;

/// <summary>
/// Logs the sprite's lower bounds corner every frame.
/// </summary>
public class SpriteTest : MonoBehaviour {

	SpriteRenderer sp;

	// Use this for initialization
	void Start () {
		sp = gameObject.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log(sp.bounds.min);
	}
}
