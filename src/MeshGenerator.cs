/*
 * Builds the wedge-shaped mesh for one helix Part and spawns it from partPrefab. GenerateMesh
 * fills vertices and UVs in blocks of 18 per angle unit, then stitches triangles through
 * AddTriangle, which writes into the shared triangles array at currentTriangleIndex. The same mesh
 * serves for rendering and the HelixPart collider, and material and death flag come from the part
 * type in BlockGenerator.
 */
using UnityEngine;

public class MeshGenerator : MonoBehaviour {

	public static MeshGenerator Instance;

	[Header("Part Height")]
	public float partHeight;

	[Header("Part Prefab")]
	public GameObject partPrefab;

	/// <summary>
	/// Reallocated, with its index reset to 0, in each GenerateMesh call before any triangle is
	/// added.
	/// </summary>
	private int[] triangles;
	
	private int currentTriangleIndex;
	
	private void Awake()
	{
		Instance = this;
	}

	private void AddTriangle(int vertex1, int vertex2, int vertex3)
	{
		triangles[currentTriangleIndex] = vertex1;
		triangles[currentTriangleIndex + 1] = vertex2;
		triangles[currentTriangleIndex + 2] = vertex3;
		currentTriangleIndex += 3;
	}

	private float tempFloat = 0;
	private int tempInt = 0;
	
