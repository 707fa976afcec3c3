using UnityEngine;

/// <summary>
/// Empty component left attached to the menu camera.
/// </summary>
public class MenuCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
