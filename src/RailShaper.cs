/*
 * Builds a rail mesh as a ring buffer of 100 cross-sections, each from the world positions of
 * sectionRoot's children. AddSegment writes the next ring only after enough movement or turning,
 * or when forced, and stitches it to the previous ring. PathMakerController drives it, pools walls
 * marked unused, and calls Reset before reuse. Materials are shared per color index through a
 * static cache.
 */
using UnityEngine;

public class RailShaper : MonoBehaviour
{

    int sections = 100;
    public PathMakerController makerController;
    public Transform sectionRoot;

    Vector3 lastPosition;

    int currentSection;

    bool notUsed = false;

    bool reportedFree = false;

    public bool closeMesh;

    public float fromTPos;
    public float toTPos;

    float texturePosition;

    public bool isTutorial;

    static Material[] materials = null;

    public int activeColors = 3;
    public int colorIndex = -1;

    float quality;

    // Use this for initialization
    void Start()
    {

        // Lower hardware scores require more movement between rings, so fewer sections are built;
        // the score is held between 0.3 and 1.
        quality = Mathf.Clamp(HWInfo.score, 0.3f, 1f);
        Initialize();
    }

    void Initialize()
    {
        if (materials == null)
        {
            // The cache is sized by the first RailShaper to initialize, so colorIndex must stay
            // below that count.
            materials = new Material[activeColors];
        }

        fromTPos = makerController.createdSplineUpToTime;
        toTPos = makerController.createdSplineUpToTime;
        lastPosition = sectionRoot.position;

        MeshFilter mf = GetComponent<MeshFilter>();
        Mesh mesh = mf.mesh;

        mesh.MarkDynamic();

        // Example: with 8 children there are 800 vertices and 4800 triangle indices, two triangles
        // per quad.
        Vector3[] vertices = new Vector3[sectionRoot.childCount * sections];
        Vector3[] normals = new Vector3[sectionRoot.childCount * sections];
        Vector2[] uvs = new Vector2[sectionRoot.childCount * sections];
        int[] tris = new int[sectionRoot.childCount * sections * 2 * 3];

        System.Array.Clear(vertices, 0, vertices.Length);
        System.Array.Clear(normals, 0, normals.Length);
        System.Array.Clear(tris, 0, tris.Length);

        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.triangles = tris;
        mesh.uv = uvs;

        AddSegment(true);
    }

    // Update is called once per frame
    void Update()
    {
        // A wall marked unused joins the pool once, and only after it is off screen; the
        // SideLeftWall component picks the left or right list.
        if (notUsed && !reportedFree && !renderer.isVisible)
        {
            reportedFree = true;
            if (gameObject.GetComponent<SideLeftWall>() != null)
                makerController.sideLeftUnused.Add(this);
            else
                makerController.sideRightUnused.Add(this);
        }
    }

    Vector3 prevRotation = new Vector3(0, 0, 0);


    public void AddSegment()
    {
        AddSegment(false);
    }

