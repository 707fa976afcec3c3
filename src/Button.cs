using UnityEngine;

/// <summary>
/// A clickable object: a click released on its collider calls clickDelegate.
/// </summary>
public class Button : MonoBehaviour {

	public delegate void ClickDelegate();

	public ClickDelegate clickDelegate;

	// Use this for initialization
	public virtual void Start () {

	}

	void OnMouseUpAsButton () {
		if (clickDelegate != null) clickDelegate();
	}
}
