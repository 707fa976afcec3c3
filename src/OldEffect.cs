/*
 * Each frame, after all Updates, holds the object three units in front of the main camera, facing
 * the camera's way. It also jitters its scale by 1 to 1.5 times and its alpha by 0.8 to 1.2 times
 * the values captured in Start, so the random factors never compound.
 */
using UnityEngine;

public class OldEffect : MonoBehaviour
{

    Vector3 scale;
    float alpha;

    // Use this for initialization
    void Start()
    {
        scale = transform.localScale;
        alpha = renderer.material.color.a;
    }


    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 look = Camera.main.transform.position + Camera.main.transform.forward.normalized * 3;
        transform.position = look;
        transform.LookAt(transform.position - Camera.main.transform.rotation * Vector3.back,
            Camera.main.transform.rotation * Vector3.up);



        transform.localScale = scale * Random.Range(1f, 1.5f);

        Color c = renderer.material.color;
        c.a = alpha * Random.Range(0.8f, 1.2f);
        renderer.material.color = c;
    }
}
