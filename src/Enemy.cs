using UnityEngine;

/// <summary>
/// Empty component; it can still serve as a marker on enemy objects.
/// </summary>
public class Enemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
