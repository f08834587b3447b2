/*
 * Holds the course badges and level sprites that song panels index into.
 */
using UnityEngine;

public class Sprites : MonoBehaviour {
	public Sprite[] CourseSprite = new Sprite[3];
	public Sprite[] LevelSprite = new Sprite[12];
}
