// Stand-in of the game engine (UnityEngine), written for this project: cameras, the screen, meshes,
// materials and textures. Nothing is drawn; cameras only map between the world and the screen.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main =>
            Host.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        float aspect => rect.width * Screen.width / (rect.height * Screen.height);
        float tangent => (float)Math.Tan(fieldOfView * Math.PI / 360);

        /// <summary>A ray through a screen point in pixels from the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (position.x / Screen.width - rect.x) / rect.width * 2 - 1, y = (position.y / Screen.height - rect.y) / rect.height * 2 - 1;
            return new Ray(transform.position, transform.rotation * new Vector3(x * tangent * aspect, y * tangent, 1));
        }

        /// <summary>The point within this camera's rect, 0 to 1 from the bottom left, with its depth as z.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + local.x / (local.z * tangent * aspect) / 2, 0.5f + local.y / (local.z * tangent) / 2, local.z);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 600;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector4[] tangents = new Vector4[0];
        public Bounds bounds;

        public void Clear()
        {
            vertices = normals = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            tangents = new Vector4[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            Vector3 min = vertices.Aggregate(Vector3.Min), max = vertices.Aggregate(Vector3.Max);
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Each vertex takes the mean of the normals of the faces it is in.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                var face = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]).normalized;
                for (int k = 0; k < 3; k++) sums[triangles[i + k]] += face;
            }
            normals = sums.Select(n => n.normalized).ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        Mesh its;

        /// <summary>A copy of the shared mesh, made for this object on first read.</summary>
        public Mesh mesh
        {
            get => Object.OwnCopy(ref its, ref sharedMesh);
            set => its = sharedMesh = value;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material its;

        /// <summary>A copy of the shared material, made for this object on first read.</summary>
        public Material material
        {
            get => Object.OwnCopy(ref its, ref sharedMaterial);
            set => its = sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public Texture mainTexture;
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Decodes a PNG or JPEG image and takes its size; false on data it cannot read.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size and tells the host.</summary>
        public static void CaptureScreenshot(string filename)
        {
            using (var file = File.Create(filename))
                new StbImageWriteSharp.ImageWriter().WritePng(new byte[Screen.width * Screen.height * 3], Screen.width, Screen.height, StbImageWriteSharp.ColorComponents.RedGreenBlue, file);
            Host.report("capture " + filename);
        }
    }
}
