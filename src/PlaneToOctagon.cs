/*
 * Replaces this object's MeshFilter mesh in Awake with a flat octagon in the XZ plane, ten units
 * across. It is built as eight triangles fanned from a centre vertex and given fixed tangents and
 * UVs. If a MeshCollider is on the same object, it is handed the same mesh.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PlaneToOctagon : MonoBehaviour
{
	public PlaneToOctagon()
	{
	}
	public virtual void Awake()
	{
		Vector3[] vertices = null;
		int[] triangles = null;
		Vector4[] tangents = null;
		Vector2[] uvs = null;
		Mesh itsMesh = null;
		MeshCollider collider = null;
		//Vertex座標
		vertices = new Vector3[9]{new Vector3(0.0f, 0.0f, 0.0f), new Vector3(2.1f, 0.0f, -5.0f), new Vector3(-2.1f, 0.0f, -5.0f), new Vector3(-5.0f, 0.0f, -2.1f), new Vector3(-5.0f, 0.0f, 2.1f), new Vector3(-2.1f, 0.0f, 5.0f), new Vector3(2.1f, 0.0f, 5.0f), new Vector3(5.0f, 0.0f, 2.1f), new Vector3(5.0f, 0.0f, -2.1f)};
		// Each triple joins centre vertex 0 to two neighbouring rim vertices, and the last triple,
		// 0, 8, 1, closes the ring back to the first rim vertex.
		triangles = new int[24]{0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 5, 0, 5, 6, 0, 6, 7, 0, 7, 8, 0, 8, 1};
		tangents = new Vector4[9]{new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f)};
		// UVs mirror both axes, with u = 0.5 - x/10 and v = 0.5 - z/10, so vertex 1 at (2.1, -5)
		// maps to (0.29, 1.0).
		uvs = new Vector2[9]{new Vector2(0.5f, 0.5f), new Vector2(0.29f, 1.0f), new Vector2(0.71f, 1.0f), new Vector2(1.0f, 0.71f), new Vector2(1.0f, 0.29f), new Vector2(0.71f, 0.0f), new Vector2(0.29f, 0.0f), new Vector2(0.0f, 0.29f), new Vector2(0.0f, 0.71f)};
		itsMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		// Clearing first stops old triangle indices from pointing past the new nine-vertex array
		// while the vertices are being replaced.
		itsMesh.Clear();
		itsMesh.vertices = vertices;
		itsMesh.triangles = triangles;
		itsMesh.RecalculateBounds();
		itsMesh.RecalculateNormals();
		itsMesh.tangents = tangents;
		itsMesh.uv = uvs;
		collider = (MeshCollider)GetComponent(typeof(MeshCollider));
		// A disabled collider is switched on only around the assignment and then switched off
		// again, so its enabled state is unchanged.
		if ((bool)((UnityEngine.Object)collider))
		{
			if (((Collider)collider).enabled)
			{
				collider.sharedMesh = itsMesh;
			}
			else
			{
				((Collider)collider).enabled = true;
				collider.sharedMesh = itsMesh;
				((Collider)collider).enabled = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
