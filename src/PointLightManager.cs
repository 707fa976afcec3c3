using UnityEngine;

public class PointLightManager : MonoBehaviour
{

    public Transform mainCube;

    Vector3 deltaPos;
    // Use this for initialization
    void Start()
    {
        // Offset is taken once. Only position follows, in LateUpdate after the cube has moved.
        deltaPos = transform.position - mainCube.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.position = mainCube.position + deltaPos;
    }
}
