/*
 * Draws a circle of radius 3 around this object's x and y in the z = 0 plane with a LineRenderer,
 * rebuilding every vertex each frame so the circle follows the object.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
	int size;
	LineRenderer lineRenderer;
	float theta_scale = 0.01f;
	float radius = 3;

	void Awake()
	{
		float sizeValue = (2.0f * Mathf.PI) / theta_scale;
		// 2π / 0.01 truncates to 628; adding one gives 629 vertices.
		size = (int)sizeValue;
		size++;
		lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetWidth(0.02f, 0.02f);
		lineRenderer.SetVertexCount(size);
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 pos;
		float theta = 0f;
		for(int i = 0; i < size; i++)
		{
			theta += (2.0f * Mathf.PI * theta_scale);
			float x = radius * Mathf.Cos(theta);
			float y = radius * Mathf.Sin(theta);
			x += gameObject.transform.position.x;
			y += gameObject.transform.position.y;
			pos = new Vector3(x, y, 0);

			lineRenderer.SetPosition(i, pos);
		}
	}
}
