/*
 * Each frame places the object distance units of spline time ahead of the followed cube's
 * tposition and points it back toward the spline point 0.1 earlier.
 */
using UnityEngine;

public class ParticlesController : MonoBehaviour
{
    public MainCubeController toFollow;
    public SplineManager spline;
    public float distance = 1;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float currentPos = toFollow.tposition;
        Vector3 playerPos = spline.GetPositionAtTime(currentPos + distance);
        transform.position = playerPos;
        transform.LookAt(spline.GetPositionAtTime(currentPos + distance - 0.1f));
    }
}
