/*
 * Splits a rectangle that starts at the world origin into equal patches, and answers height and
 * normal queries at an (x, z) point by sampling a heightmap and a normal map across the patch
 * grid. Create must run first: it lays out the patches and allocates the scratch arrays the
 * queries reuse. ExtrudeVertices then hands over the sources and the extrude factor, and its
 * tiling overload also sets the per-patch tiling that both queries read. Each query finds the
 * patch and level-0 cell under the point, picks the triangle of that cell nearest the point, and
 * maps the triangle's three corners to wrapped texel coordinates. The height comes from a plane
 * through the three extruded samples; the normal comes from a weighted sum of three sampled
 * normals.
 */
using UnityEngine;

/// <summary>
/// One patch of the grid. The position is the patch's centre; the height and normal queries step
/// from its (minX, minZ) corner.
/// </summary>
struct sGeoMipmapPatch
{
	public Vector3 position;
};

/// <summary>
/// Reports a geometry type of 1 and a fixed texture coordinate scale of (1, 1).
/// </summary>
public class cGeoMipMapGrid : iWaterGeometry
{
	private int drawIndexedPrimitiveCalls;

	private int curTriangleCount;

	private int curVertexCount;

	private float gridSizeX;

	private float gridSizeZ;

	private int xAxesPatchCount;

	private int zAxesPatchCount;

	private float xPatchSize;

	private float zPatchSize;

	private int patchCount;

	/// <summary>
	/// Patches are stored row-major by z, so the patch in column j and row i sits at index i *
	/// xAxesPatchCount + j.
	/// </summary>
	private sGeoMipmapPatch[] patches;

	private int level0Tesselation;

	private int[] levelVertexCount;

	private int[] levelIndexCount;

	private int[] levelTesselation;

	private int maxCummulativePatches;

	private Vector2 uvScale;

	private float minDistanceToVertex;

	private int minXCoord;

	private int minZCoord;

	private Vector3 maxLodPosition;

	private sWaterGeometryVertex[] originalLevel2Buffer;

	private sWaterGeometryVertex[] originalLevel1Buffer;

	private float lastLevelFallofDistance;

	private bool userDefinedTiling;

	/// <summary>
	/// Texture tiling per patch, which is the value given to ExtrudeVertices divided by the patch
	/// count on each axis.
	/// </summary>
	private Vector2 userTiling;

	private float userExtrudeFactor;

	private iHeightmap sourceHeightmap;

	private iNormalmap sourceNormalmap;

	private Vector3 gridOrigin;

	/// <summary>
	/// Holds the squared value given to SetHeightFallofDistance.
	/// </summary>
	private float heightFallofDistance;

	private GameObject[] waterPatchObjects;

	private GameObject cummulativePatchObject;

	private Vector3[] _vertices;

	private Vector3[] _normals;

	private Vector2[] _uvs;

	private Vector3[] _cummvertices;

	private Vector2[] _cummuvs;

	private Vector3[] _cummnormals;

	/// <summary>
	/// Scratch buffers shared by the height and normal queries; every query overwrites them, so two
	/// queries must not run at the same time.
	/// </summary>
	private Vector3[] samplePos;

	private int[] xCoords;

	private int[] zCoords;

	private float[] heights;

	private Vector3[] normals;

	private int[] cummulativeIndexBuffer;

	private int[][] levelIndexData;

	private Material WaterMaterial;

