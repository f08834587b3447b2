/*
 * On each frame with a touch, writes touch 0's screen x and y, separated by '|', into the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchTest : MonoBehaviour {

	public Text t;

	void Update () {
		if(Input.touchCount > 0){
			t.text = Input.touches [0].position.x.ToString() + '|' + Input.touches [0].position.y.ToString();
		}
	}
}
