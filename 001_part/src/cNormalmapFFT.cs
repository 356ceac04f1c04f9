/*
 * Builds a normal map from the Fourier spectrum of an FFT heightmap. It turns the spectrum into x
 * and z slope spectra, runs an inverse FFT on each, and combines the two slopes into unit normals.
 * Create must run first: it takes the heightmap, sizes every buffer to that heightmap's resolution
 * and sets up the two transforms. GenerateNormalmap then fills normalmapData and copies it into
 * normalmapTexture; the grid reads normalmapData with y and z swapped.
 */
using System;
using UnityEngine;

public class cNormalmapFFT : iNormalmap
{
	private int resolution;

	public Texture2D normalmapTexture;

	private float amplitude;

	private Vector3[] normalmapData;

	private Color[] normalmapColors;

	private Color currentColor;

	private cFFTHeightMap heightmap;

	private cInverseFFT x_fft;

	private cInverseFFT z_fft;

	private ComplexF[] x_slope;

	private ComplexF[] z_slope;

	/// <summary>
	/// Amplitude starts at 1, and the buffers stay null until Create runs.
	/// </summary>
	public cNormalmapFFT()
	{
		this.normalmapTexture = null;
		this.normalmapData = null;
		this.amplitude = 1f;
		this.heightmap = null;
		this.x_slope = null;
		this.z_slope = null;
	}

	public Texture2D GetNormalMapTexture()
	{
		return this.normalmapTexture;
	}

	public override bool GenerateNormalmap()
	{
		if (this.heightmap.GetFourierHeightMapData() == null)
		{
			Debug.Break();
			return false;
		}
		ComplexF[] fourierHeightMapData = this.heightmap.GetFourierHeightMapData();
		for (int i = 0; i < this.resolution; i++)
		{
			// Centred wave number for row i, equal to (i - resolution / 2) * pi / grid resolution.
			// With 64 rows, row 0 gives -32 * pi / gridResolution and row 32 gives 0.
			float num = ((float)(-(float)this.resolution) * 0.5f + (float)i) * (3.14159274f / this.heightmap.GetGridResolution());
			for (int j = 0; j < this.resolution; j++)
			{
				float num2 = ((float)(-(float)this.resolution) * 0.5f + (float)j) * (3.14159274f / this.heightmap.GetGridResolution());
				ComplexF complexF = fourierHeightMapData[i * this.resolution + j];
				// Multiplying by i times the wave number gives the slope spectrum for this axis; the
				// sign matches the inverse FFT's, so the normals lean downhill.
				float re = complexF.Im * num;
				float im = -complexF.Re * num;
				this.x_slope[i * this.resolution + j].Re = re;
				this.x_slope[i * this.resolution + j].Im = im;
				re = complexF.Im * num2;
				im = -complexF.Re * num2;
				this.z_slope[i * this.resolution + j].Re = re;
				this.z_slope[i * this.resolution + j].Im = im;
			}
		}
		// Each transform has its own slope source and its own result arrays, so neither overwrites
		// the other.
		if (!this.x_fft.SetSource(this.x_slope))
		{
			Debug.Break();
			return false;
		}
		if (!this.z_fft.SetSource(this.z_slope))
		{
			Debug.Break();
			return false;
		}
		if (!this.x_fft.Execute())
		{
			Debug.Break();
			return false;
		}
		if (!this.z_fft.Execute())
		{
			Debug.Break();
			return false;
		}
		float[] data = this.x_fft.GetData();
		float[] data2 = this.z_fft.GetData();
		for (int k = 0; k < this.resolution; k++)
		{
			for (int l = 0; l < this.resolution; l++)
			{
				// The z slope goes to x and the x slope to y, both scaled by the amplitude, with z = 1
				// as up; this matches swappedNormal in the grid.
				this.normalmapData[k * this.resolution + l].x = data2[k * this.resolution + l] * this.amplitude;
				this.normalmapData[k * this.resolution + l].y = data[k * this.resolution + l] * this.amplitude;
				this.normalmapData[k * this.resolution + l].z = 1f;
				// Amplitude scales only x and y before normalizing, so a larger value tilts
				// normals further. Slopes 0.5 and 0 at amplitude 2 give (1, 0, 1), which
				// normalizes to about (0.71, 0, 0.71).
				this.normalmapData[k * this.resolution + l].Normalize();
			}
		}
		this.WriteDataToTexture(false);
		return true;
	}

	public override bool WriteDataToTexture(bool writeToFile)
	{
		// The texture is created once, at the resolution of the first call, and reused after that.
		if (this.normalmapTexture == null)
		{
			this.normalmapTexture = new Texture2D(this.resolution, this.resolution, TextureFormat.ARGB32, false);
		}
		for (int i = 0; i < this.resolution; i++)
		{
			for (int j = 0; j < this.resolution; j++)
			{
				// Each component in [-1, 1] maps to 1..255 through x * 127 + 128 (1 gives 255 and
				// 0 gives 128), then is divided by 255 for the colour.
				int num = (int)(this.normalmapData[i * this.resolution + j].x * 127f + 128f);
				int num2 = (int)(this.normalmapData[i * this.resolution + j].y * 127f + 128f);
				int num3 = (int)(this.normalmapData[i * this.resolution + j].z * 127f + 128f);
				this.currentColor.r = (float)num / 255f;
				this.currentColor.g = (float)num2 / 255f;
				this.currentColor.b = (float)num3 / 255f;
				this.normalmapColors[i * this.resolution + j] = this.currentColor;
			}
		}
		this.normalmapTexture.SetPixels(this.normalmapColors);
		this.normalmapTexture.Apply();
		return true;
	}

	public override Vector3[] GetNormalMapData()
	{
		return this.normalmapData;
	}

	public override int GetNormalmapResolution()
	{
		return this.resolution;
	}

	public override void SetAmplitude(float value)
	{
		this.amplitude = value;
	}

	/// <summary>
	/// This is an explicit cast, so a heightmap of another type throws InvalidCastException, while
	/// null fails with a debug break.
	/// </summary>
	public bool Create(iHeightmap heightmapIN)
	{
		this.heightmap = (cFFTHeightMap)heightmapIN;
		if (this.heightmap == null)
		{
			Debug.Break();
			return false;
		}
		this.resolution = this.heightmap.GetHeightMapResolution();
		this.normalmapColors = new Color[this.resolution * this.resolution];
		if (this.resolution == -1)
		{
			Debug.Break();
			return false;
		}
		this.normalmapData = new Vector3[this.resolution * this.resolution];
		this.x_slope = new ComplexF[this.resolution * this.resolution];
		this.z_slope = new ComplexF[this.resolution * this.resolution];
		this.x_fft = new cInverseFFT();
		this.z_fft = new cInverseFFT();
		// Both transforms take the heightmap resolution, which must be a power of two for
		// Initialize to succeed.
		this.x_fft.Initialize(this.resolution);
		this.z_fft.Initialize(this.resolution);
		return true;
	}

	public override int GetNormalMapType()
	{
		return 0;
	}
}
