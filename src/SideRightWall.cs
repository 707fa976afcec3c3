using UnityEngine;

/// <summary>
/// Marks the track's right side walls.
/// </summary>
public class SideRightWall : MonoBehaviour {
}
