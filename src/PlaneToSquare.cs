/*
 * Builds a flat ten-unit square in the XZ plane from two triangles on this object's MeshFilter
 * mesh in Awake, and passes it to a MeshCollider if there is one. Its UVs come from a serialized
 * sub-rectangle of the texture and a direction code. SetUV lets other code change both later and
 * reapplies them to the mesh that Awake stored, so it needs Awake to have run first.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PlaneToSquare : MonoBehaviour
{
	/// <summary>
	/// Texture sub-rectangle in 0..1 units with y measured from the top; it defaults to the whole
	/// texture.
	/// </summary>
	public Rect itsUvRect;
	/// <summary>
	/// Values 0, 1 and 2 pick their own branch in SetupUV, and any other value takes the last
	/// branch.
	/// </summary>
	public int itsUvDirection;
	Mesh itsMesh;
	public PlaneToSquare()
	{
		//メッシュのuvの設定
		itsUvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	}
	public virtual void Awake()
	{
		Vector3[] vertices = null;
		int[] triangles = null;
		Vector4[] tangents = null;
		MeshCollider collider = null;
		//Vertexの座標を指定
		vertices = new Vector3[4]{new Vector3(5.0f, 0.0f, -5.0f), new Vector3(-5.0f, 0.0f, -5.0f), new Vector3(5.0f, 0.0f, 5.0f), new Vector3(-5.0f, 0.0f, 5.0f)};
		triangles = new int[6]{0, 1, 2, 1, 3, 2};
		tangents = new Vector4[4]{new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f), new Vector4(-1.0f, 0.0f, 0.0f, -1.0f)};
		itsMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		itsMesh.Clear();
		//itsMeshの反映
		itsMesh.vertices = vertices;
		itsMesh.triangles = triangles;
		itsMesh.RecalculateBounds();
		itsMesh.RecalculateNormals();
		itsMesh.tangents = tangents;
		// Runs only after the four vertices are set, because the UV array must match the vertex
		// count.
		SetupUV();
		collider = (MeshCollider)GetComponent(typeof(MeshCollider));
		//Colliderにメッシュを設定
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
	//uvの更新
	public virtual void SetUV(Rect theRect, int theDirection)
	{
		itsUvRect = theRect;
		itsUvDirection = theDirection;
		SetupUV();
	}
	void SetupUV()
	{
		float left = default(float);
		float right = default(float);
		float top = default(float);
		float bottom = default(float);
		Vector2[] uvs = null;
		// Edges are clamped to 0..1, and y is flipped so the rect's yMin becomes the top, for
		// example rect (0, 0.25, 1, 0.5) gives top 0.75 and bottom 0.25.
		left = Mathf.Clamp(itsUvRect.xMin, (float)0, (float)1);
		right = Mathf.Clamp(itsUvRect.xMax, (float)0, (float)1);
		top = 1 - Mathf.Clamp(itsUvRect.yMin, (float)0, (float)1);
		bottom = 1 - Mathf.Clamp(itsUvRect.yMax, (float)0, (float)1);
		uvs = new Vector2[4];
		// Going round the square through vertices 0, 1, 3, 2, each step up in direction moves
		// every corner UV one place further along, turning the image a quarter turn.
		int direction = itsUvDirection;
		//0,1,2,3とuvは同じ
		if (direction == 0)
		{
			uvs[0] = new Vector2(left, top);
			uvs[1] = new Vector2(right, top);
			uvs[2] = new Vector2(left, bottom);
			uvs[3] = new Vector2(right, bottom);
		}
		else if (direction == 1)
		{
			uvs[1] = new Vector2(left, top);
			uvs[3] = new Vector2(right, top);
			uvs[0] = new Vector2(left, bottom);
			uvs[2] = new Vector2(right, bottom);
		}
		else if (direction == 2)
		{
			uvs[3] = new Vector2(left, top);
			uvs[2] = new Vector2(right, top);
			uvs[1] = new Vector2(left, bottom);
			uvs[0] = new Vector2(right, bottom);
		}
		else
		{
			uvs[2] = new Vector2(left, top);
			uvs[0] = new Vector2(right, top);
			uvs[3] = new Vector2(left, bottom);
			uvs[1] = new Vector2(right, bottom);
		}
		itsMesh.uv = uvs;
	}

	public virtual void Main()
	{
	}
}
