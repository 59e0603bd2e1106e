/*
 * Bobs the object up and down on a sine wave around the height it had at Start, leaving x and z
 * free.
 */
using UnityEngine;

public class Hover : MonoBehaviour {
	public float amplitude = 1.0f;
	public float frequency = 1.0f;
	private float defaultY;
	
	void Start () {
		defaultY = transform.position.y;
	}
	
	void Update () {
		transform.position = new Vector3 (
			transform.position.x,
			defaultY + Mathf.Sin (Time.timeSinceLevelLoad * frequency) * amplitude,
			transform.position.z);
	}
}
