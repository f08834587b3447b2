/*
 * Flips the shared SceneManage.ChallengeMode flag and shows the On or Off sprite on this object's
 * UI Image.
 */
using UnityEngine;

public class ChallengeClick : MonoBehaviour {
	public Sprite Off, On;
	public void Switch(){
		SceneManage.ChallengeMode = !SceneManage.ChallengeMode;
		if(SceneManage.ChallengeMode){
			GetComponent<UnityEngine.UI.Image>().sprite = On;
		}else{
			GetComponent<UnityEngine.UI.Image>().sprite = Off;
		}
		Debug.Log(SceneManage.ChallengeMode);
	}
}
