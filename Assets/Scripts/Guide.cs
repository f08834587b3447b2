/*
 * When an object named "pointer" first enters this trigger, advances its WayToPoint target once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class Guide : MonoBehaviour
{
	public bool Triggered;
	
	public string s  =  "a";
	
	public float N  =  1.5f;
	
	public virtual void  Start (){
		Debug.Log(s);
	}
	
	public virtual void  OnTriggerEnter ( Collider Other  ){
		if (Other.gameObject.name == "pointer" && !Triggered )
		{
			Triggered = true;
			
			Other.GetComponent<WayToPoint>().PointChange();
			
			Debug.Log(1);
		}
		
		// Runs on every entry; the cast truncates, so N of 1.5 gives size 1.
		GetComponent<Text>().fontSize = (int)N;
	}
}
