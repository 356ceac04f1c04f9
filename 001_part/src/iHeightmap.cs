/*
 * Abstract heightmap contract: raw float data at one resolution, a texture copy, updates by a time
 * delta, and type and texture format queries.
 */
using UnityEngine;

public abstract class iHeightmap
{
	public abstract Texture2D GetHeightMapTexture();

	public abstract float[] GetHeightMapData();

	public abstract int GetHeightMapResolution();

	public abstract bool WriteDataToTexture(bool writeToFile);

	public abstract bool Update(float delta);

	public abstract int GetHeightMapType();

	public abstract TextureFormat GetTextureFormatType();
}