    public void AddSegment(bool forced)
    {
        if (notUsed)
            return;

        float movement = Vector3.Distance(sectionRoot.position, lastPosition);
        Vector3 rotationDelta = sectionRoot.eulerAngles - prevRotation;
        float rotation = Mathf.Abs(rotationDelta.magnitude);
        // A ring is added when movement times quality exceeds 8 minus four times the rotation
        // change in degrees. At quality 1 with no turn the root must move over 8 units, with a 1
        // degree turn over 4, and at quality 0.5 with no turn over 16.
        bool now = movement * quality > 8 - rotation * 4;
        if (!forced && !now)
        {
            return;
        }

        prevRotation = sectionRoot.eulerAngles;
        // The v coordinate advances 0.2 per unit moved, so the texture stretches with distance,
        // not with ring count.
        texturePosition += movement * 0.2f;
        toTPos = makerController.createdSplineUpToTime;

        MeshFilter mf = GetComponent<MeshFilter>();
        Mesh mesh = mf.mesh;
        lastPosition = sectionRoot.position;


        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Vector2[] uvs = mesh.uv;

        // Example: with 8 children, section 105 lands in slot 5, at vertex 40 and triangle index
        // 240.
        int currentVertex = (currentSection % sections) * sectionRoot.childCount;
        int currentTriangle = (currentSection % sections) * sectionRoot.childCount * 2 * 3;

        Vector3[] newVertices = new Vector3[sectionRoot.childCount];
        Vector3[] newNormals = new Vector3[sectionRoot.childCount];
        Vector2[] newUVs = new Vector2[sectionRoot.childCount];

        int i = 0;
        foreach (Transform t in sectionRoot)
        {
            newVertices[i] = t.position;
            Vector3 normalPoint = t.localPosition;
            // The normal is the child's local offset turned by its world rotation and is not
            // normalized.
            normalPoint = t.rotation * normalPoint;
            newNormals[i] = normalPoint;
            newUVs[i] = new Vector2((float)i / (sectionRoot.childCount - 1), texturePosition);
            i++;
        }

        for (int j = 0; j < newVertices.Length; j++)
        {
            vertices[j + currentVertex] = newVertices[j];
            normals[j + currentVertex] = newNormals[j];
            uvs[j + currentVertex] = newUVs[j];
        }

        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.uv = uvs;


        // The first ring has nothing to join, so a second ring is written at once at the same spot
        // and triangles are built from it.
        if (currentSection == 0)
        {
            currentSection++;
            AddSegment(true);
            return;
        }

        int[] tris = mesh.triangles;

        int trisLength = 2 * newVertices.Length;
        // trisStart is the first vertex of the previous ring, wrapping to the last slot when the
        // current ring is slot 0.
        int trisStart = currentVertex - newVertices.Length;
        if (trisStart < 0)
        {
            trisStart += vertices.Length;
        }
        for (int i2 = 0; i2 < trisLength / 2; i2++)
        {
            int extra = 0;
            // The last quad wraps back to the ring's first vertex to close the loop; extra
            // subtracts the ring size for that.
            if (i2 == trisLength / 2 - 1)
            {
                extra = newVertices.Length;
            }
            currentTriangle = (currentSection % sections) * sectionRoot.childCount * 2 * 3;
            tris[i2 * 6 + 0 + currentTriangle] = trisStart + 0;
            tris[i2 * 6 + 1 + currentTriangle] = (trisStart + newVertices.Length) % vertices.Length;
            tris[i2 * 6 + 2 + currentTriangle] = (trisStart + 1 - extra) % vertices.Length;

            tris[i2 * 6 + 3 + currentTriangle] = (trisStart + 1 - extra) % vertices.Length;
            tris[i2 * 6 + 4 + currentTriangle] = (trisStart + newVertices.Length) % vertices.Length;
            tris[i2 * 6 + 5 + currentTriangle] = (trisStart + newVertices.Length + 1 - extra) % vertices.Length;


            // The same triangles also fill the next slot. This replaces triangles left from 100
            // sections earlier that would join the newest ring to the oldest.
            currentTriangle = ((currentSection + 1) % sections) * sectionRoot.childCount * 2 * 3;
            tris[i2 * 6 + 0 + currentTriangle] = trisStart + 0;
            tris[i2 * 6 + 1 + currentTriangle] = (trisStart + newVertices.Length) % vertices.Length;
            tris[i2 * 6 + 2 + currentTriangle] = (trisStart + 1 - extra) % vertices.Length;

            tris[i2 * 6 + 3 + currentTriangle] = (trisStart + 1 - extra) % vertices.Length;
            tris[i2 * 6 + 4 + currentTriangle] = (trisStart + newVertices.Length) % vertices.Length;
            tris[i2 * 6 + 5 + currentTriangle] = (trisStart + newVertices.Length + 1 - extra) % vertices.Length;
            trisStart += 1;
        }

        mesh.triangles = tris;

        // Bounds are refreshed only on even sections; MarkUnused refreshes them once more when the
        // wall ends.
        if (currentSection % 2 == 0)
            mesh.RecalculateBounds();

        currentSection++;
    }

    public void SetRandomColor()
    {
        if (isTutorial && TutorialManager.currentLevel < 5)
            return;

        colorIndex = Random.Range(0, activeColors);

        Material mat = materials[colorIndex];
        // renderer.material makes a per-object copy, which is tinted and cached so later walls of
        // this color share it through sharedMaterial.
        if (mat == null)
        {
            renderer.material.color = GameManager.colors[colorIndex];
            mat = renderer.sharedMaterial;
            materials[colorIndex] = mat;
        }
        renderer.sharedMaterial = mat;
    }

    public void MarkUnused()
    {
        notUsed = true;
        MeshFilter mf = GetComponent<MeshFilter>();
        Mesh mesh = mf.mesh;
        mesh.RecalculateBounds();
    }

    public void Reset()
    {

        reportedFree = false;
        notUsed = false;
        currentSection = 0;
        colorIndex = -1;

        fromTPos = 0;
        toTPos = 0;
        texturePosition = 0;

        MeshFilter mf = GetComponent<MeshFilter>();
        Mesh mesh = mf.mesh;

        mesh.Clear();

        Initialize();
    }
}
