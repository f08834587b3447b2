using UnityEngine;

/// <summary>
/// Keeps one trail object per finger for the first two touches.
/// </summary>
public class TouchEffect : MonoBehaviour {

	public GameObject TE;
	GameObject TE1;
	GameObject TE2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 _te1;
		Vector3 _te2;

		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved){
				// Depth 1 puts the trail one unit in front of the camera.
				_te1 = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
				// Reuses the trail while the finger stays down; creates one only on first contact.
				if(TE1 == null){
					TE1 = Instantiate(TE, _te1, Quaternion.identity) as GameObject;
				}
				TE1.transform.position = _te1;
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended){
				// Assumes a trail exists; after Destroy the field reads as null, so the next touch
				// makes a new one.
				Destroy(TE1.gameObject);
			}
		}

		// Second finger follows the same rules with its own trail.
		if(Input.touchCount > 1){
			if(Input.GetTouch(1).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Stationary || Input.GetTouch(1).phase == TouchPhase.Moved ){
				_te2 = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 1));
				if(TE2 == null){
					TE2 = Instantiate(TE, _te2, Quaternion.identity) as GameObject;
				}
				TE2.transform.position = _te2;
			}
			else if(Input.GetTouch(1).phase == TouchPhase.Ended){
				Destroy(TE2.gameObject);
			}
			// When the first finger lifts, this one is touch 0 from the next frame on and keeps its
			// trail there.
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				TE1 = TE2;
				TE2 = null;
			}
		}

	}
}
