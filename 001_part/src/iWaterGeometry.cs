/*
 * Declares two vertex layouts and the abstract interface for a renderable water grid.
 * Implementations extrude their vertices from a heightmap and normal map, translate the grid,
 * answer height queries, and report counts, type and texture-coordinate scale.
 */
using UnityEngine;

struct sWaterGeometryVertex
{
	// http://developer.download.nvidia.com/NVISION2008/NVISION_0416_i_know_why_my_life_is_so_beautiful.pdf
	// http://forum.unity3d.com/viewtopic.php?t=31012
	public Vector3 pos;
	public float u;
	public float v;

	private void Assign(float uIN, float vIN, Vector3 posIN)
	{
		this.u = uIN;
		this.v = vIN;
		this.pos = posIN;
	}
};

/// <summary>
/// Per-vertex data for a second stream: three coordinates plus a packed int diffuse value.
/// </summary>
struct sWaterGeometryVertex_stream2
{
	public float u;
	public float v;
	public float w;
	public int diffuse;

	private void Assign(float uIN, float vIN, int diffuseIN){
		this.u = uIN;
		this.v = vIN;
		this.diffuse = diffuseIN;
	}
};

public abstract class iWaterGeometry
{
	protected iWaterGeometry()
	{}

	abstract public bool ExtrudeVertices(iHeightmap heightmap, iNormalmap normalmap, float extrudeFactor);

	abstract public bool ExtrudeVertices(iHeightmap heightmap, iNormalmap normalmap, float extrudeFactor, Vector2 tiling);

	abstract public int GetVertexCount();

	abstract public int GetTriangleCount();

	abstract public void TranslateGrid(Vector3 translationVector);

	abstract public float GetHeightAtPosition(Vector2 position);

	// Implement this if touching GetDrawIndexedPrimitive calls.
	virtual public int GetDrawIndexedPrimitiveCallCount(){
		return 1;
	}

	abstract public int GetGeometryType();

	abstract public Vector2 GetTexCoordScale();
}
