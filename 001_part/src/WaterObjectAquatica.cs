using UnityEngine;

/// <summary>
/// The water surface on "WaterObject": an FFT heightmap, its normal map and the patch grid over the
/// 3200 x 3200 world that the boats query. All three are built in Awake, so the grid can be queried
/// from any Start.
/// </summary>
public class WaterObjectAquatica : MonoBehaviour
{
	// The extrusion starts from this value in Awake; after that only setWaveHeight sets it, and the
	// GUI keeps here the height it last placed the player for.
	public float waveHeight = 0f;

	public float updateFactor = 1f;

	public float foamStartHeight = 0f;

	public Color sunLightColor = Color.white;

	private cFFTHeightMap heightmap;

	private cNormalmapFFT normalmap;

	private cGeoMipMapGrid waterGrid;

	private float waterTime;

	private int heightmapResolution = 32;

	private int spectrumGridResolution = 2;

	private int patchCount = 32;

	private int level0Tesselation = 16;

	private Vector2 tiling;

	private void Awake()
	{
		this.heightmap = new cFFTHeightMap();
		this.normalmap = new cNormalmapFFT();
		this.waterGrid = new cGeoMipMapGrid();
		this.waterGrid.Create(3200f, 3200f, this.patchCount, this.patchCount, this.level0Tesselation);
		// One heightmap texel per level-0 vertex: 32 patches of 16 cells over 32 texels give 16
		// repeats of the map across the world, one every 200 units.
		this.tiling = new Vector2((float)(this.patchCount * this.level0Tesselation) / (float)this.heightmapResolution, (float)(this.patchCount * this.level0Tesselation) / (float)this.heightmapResolution);
		this.waterTime = 0f;
		// A heading of 0 blows along +X, as in PlayStateGUI.
		this.Create(new Vector2(1f, 0f));
		this.setWaveHeight(this.waveHeight);
	}

	/// <summary>
	/// Rebuilds the spectrum for the wind direction and brings both maps up to the current time.
	/// The grid object stays the same, so references to it held elsewhere remain valid.
	/// </summary>
	public bool Create(Vector2 windDir)
	{
		if (!this.heightmap.Create(this.heightmapResolution, this.spectrumGridResolution, windDir))
		{
			Debug.Break();
			return false;
		}
		if (!this.normalmap.Create(this.heightmap))
		{
			Debug.Break();
			return false;
		}
		this.heightmap.Update(this.waterTime);
		this.normalmap.GenerateNormalmap();
		return true;
	}

	public cGeoMipMapGrid getWaterGrid()
	{
		return this.waterGrid;
	}

	public void setWaveHeight(float height)
	{
		this.waterGrid.ExtrudeVertices(this.heightmap, this.normalmap, height, this.tiling);
	}

	public void setUpdateFactor(float factor)
	{
		this.updateFactor = factor;
	}

	private void Update()
	{
		// Heightmap Update takes the accumulated time, not the frame's delta.
		this.waterTime += Time.deltaTime * this.updateFactor;
		this.heightmap.Update(this.waterTime);
		this.normalmap.GenerateNormalmap();
	}
}
