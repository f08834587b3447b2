using UnityEngine;
using UnityEngine.UI;

public class SongImport : MonoBehaviour {

	/// <summary>
	/// Holds one song's metadata, with three slots matching the three courses.
	/// </summary>
	class SongInformation{
		public string TITLE;
		public string ARTIST;
		public int[] DIFF = new int [3];
		public float BPM;
		public float LENGTH;

		public UnityEngine.UI.Image[] ICON = new Image[3];
	}

	// Use this for initialization
	void Start () {
		// Built locally and dropped when Start ends, so nothing outside this method sees it.
		SongInformation[] SongList = new SongInformation[3];
		SongList[0] = new SongInformation();
		SongList[0].TITLE = "1";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
