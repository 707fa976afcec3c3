using UnityEngine;

public class PilotMenuBody : MonoBehaviour
{
    public Transform hairMesh;
    public Transform beardMesh;

    public Texture2D[] hairs;
    public Texture2D[] bears;

    // Use this for initialization
    void Start()
    {
        // The int Range max is exclusive and -1 is included, so with n textures "none" has a 1 in
        // n+1 chance.
        int hair = Random.Range(-1, hairs.Length);
        int beard = Random.Range(-1, bears.Length);

        if (beard == -1)
        {
            beardMesh.gameObject.SetActive(false);
        }
        else
        {
            beardMesh.renderer.material.SetTexture("_MainTex", bears[beard]);
        }

        if (hair == -1)
        {
            hairMesh.gameObject.SetActive(false);
        }
        else
        {
            hairMesh.renderer.material.SetTexture("_MainTex", hairs[hair]);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
