using UnityEngine;

public class PortalPointer : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ToPoint(GameObject PortalEnd)
    {
        // The target is taken in this note's local space, so the angle is relative to its current
        // rotation.
        Vector3 diff = transform.InverseTransformPoint(PortalEnd.transform.position);       //포탈로 부터의 관측점에서 타켓까지의 위치
        float angle = Mathf.Atan2(diff.y, diff.x) * 180 / Mathf.PI;
        // Turns the local x axis toward the portal end.
        transform.Rotate(0, 0, angle);
    }
}
