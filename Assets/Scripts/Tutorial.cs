/*
 * Each ChangePage call shows the next tutorial image with a click sound. Past the last page, it
 * marks the tutorial done, saves, and plays the exit click.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

	public Sprite[] TutorialSprite;
	public AudioClip ClickIn;
	public AudioClip ClickOut;

	int i = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ChangePage(){
		if(i < TutorialSprite.Length - 1){
			i++;
			gameObject.GetComponent<Image>().sprite = TutorialSprite[i];
			audio.PlayOneShot(ClickIn);
		}
		else{
			SceneManage.IsTeached = true;
			SaveFileManager.SaveTutorialData();
			audio.PlayOneShot(ClickOut);
		}
	}
}
