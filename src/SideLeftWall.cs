using UnityEngine;

/// <summary>
/// Marks the track's left side walls.
/// </summary>
public class SideLeftWall : MonoBehaviour {
}
