/*
 * Spawns the EndPortal prefab on a radius-r circle at Angle, clockwise from the top.
 */
using UnityEngine;

public class Portal : MonoBehaviour {

    Camera c;
    public GameObject EndPortal;

    public void SpawnPortal(float r, float Angle)
    {
        Instantiate(EndPortal, new Vector2(r * Mathf.Sin(Angle), r * Mathf.Cos(Angle)), Quaternion.identity);
    }
}
