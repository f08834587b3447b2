/*
 * Each frame turns this object toward the current target; PointChange advances it through Target
 * in order, staying at the last.
 */
using System;
using UnityEngine;


[Serializable]
public class WayToPoint : MonoBehaviour
{
	public Transform[] Target = new Transform[5];
	
	public Transform TheTarget;
	
	public int TargetNum;
	
	public virtual void  Start (){
		TheTarget = Target[0];
	}
	
	public virtual void  Update (){
		
		Vector3 localPos = transform.InverseTransformPoint(TheTarget.position);
		
		// Target's angle in the local x-y plane; rotating about z by it points local x at the
		// target.
		float angle = Mathf.Atan2(localPos.y, localPos.x) * Mathf.Rad2Deg;
		
		transform.Rotate(0, 0, angle);
	}
	
	public virtual void  PointChange (){
		
		Transform NowPointed = TheTarget;
		if (NowPointed == Target[0])
		{
			TheTarget = Target[1];
		}
		else
		if (NowPointed == Target[1])
		{
			TheTarget = Target[2];
		}
		else
		if (NowPointed == Target[2])
		{
			TheTarget = Target[3];
		}
		else
		if (NowPointed == Target[3])
		{
			TheTarget = Target[4];
		}
	}
}
