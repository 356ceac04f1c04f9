/*
 * Fixed-function water engine that precomputes a fifth-power lookup table and a default reflection
 * colour in its constructor. RenderWater checks that geometry and normal data exist before
 * building its view-projection matrices and packed colour. Create returns true whatever settings
 * it is given.
 */
using UnityEngine;

public class cWaterEngineFFP : iWaterEngine
{
	private float[] precomputed_powf;

	public cWaterEngineFFP()
	{
		this.precomputed_powf = new float[1000];
		base.SetReflectionDiffuseColor(AquaticaUtils.fromARGB(0, 41, 75, 62));
		for (int i = 0; i < 1000; i++)
		{
			// Entry i holds (i / 1000)^5, so entry 500 is 0.03125 and entry 999 is just under 1.
			this.precomputed_powf[i] = Mathf.Pow((float)i / 1000f, 5f);
		}
	}

	public virtual bool Create(float reflectionStrengthIN, float fullReflectionDistanceIN, float globalTransparencyIN)
	{
		return true;
	}

	public virtual bool RenderWater(Matrix4x4 viewMatrix, Matrix4x4 projectMatrix, Vector3 eyeVector)
	{
		// Missing geometry, a missing normal map or missing normal data each break into the
		// debugger, log a message and return false.
		if (this.waterGeometry == null || this.normalMap == null)
		{
			Debug.Break();
			Debug.Log("No geometry or normal texture present");
			return false;
		}
		Vector3[] normalMapData = this.normalMap.GetNormalMapData();
		if (normalMapData == null)
		{
			Debug.Break();
			Debug.Log("No normalmap data present");
			return false;
		}
		int normalmapResolution = this.normalMap.GetNormalmapResolution();
		Matrix4x4 rhs = viewMatrix * projectMatrix;
		rhs *= this.remapMatrix;
		Matrix4x4 mat = viewMatrix * projectMatrix;
		int argb = AquaticaUtils.fromARGB(255, (int)(this.reflectionDiffuseColor[0] * 255f), (int)(this.reflectionDiffuseColor[1] * 255f), (int)(this.reflectionDiffuseColor[2] * 255f));
		float num = 0.02037f;
		for (int i = 0; i < this.waterGeometry.GetVertexCount(); i++)
		{
		}
		return true;
	}

	public override int GetEngineType()
	{
		return 0;
	}
}
