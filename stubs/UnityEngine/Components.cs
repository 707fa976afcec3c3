// Stand-in for the Unity engine: rendering, text, camera, audio and collider components, and the
// assets they use. Nothing is drawn or heard; what a person would see or hear is printed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Holds its shader properties by name; "_Color" is the main colour.</summary>
    public class Material : Object
    {
        internal Dictionary<string, object> properties = new Dictionary<string, object>();
        internal Renderer owner;

        public Material() { color = Color.white; }

        public Color color { get { return (Color)properties["_Color"]; } set { properties["_Color"] = value; } }

        public void SetColor(string property, Color value) { properties[property] = value; }
        public void SetFloat(string property, float value) { properties[property] = value; }
        public void SetTexture(string property, Texture value) { properties[property] = value; }
        public void SetTextureOffset(string property, Vector2 offset) { properties[property + "_Offset"] = offset; }

        /// <summary>Its properties, for the host to print.</summary>
        public override string ToString()
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, object> p in properties)
                list.Add(p.Key + " " + (p.Value is Object ? ((Object)p.Value).name : p.Value));
            return string.Join(", ", list);
        }

        internal override Object Copy()
        {
            Material m = (Material)base.Copy();
            m.properties = new Dictionary<string, object>(properties);
            m.owner = null;
            return m;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();

        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial.owner != this)
                {
                    sharedMaterial = (Material)Instantiate(sharedMaterial);
                    sharedMaterial.owner = this;
                }
                return sharedMaterial;
            }
        }

        /// <summary>Whether any part of it lies in front of the main camera.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                MeshFilter mf = GetComponent<MeshFilter>();
                Bounds b = mf != null ? mf.sharedMesh.bounds : new Bounds();
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z);
                    // Only the main camera's forward half-space is tested, so a corner anywhere in
                    // front counts whatever the field of view, whereas Unity's isVisible follows
                    // the view frustum of any camera. Without a MeshFilter the box is a single
                    // point at the object's origin.
                    if (Vector3.Dot(transform.TransformPoint(corner) - cam.transform.position, cam.transform.forward) > 0) return true;
                }
                return false;
            }
        }
    }

    public class Mesh : Object
    {
        Vector3[] vertexList = new Vector3[0], normalList = new Vector3[0];
        Vector2[] uvList = new Vector2[0];
        int[] triangleList = new int[0];
        internal MeshFilter owner;

        public Vector3[] vertices { get { return (Vector3[])vertexList.Clone(); } set { vertexList = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])normalList.Clone(); } set { normalList = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvList.Clone(); } set { uvList = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])triangleList.Clone(); } set { triangleList = (int[])value.Clone(); } }
        /// <summary>
        /// Set only by RecalculateBounds; in Unity, assigning triangles also recalculates the
        /// bounds.
        /// </summary>
        public Bounds bounds { get; private set; }

        public void MarkDynamic() { }

        public void Clear()
        {
            vertexList = normalList = new Vector3[0];
            uvList = new Vector2[0];
            triangleList = new int[0];
        }

        public void RecalculateBounds()
        {
            Bounds b = new Bounds();
            for (int i = 0; i < vertexList.Length; i++)
            {
                b.min = i == 0 ? vertexList[i] : Vector3.Min(b.min, vertexList[i]);
                b.max = i == 0 ? vertexList[i] : Vector3.Max(b.max, vertexList[i]);
            }
            bounds = b;
        }

        internal override Object Copy()
        {
            Mesh m = (Mesh)base.Copy();
            m.owner = null;
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh = new Mesh();

        /// <summary>The filter's own copy of its shared mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh.owner != this)
                {
                    sharedMesh = (Mesh)Instantiate(sharedMesh);
                    sharedMesh.owner = this;
                }
                return sharedMesh;
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor;

        /// <summary>The first enabled camera in the scene.</summary>
        public static Camera main
        {
            get
            {
                // Any enabled camera qualifies here; Unity's Camera.main also needs the MainCamera
                // tag.
                foreach (Object c in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)c).enabled) return (Camera)c;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The position is ignored: the ray always points straight ahead from the camera,
            // whereas Unity aims it through the given screen point.
            return new Ray { origin = transform.position, direction = transform.forward };
        }
    }

    public class AudioClip : Object
    {
        public int frequency = 44100;
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Prints what a listener would hear start and stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, pan;
        /// <summary>
        /// These are plain fields here: timeSamples never advances and isPlaying stays true after a
        /// clip would have ended, unlike Unity, where both follow playback.
        /// </summary>
        public int timeSamples;
        public bool isPlaying;

        string ClipName { get { return clip != null ? clip.name : "(none)"; } }

        public void Play()
        {
            if (!isPlaying) System.Console.WriteLine("audio play " + ClipName);
            isPlaying = true;
        }

        public void Pause()
        {
            if (isPlaying) System.Console.WriteLine("audio pause " + ClipName);
            isPlaying = false;
        }

        public void Stop()
        {
            if (isPlaying) System.Console.WriteLine("audio stop " + ClipName);
            isPlaying = false;
            timeSamples = 0;
        }

        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            System.Console.WriteLine("audio once " + (shot != null ? shot.name : "(none)"));
        }

        public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        // The axis-aligned world box around the turned box.
        internal Bounds worldBounds
        {
            get
            {
                Bounds b = new Bounds();
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 p = transform.TransformPoint(corner);
                    b.min = i == 0 ? p : Vector3.Min(b.min, p);
                    b.max = i == 0 ? p : Vector3.Max(b.max, p);
                }
                return b;
            }
        }
    }

    public class MeshCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The collider under the pointer: the one the host clicked.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // The ray is ignored: the hit is whatever collider the host marked as clicked, while
            // Unity traces the ray through the scene.
            hit = new RaycastHit { collider = Input.pointerCollider };
            return Input.pointerCollider;
        }
    }
}