	/// <summary>
	/// Lays the grid out from the origin over gridSizeXIN by gridSizeZIN in equal patches, each with
	/// level0TesselationIN cells per side at level 0. The sources come later through
	/// ExtrudeVertices.
	/// </summary>
	public bool Create(float gridSizeXIN, float gridSizeZIN, int xAxesPatchCountIN, int zAxesPatchCountIN, int level0TesselationIN)
	{
		this.Clear();
		// Any non-positive size, patch count or tesselation pauses the editor through Debug.Break
		// and fails, leaving patchCount at zero after Clear.
		if (gridSizeXIN <= 0f || gridSizeZIN <= 0f || xAxesPatchCountIN <= 0 || zAxesPatchCountIN <= 0 || level0TesselationIN <= 0)
		{
			Debug.Break();
			return false;
		}
		this.gridOrigin = Vector3.zero;
		this.gridSizeX = gridSizeXIN;
		this.gridSizeZ = gridSizeZIN;
		this.xAxesPatchCount = xAxesPatchCountIN;
		this.zAxesPatchCount = zAxesPatchCountIN;
		// Example: gridSizeX 100 over 4 patches gives an xPatchSize of 25.
		this.xPatchSize = this.gridSizeX / (float)this.xAxesPatchCount;
		this.zPatchSize = this.gridSizeZ / (float)this.zAxesPatchCount;
		this.level0Tesselation = level0TesselationIN;
		this.patchCount = this.xAxesPatchCount * this.zAxesPatchCount;
		this.patches = new sGeoMipmapPatch[this.patchCount];
		for (int i = 0; i < this.zAxesPatchCount; i++)
		{
			for (int j = 0; j < this.xAxesPatchCount; j++)
			{
				Vector3 vector = new Vector3((float)j * this.xPatchSize, 0f, (float)i * this.zPatchSize);
				// Stores the patch centre, so column 1 with xPatchSize 25 gets x = 25 + 12.5 =
				// 37.5.
				this.patches[i * this.xAxesPatchCount + j].position = this.gridOrigin + vector + new Vector3(this.xPatchSize * 0.5f, 0f, this.zPatchSize * 0.5f);
			}
		}
		// Three samples and two coordinates per axis: one triangle corner plus its neighbours
		// along x and along z.
		this.samplePos = new Vector3[3];
		this.xCoords = new int[2];
		this.zCoords = new int[2];
		this.heights = new float[3];
		this.normals = new Vector3[3];
		return true;
	}

	public void setMaterial(Material mat)
	{
		this.WaterMaterial = mat;
		// Needs waterPatchObjects and cummulativePatchObject to exist already; the material goes
		// onto every patch object.
		for (int i = 0; i < this.waterPatchObjects.Length; i++)
		{
			this.waterPatchObjects[i].renderer.material = this.WaterMaterial;
			this.cummulativePatchObject.renderer.material = this.WaterMaterial;
		}
	}

	public override bool ExtrudeVertices(iHeightmap heightmap, iNormalmap normalmap, float extrudeFactor)
	{
		this.sourceHeightmap = heightmap;
		this.sourceNormalmap = normalmap;
		// A null heightmap returns success right after the sources are stored, so the earlier
		// tiling flag and extrude factor are kept.
		if (this.sourceHeightmap == null)
		{
			return true;
		}
		this.userDefinedTiling = false;
		this.userExtrudeFactor = extrudeFactor;
		return true;
	}

	public override bool ExtrudeVertices(iHeightmap heightmap, iNormalmap normalmap, float extrudeFactor, Vector2 tiling)
	{
		this.sourceHeightmap = heightmap;
		this.sourceNormalmap = normalmap;
		if (this.sourceHeightmap == null)
		{
			return true;
		}
		this.userDefinedTiling = true;
		this.userTiling = tiling;
		this.userExtrudeFactor = extrudeFactor;
		// Dividing by the patch count spreads the tiling over the whole grid, so a tiling of 4
		// across 4 patches gives 1 per patch.
		this.userTiling.x = this.userTiling.x / (float)this.xAxesPatchCount;
		this.userTiling.y = this.userTiling.y / (float)this.zAxesPatchCount;
		return true;
	}

	/// <summary>
	/// The grid stays at the world origin, where the queries expect it; translating is ignored.
	/// </summary>
	public override void TranslateGrid(Vector3 translationVector)
	{
	}

	public override int GetVertexCount()
	{
		return this.curVertexCount;
	}

	public override int GetTriangleCount()
	{
		return this.curTriangleCount;
	}

	public override int GetDrawIndexedPrimitiveCallCount()
	{
		return this.drawIndexedPrimitiveCalls;
	}

