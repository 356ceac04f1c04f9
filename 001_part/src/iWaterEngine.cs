/*
 * Abstract base for a water renderer that holds its normal map, grid geometry, reflection and
 * refraction render textures, and tunable effect settings. Subclasses report their kind through
 * GetEngineType and set initialized, which starts false. Handles stay null until a caller passes
 * them to the setters.
 */
using UnityEngine;

public abstract class iWaterEngine
{
	protected bool initialized;
	// The handle for the water normalmap object
	protected iNormalmap normalMap; 
	// The handle for the water renderable grid
	protected iWaterGeometry waterGeometry;
	// The handle to the scene reflection 
	protected RenderTexture reflectionTexture; 
	// The handle to the scene refraction texture 
	protected RenderTexture refractionTexture;
	// reflection texture remap matrix
	protected Matrix4x4 remapMatrix;
	// Effect configuration variables. Modify at run-time 
	protected float reflectionStrength;
	protected float fullReflectionDistance;
	protected float globalTransparency;
	protected float[] reflectionDiffuseColor = new float[4];

	abstract public int GetEngineType();

	public iWaterEngine()
	{
		normalMap = null;
		waterGeometry = null;
		reflectionTexture = null;
		refractionTexture = null;

		// The matrix is written row by row with the translation in the bottom row. For a row
		// vector (x, y, z, w) it gives x' = 0.5x + 0.5w and y' = -0.5y + 0.5w, so the range -1..1
		// becomes 0..1 with y flipped.
		remapMatrix[0, 0] =  0.5f; remapMatrix[0, 1] =  0.0f; remapMatrix[0, 2] = 0.0f; remapMatrix[0, 3] = 0.0f; 
		remapMatrix[1, 0] =  0.0f; remapMatrix[1, 1] = -0.5f; remapMatrix[1, 2] = 0.0f; remapMatrix[1, 3] = 0.0f; 
		remapMatrix[2, 0] =  0.0f; remapMatrix[2, 1] =  0.0f; remapMatrix[2, 2] = 1.0f; remapMatrix[2, 3] = 0.0f; 
		remapMatrix[3, 0] =  0.5f; remapMatrix[3, 1] =  0.5f; remapMatrix[3, 2] = 0.0f; remapMatrix[3, 3] = 1.0f; 

		// Default effect configuration values
		reflectionStrength = 0.1f;
		fullReflectionDistance = 1.0f;
		globalTransparency = 0.1f;
		SetReflectionDiffuseColor(AquaticaUtils.fromARGB(0, 41, 75, 62));
		initialized = false;
	}

	public void SetReflectionTexture(RenderTexture reflTex){
		this.reflectionTexture = reflTex;
	}
	
	public void SetRefractionTexture(RenderTexture refrTex){
		this.refractionTexture = refrTex;
	} 

	public void SetNormalmap(iNormalmap nm){
		this.normalMap = nm;
	}

	public void SetGeometry(iWaterGeometry wg){
		this.waterGeometry = wg;
	}

	public void SetReflectionStrength(float val){
		this.reflectionStrength = val;
	}

	/// <summary>
	/// Stores the square of the given distance: 3 becomes 9, and -3 also becomes 9. The constructor
	/// default of 1.0 is already its own square.
	/// </summary>
	public void SetFullReflectionDistance(float val){
		// Pre-compute
		this.fullReflectionDistance = Mathf.Pow(val, 2f);
	}

	public void SetGlobalTransparency(float val){
		this.globalTransparency = val;
	}

	/// <summary>
	/// Puts the top byte in slot 3 and the lower three bytes in slots 0, 1 and 2, then divides each
	/// slot by 255. For example, 0x80FF0000 gives 1, 0, 0 and about 0.5.
	/// </summary>
	public void SetReflectionDiffuseColor(int color){
		this.reflectionDiffuseColor[3] = (color >> 24 & 255);
		this.reflectionDiffuseColor[0] = (color >> 16 & 255);
		this.reflectionDiffuseColor[1] = (color >> 8 & 255);
		this.reflectionDiffuseColor[2] = (color & 255);

		int i;
		for(i=0;i<4;i++){
			this.reflectionDiffuseColor[i] /= 255f;
		}
	}

	public bool isInitialized(){
		return initialized;
	}
}
