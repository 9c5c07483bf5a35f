using System;
using UnityEngine;

[System.Serializable]
public class MeshCracker : MonoBehaviour
{
    public float itsThickness;
    public float itsInflate;

    /// <summary>
    /// Inspector-serialized values override these constructor defaults.
    /// </summary>
    public MeshCracker()
    {
        itsThickness = 0.01f;
        itsInflate = 0.01f;
    }

    /// <summary>
    /// Splits the mesh into one object named "Fragment" per triangle, placed as this object is and
    /// drawn with its material. Each keeps its triangle in this object's local space, corners pushed
    /// itsInflate away from the triangle's centre, with a back face itsThickness behind it along the
    /// normal and three sides, so that a convex collider has volume.
    /// </summary>
    public GameObject[] CrackMesh()
    {
        Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        Material material = GetComponent<Renderer>().material;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uvs = mesh.uv;
        int[] triangles = mesh.triangles;
        GameObject[] fragments = new GameObject[triangles.Length / 3];
        for (int i = 0; i < fragments.Length; i++)
        {
            Vector3 a = vertices[triangles[i * 3]];
            Vector3 b = vertices[triangles[i * 3 + 1]];
            Vector3 c = vertices[triangles[i * 3 + 2]];
            Vector3 centre = (a + b + c) / 3f;
            Vector3 normal = Vector3.Cross(b - a, c - a).normalized;
            Vector3[] corners = new Vector3[6];
            Vector2[] cornerUvs = new Vector2[6];
            for (int j = 0; j < 3; j++)
            {
                int index = triangles[i * 3 + j];
                corners[j] = vertices[index] + (vertices[index] - centre).normalized * itsInflate;
                corners[j + 3] = corners[j] - normal * itsThickness;
                cornerUvs[j] = cornerUvs[j + 3] = uvs[index];
            }
            Mesh fragmentMesh = new Mesh();
            fragmentMesh.vertices = corners;
            fragmentMesh.uv = cornerUvs;
            // Front, back, then two triangles for each of the three sides.
            fragmentMesh.triangles = new int[] { 0, 1, 2, 3, 5, 4, 0, 3, 4, 0, 4, 1, 1, 4, 5, 1, 5, 2, 2, 5, 3, 2, 3, 0 };
            fragmentMesh.RecalculateBounds();
            fragmentMesh.RecalculateNormals();
            GameObject fragment = new GameObject("Fragment");
            fragment.transform.position = transform.position;
            fragment.transform.rotation = transform.rotation;
            fragment.transform.localScale = transform.localScale;
            fragment.AddComponent<MeshFilter>().mesh = fragmentMesh;
            fragment.AddComponent<MeshRenderer>().material = material;
            fragments[i] = fragment;
        }
        return fragments;
    }
}