	/// <summary>
	/// Needs both sources and userTiling set through ExtrudeVertices. The normal map is indexed
	/// with the heightmap's resolution, so both maps must share that resolution.
	/// </summary>
	public Vector3 GetNormalAtPosition(Vector2 position)
	{
		// Step in tiled texture space for each level-0 cell, equal to userTiling.x divided by the
		// tesselation.
		float num = 1f / (float)this.level0Tesselation * this.userTiling.x;
		float num2 = 1f / (float)this.level0Tesselation * this.userTiling.y;
		Vector3[] array = this.sourceNormalmap.GetNormalMapData();
		int heightMapResolution = this.sourceHeightmap.GetHeightMapResolution();
		// Patch column for the point: x 30 on a grid of 100 with 4 patches gives 1.2, which
		// truncates to 1.
		int num3 = (int)(position.x / this.gridSizeX * (float)this.xAxesPatchCount);
		// The y component of the Vector2 is the world z coordinate.
		int num4 = (int)(position.y / this.gridSizeZ * (float)this.zAxesPatchCount);
		Vector3 position2 = this.patches[num4 * this.xAxesPatchCount + num3].position;
		// The (minX, minZ) corner is offset -x/2 and -z/2 from the patch centre; cell offsets then
		// come from the absolute difference to that corner.
		Vector3 vector = new Vector3(-this.xPatchSize / 2f, 0f, -this.zPatchSize / 2f);
		Vector3 vector2 = position2 + vector;
		Vector3 rhs = new Vector3(position.x, 0f, position.y);
		Vector3 vector3 = vector2 - rhs;
		// Cell inside the patch: with the corner at x 25, the point at x 30, a patch size of 25
		// and a tesselation of 8, 5 / 25 * 8 = 1.6 truncates to cell 1.
		int num5 = (int)(Mathf.Abs(vector3.x) / this.xPatchSize * (float)this.level0Tesselation);
		int num6 = (int)(Mathf.Abs(vector3.z) / this.zPatchSize * (float)this.level0Tesselation);
		float d = this.xPatchSize / (float)this.level0Tesselation;
		float d2 = this.zPatchSize / (float)this.level0Tesselation;
		Vector3 rhs2 = new Vector3((float)num5 * d, 0f, (float)num6 * d2);
		Vector3 vector4 = vector2 + rhs2;
		Vector3 rhs3 = new Vector3((float)(num5 + 1) * d, 0f, (float)(num6 + 1) * d2);
		Vector3 vector5 = vector2 + rhs3;
		// Picks the triangle whose right-angle corner is nearer to the point: either the cell's
		// lower corner (x 28.125 in the example, with a cell size of 3.125) or its upper corner (x
		// 31.25).
		if (Vector2.SqrMagnitude(position - new Vector2(vector4.x, vector4.z)) > Vector2.SqrMagnitude(position - new Vector2(vector5.x, vector5.z)))
		{
			// Moves to the upper corner and takes its neighbours one cell back along x and along
			// z.
			num5++;
			num6++;
			this.samplePos[0] = vector5;
			this.samplePos[1] = vector2 + new Vector3((float)(num5 - 1) * d, 0f, (float)num6 * d2);
			this.samplePos[2] = vector2 + new Vector3((float)num5 * d, 0f, (float)(num6 - 1) * d2);
			// Texel coordinate = (patch * userTiling.x + cell * step) * resolution, wrapped by the
			// modulo. With userTiling.x 1, patch 1, cell 1, tesselation 8 and resolution 64, this
			// is 72 % 64 = 8.
			this.xCoords[0] = (int)(((float)num3 * this.userTiling.x + (float)num5 * num) * (float)heightMapResolution) % heightMapResolution;
			this.xCoords[1] = (int)(((float)num3 * this.userTiling.x + (float)(num5 - 1) * num) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[0] = (int)(((float)num4 * this.userTiling.y + (float)num6 * num2) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[1] = (int)(((float)num4 * this.userTiling.y + (float)(num6 - 1) * num2) * (float)heightMapResolution) % heightMapResolution;
		}
		else
		{
			this.samplePos[0] = vector4;
			this.samplePos[1] = vector2 + new Vector3((float)(num5 + 1) * d, 0f, (float)num6 * d2);
			this.samplePos[2] = vector2 + new Vector3((float)num5 * d, 0f, (float)(num6 + 1) * d2);
			this.xCoords[0] = (int)(((float)num3 * this.userTiling.x + (float)num5 * num) * (float)heightMapResolution) % heightMapResolution;
			this.xCoords[1] = (int)(((float)num3 * this.userTiling.x + (float)(num5 + 1) * num) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[0] = (int)(((float)num4 * this.userTiling.y + (float)num6 * num2) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[1] = (int)(((float)num4 * this.userTiling.y + (float)(num6 + 1) * num2) * (float)heightMapResolution) % heightMapResolution;
		}
		Vector3 up = Vector3.up;
		// The normals are read at (x0,z0), (x1,z0) and (x0,z1), matching the sample positions, and
		// are turned from z-up to y-up.
		this.normals[0] = this.swappedNormal(array[this.zCoords[0] * heightMapResolution + this.xCoords[0]]);
		this.normals[1] = this.swappedNormal(array[this.zCoords[0] * heightMapResolution + this.xCoords[1]]);
		this.normals[2] = this.swappedNormal(array[this.zCoords[1] * heightMapResolution + this.xCoords[0]]);
		Vector3 rhs4 = new Vector3(position.x, 10f, position.y);
		Vector3 vector6 = rhs4 - this.samplePos[0];
		// Fractions of a cell from the chosen corner to the point; for example, 0.25 along x
		// weights the x neighbour's normal by 0.25.
		float num7 = Mathf.Abs(vector6.x / d);
		float num8 = Mathf.Abs(vector6.z / d2);
		// The weights do not sum to one, so normalizing is what brings the result back to unit
		// length.
		up = this.normals[0] + num7 * this.normals[1] + num8 * this.normals[2];
		return up.normalized;
	}

	/// <summary>
	/// Swaps y and z so that a normal stored with z as up comes back with y as up; x is unchanged.
	/// </summary>
	private Vector3 swappedNormal(Vector3 norm)
	{
		Vector3 result = Vector3.up;
		result.y = norm.z;
		result.z = norm.y;
		result.x = norm.x;
		return result;
	}

	public override float GetHeightAtPosition(Vector2 position)
	{
		float num = 1f / (float)this.level0Tesselation * this.userTiling.x;
		float num2 = 1f / (float)this.level0Tesselation * this.userTiling.y;
		float[] array = this.sourceHeightmap.GetHeightMapData();
		int heightMapResolution = this.sourceHeightmap.GetHeightMapResolution();
		int num3 = (int)(position.x / this.gridSizeX * (float)this.xAxesPatchCount);
		int num4 = (int)(position.y / this.gridSizeZ * (float)this.zAxesPatchCount);
		// A point past the last patch index returns 0 instead of reading beyond the patch array.
		if (num4 * this.xAxesPatchCount + num3 >= this.xAxesPatchCount * this.zAxesPatchCount)
		{
			return 0f;
		}
		Vector3 position2 = this.patches[num4 * this.xAxesPatchCount + num3].position;
		Vector3 vector = new Vector3(-this.xPatchSize * 0.5f, 0f, -this.zPatchSize * 0.5f);
		Vector3 vector2 = position2 + vector;
		Vector3 rhs = new Vector3(position.x, 0f, position.y);
		Vector3 vector3 = vector2 - rhs;
		int num5 = (int)(Mathf.Abs(vector3.x) / this.xPatchSize * (float)this.level0Tesselation);
		int num6 = (int)(Mathf.Abs(vector3.z) / this.zPatchSize * (float)this.level0Tesselation);
		float d = this.xPatchSize / (float)this.level0Tesselation;
		float d2 = this.zPatchSize / (float)this.level0Tesselation;
		Vector3 rhs2 = new Vector3((float)num5 * d, 0f, (float)num6 * d2);
		Vector3 vector4 = vector2 + rhs2;
		Vector3 rhs3 = new Vector3((float)(num5 + 1) * d, 0f, (float)(num6 + 1) * d2);
		Vector3 vector5 = vector2 + rhs3;
		if (Vector2.SqrMagnitude(position - new Vector2(vector4.x, vector4.z)) > Vector2.SqrMagnitude(position - new Vector2(vector5.x, vector5.z)))
		{
			num5++;
			num6++;
			this.samplePos[0] = vector5;
			this.samplePos[1] = vector2 + new Vector3((float)(num5 - 1) * d, 0f, (float)num6 * d2);
			this.samplePos[2] = vector2 + new Vector3((float)num5 * d, 0f, (float)(num6 - 1) * d2);
			this.xCoords[0] = (int)(((float)num3 * this.userTiling.x + (float)num5 * num) * (float)heightMapResolution) % heightMapResolution;
			this.xCoords[1] = (int)(((float)num3 * this.userTiling.x + (float)(num5 - 1) * num) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[0] = (int)(((float)num4 * this.userTiling.y + (float)num6 * num2) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[1] = (int)(((float)num4 * this.userTiling.y + (float)(num6 - 1) * num2) * (float)heightMapResolution) % heightMapResolution;
		}
		else
		{
			this.samplePos[0] = vector4;
			this.samplePos[1] = vector2 + new Vector3((float)(num5 + 1) * d, 0f, (float)num6 * d2);
			this.samplePos[2] = vector2 + new Vector3((float)num5 * d, 0f, (float)(num6 + 1) * d2);
			this.xCoords[0] = (int)(((float)num3 * this.userTiling.x + (float)num5 * num) * (float)heightMapResolution) % heightMapResolution;
			this.xCoords[1] = (int)(((float)num3 * this.userTiling.x + (float)(num5 + 1) * num) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[0] = (int)(((float)num4 * this.userTiling.y + (float)num6 * num2) * (float)heightMapResolution) % heightMapResolution;
			this.zCoords[1] = (int)(((float)num4 * this.userTiling.y + (float)(num6 + 1) * num2) * (float)heightMapResolution) % heightMapResolution;
		}
		this.heights[0] = array[this.zCoords[0] * heightMapResolution + this.xCoords[0]];
		this.heights[1] = array[this.zCoords[0] * heightMapResolution + this.xCoords[1]];
		this.heights[2] = array[this.zCoords[1] * heightMapResolution + this.xCoords[0]];
		// The samples and the query point all get the same +10 on y, so the offset cancels out in
		// the distance.
		this.samplePos[0].y = this.heights[0] * this.userExtrudeFactor + 10f;
		this.samplePos[1].y = this.heights[1] * this.userExtrudeFactor + 10f;
		this.samplePos[2].y = this.heights[2] * this.userExtrudeFactor + 10f;
		// In both branches the winding makes the plane's normal point down, so level samples at
		// height h give exactly h. Tilted samples give the perpendicular distance to the plane
		// rather than the vertical one.
		Plane plane = new Plane(this.samplePos[0], this.samplePos[1], this.samplePos[2]);
		Vector3 inPt = new Vector3(position.x, 10f, position.y);
		return plane.GetDistanceToPoint(inPt);
	}

	public void SetMaximumLODPosition(Vector3 pos)
	{
		this.maxLodPosition = pos;
	}

	/// <summary>
	/// Negative values are clamped to zero.
	/// </summary>
	public void SetLevelDetailFallofDistance(float value)
	{
		this.lastLevelFallofDistance = value;
		if (this.lastLevelFallofDistance < 0f)
		{
			this.lastLevelFallofDistance = 0f;
		}
	}

	public void SetHeightFallofDistance(float value)
	{
		// Stored squared, so 20 becomes 400.
		this.heightFallofDistance = value * value;
	}

	public override int GetGeometryType()
	{
		return 1;
	}

	public override Vector2 GetTexCoordScale()
	{
		Vector2 result = new Vector2(1f, 1f);
		return result;
	}

	public int GetPatchCount()
	{
		return this.patchCount;
	}

	/// <summary>
	/// Resets only the patch count; the arrays and sizes stay until Create overwrites them.
	/// </summary>
	private void Clear()
	{
		this.patchCount = 0;
	}
}
