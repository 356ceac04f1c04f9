/*
 * Abstract normal map contract: generation, texture output, raw vector data, an amplitude setting,
 * and type and resolution queries.
 */
using UnityEngine;

public abstract class iNormalmap
{
	public abstract bool GenerateNormalmap();

	public abstract bool WriteDataToTexture(bool writeToFile);

	public abstract Vector3[] GetNormalMapData();

	public abstract void SetAmplitude(float value);

	public abstract int GetNormalMapType();

	public abstract int GetNormalmapResolution();
}