	public GameObject GenerateMesh(Part part)
	{
		//one angle unit - 18 points
		var totalPoints = part.angleUnit*18;
		
		var vertices = new Vector3[totalPoints];
		var uv = new Vector2[vertices.Length];
		for (int i = 0; i < totalPoints; i++)
		{
			// In each block of 18, even indices lie on the bottom face and odd ones on the top.
			// Points 0-5 stay on the axis, 6-11 sit at radius 1 on the unit's start angle and
			// 12-17 on its end angle; positions repeat so caps, wall and end faces get their own
			// UVs.
			if(i%2 == 0)
				vertices[i].y = -partHeight*0.5f;
			else
				vertices[i].y = +partHeight*0.5f;

			if(i%18>=6)
			{
				// Integer division gives the unit index; e.g. i = 25 is in unit 1, odd so on top,
				// and 25%18 = 7 places it at 1 * anglePerUnit.
				float angle = i/18;
				if(i%18>=12)//external ring
					angle += 1;
				angle*=BlockGenerator.Instance.anglePerUnit;

				vertices[i].x = Mathf.Cos(angle*Mathf.Deg2Rad);
				vertices[i].z = Mathf.Sin(angle*Mathf.Deg2Rad);
			}

			switch(i%18)
			{
				case 0: uv[i] = new Vector2(256f, 256f); break;
				case 1: uv[i] = new Vector2(256f, 256f); break;
				case 2: uv[i] = new Vector2(510f, 350f); break;
				case 3: uv[i] = new Vector2(460f, 350f); break;
				case 4: uv[i] = new Vector2(510f, 350f); break;
				case 5: uv[i] = new Vector2(460f, 350f); break;
				case 6: 
				{
					// Cap UVs lie on a circle of radius 200 around texture point (256,256), 5
					// degrees per unit counted from angleOffsetUnit.
					tempFloat = i/18;
					tempFloat = (tempFloat - part.angleOffsetUnit)*5;
					uv[i] = new Vector2(256f+Mathf.Cos(tempFloat*Mathf.Deg2Rad)*200f, 256f+Mathf.Sin(tempFloat*Mathf.Deg2Rad)*200f);
					break;
				}
				case 7:
				{
					tempFloat = i/18;
					tempFloat = (tempFloat - part.angleOffsetUnit)*5;
					uv[i] = new Vector2(256f+Mathf.Cos(tempFloat*Mathf.Deg2Rad)*200f, 256f+Mathf.Sin(tempFloat*Mathf.Deg2Rad)*200f);
					break;
				}
				case 8: uv[i] = new Vector2(510f, 150f); break;
				case 9: uv[i] = new Vector2(460f, 150f); break;
				case 10: 
				{
					tempFloat = i/18;
					tempFloat = tempFloat - part.angleOffsetUnit;
					// Outer wall UVs advance 256 along u per 18 units; below -36 the strip shifts
					// by 36 units into the band at v 460-512 instead of 0-52.
					if(tempFloat<-36)
						uv[i] = new Vector2(256f+(tempFloat+36+18)/18f*256f, 460f);
					else
						uv[i] = new Vector2(256f+(tempFloat+18)/18f*256f, 0f);
					break;
				}
				case 11: 
				{
					tempFloat = i/18;
					tempFloat = tempFloat - part.angleOffsetUnit;
					if(tempFloat<-36)
						uv[i] = new Vector2(256f+(tempFloat+36+18)/18f*256f, 512f);
					else
						uv[i] = new Vector2(256f+(tempFloat+18)/18f*256f, 52f);
					break;
				}
				case 12: 
				{
					tempFloat = i/18+1;
					tempFloat = (tempFloat - part.angleOffsetUnit)*5;
					uv[i] = new Vector2(256f+Mathf.Cos(tempFloat*Mathf.Deg2Rad)*200f, 256f+Mathf.Sin(tempFloat*Mathf.Deg2Rad)*200f);
					break;
				}
				case 13: 
				{
					tempFloat = i/18+1;
					tempFloat = (tempFloat - part.angleOffsetUnit)*5;
					uv[i] = new Vector2(256f+Mathf.Cos(tempFloat*Mathf.Deg2Rad)*200f, 256f+Mathf.Sin(tempFloat*Mathf.Deg2Rad)*200f);
					break;
				}
				case 14: uv[i] = new Vector2(510f, 150f); break;
				case 15: uv[i] = new Vector2(460f, 150f); break;
				case 16: 
				{
					tempFloat = i/18+1;
					tempFloat = tempFloat - part.angleOffsetUnit;
					if(tempFloat<=-36)
						uv[i] = new Vector2(256f+(tempFloat+36+18)/18f*256f, 460f);
					else
						uv[i] = new Vector2(256f+(tempFloat+18)/18f*256f, 0f);
					break;
				}
				case 17: 
				{
					tempFloat = i/18+1;
					tempFloat = tempFloat - part.angleOffsetUnit;
					if(tempFloat<=-36)
						uv[i] = new Vector2(256f+(tempFloat+36+18)/18f*256f, 512f);
					else
						uv[i] = new Vector2(256f+(tempFloat+18)/18f*256f, 52f);
					break;
				}
			}
			// The values above are in 512-pixel texture space and scaled here to 0-1.
			uv[i] = new Vector2(uv[i].x/512f, uv[i].y/512f);

		}
		
		//Create network
		
		var totalUnits = totalPoints/18 + 1;
		var totalTriangles = (totalUnits - 1)*8;//8 triangles for 1 unit
		
		currentTriangleIndex = 0;
		triangles = new int[totalTriangles*3];
		
		//0 1 2
		for (int i = 0; i < totalUnits - 1; i++)
		{
			tempInt = 18*i;
			// Per unit: a bottom cap triangle from center, start and end points, the top one wound
			// the other way, then two triangles for the outer wall quad 10, 11, 16, 17.
			AddTriangle(tempInt+0, tempInt+6, tempInt+12);
		}
		
		//1 2 3
		for (int i = 0; i < totalUnits - 1; i++)
		{
			tempInt = 18*i;
			AddTriangle(tempInt+12+1, tempInt+6+1, tempInt+1);
		}
		
		//4 5 6 7
		for (int i = 0; i < totalUnits - 1; i++)
		{
			tempInt = 18*i;
			
			var v1 = tempInt+10;
			var v2 = tempInt+11;
			var v3 = tempInt+16;
			var v4 = tempInt+17;
			
			AddTriangle(v1, v2, v3);
			AddTriangle(v2, v4, v3);
		}

		//Close the first and the last
		AddTriangle(2, 3, 8);
		AddTriangle(3, 9, 8);

		// Vertices 2, 3, 8, 9 close the first unit's start side; here totalPoints-4 and -3 are the
		// last unit's points 14 and 15, and -14, -13 its center points 4 and 5.
		AddTriangle(totalPoints-4, totalPoints-3, totalPoints-14);
		AddTriangle(totalPoints-3, totalPoints-13, totalPoints-14);

		//Create mesh
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		mesh.RecalculateNormals();
		
		//Spawn part
		var go = Instantiate(partPrefab);
		// Vertices are built from angle 0, so the part's place around the helix comes only from
		// this rotation.
		go.transform.Rotate(Vector3.up, part.angleOffsetUnit*BlockGenerator.Instance.anglePerUnit);
		go.GetComponent<MeshFilter>().mesh = mesh;

		// The collider reuses the render mesh, stretched 2 percent vertically.
		go.GetComponent<HelixPart>().mc.transform.localScale = new Vector3(1,1.02f,1);
		go.GetComponent<HelixPart>().mc.transform.localPosition = Vector3.zero;
		go.GetComponent<HelixPart>().mc.sharedMesh = mesh;

		go.GetComponent<MeshRenderer>().material = BlockGenerator.Instance.typePart_Properties[part.typePartIndex].material;

		go.GetComponent<HelixPart>().isDeath = BlockGenerator.Instance.typePart_Properties[part.typePartIndex].typePart == TypePart.Death;

		return go;
	}
}
