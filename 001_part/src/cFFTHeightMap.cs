/*
 * Builds a wind-driven heightmap with an inverse FFT. Create fills a random initial spectrum h0
 * from a directional Phillips-type spectrum and stores each wave's angular frequency. Update then
 * advances every coefficient to a time, pairs it with its mirrored entry, runs cInverseFFT,
 * normalizes and writes the heights into a grey ARGB32 texture. Create must succeed before Update,
 * which otherwise pauses and returns false. Amplitude and kwPower are read only inside Create, so
 * changing them takes effect only after Create runs again.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class cFFTHeightMap : iHeightmap
{
	private float GetPhillipsSpectrum(Vector2 waveVector, Vector2 wind, float kwPower_)
	{
		float num = waveVector.magnitude;
		// Wave vectors shorter than 0.1, including the zero-frequency centre, get no energy, which
		// also avoids dividing by |k|^4 near zero.
		if (num < 0.1f)
		{
			return 0f;
		}
		float magnitude = wind.magnitude;
		// L = V^2 / g, the largest wave the wind raises; a wind magnitude of 10 gives about 10.19.
		float num2 = Mathf.Pow(magnitude, 2f) / 9.81f;
		float num3 = Vector2.Dot(waveVector, wind);
		// Mathf.Sign returns 1 for zero, so a wave exactly perpendicular to the wind gets +1e-6.
		if (Mathf.Abs(num3) < 1E-06f)
		{
			num3 = 1E-06f * Mathf.Sign(num3);
		}
		// amplitude * exp(-1/(kL)^2) / k^4 * (-k.w / (|k||w|))^kwPower; with the default even
		// power 6 the sign of the alignment term cancels, while a fractional power of a negative
		// base gives NaN.
		float num4 = this.amplitude * (Mathf.Exp(-1f / Mathf.Pow(num * num2, 2f)) / Mathf.Pow(num, 4f)) * Mathf.Pow(-num3 / (num * magnitude), kwPower_);
		if (float.IsNaN(num4))
		{
			Debug.Log(string.Concat(new object[]
			{
				"ret was nan, first term is ",
				-num3 / (num * magnitude),
				", second term is",
				kwPower_
			}));
			Debug.Break();
		}
		if (num4 < 0f)
		{
			num4 *= -1f;
			Debug.Log("ret = negative");
			Debug.Break();
		}
		// A value above L is only logged and paused on; it is still returned.
		if (num4 > num2)
		{
			Debug.Log("ret is greater than l");
			Debug.Break();
		}
		return num4;
	}

	private float GetGaussianRandomFloat()
	{
		// Uniform in [-1, 1]; the spread is not Gaussian.
		float result = Random.Range(-1f, 1f);
		return result;
	}

	private float uniform_deviate()
	{
		int num = 32767;
		// Random.value scaled by 32767/32768, so the later phase stays below a full turn of 2 pi.
		float result = (float)num * Random.value * (1f / (float)(num + 1));
		return result;
	}

	/// <summary>
	/// Allocates the buffers for a resolution by resolution spectrum (a power of two) and fills it
	/// for the given wind. Calling it again rebuilds everything, so the FFT's maximal value starts
	/// over too.
	/// </summary>
	public bool Create(int resolutionIN, int gridResolutionIN, Vector2 windDirectionIN)
	{
		// gridResolution divides pi below, so zero or negative values are rejected.
		if (gridResolutionIN <= 0)
		{
			Debug.Break();
			return false;
		}
		this.fft = new cInverseFFT();
		if (!this.fft.Initialize(resolutionIN))
		{
			Debug.Break();
			return false;
		}
		this.resolution = resolutionIN;
		this.gridResolution = gridResolutionIN;
		this.windDirection = windDirectionIN;
		this.initialWaves = new ComplexF[this.resolution * this.resolution];
		this.currentWaves = new ComplexF[this.resolution * this.resolution];
		this.angularFrequencies = new float[this.resolution * this.resolution];
		this.heightmapColors = new Color[this.resolution * this.resolution];
		this.texture = new Texture2D(this.resolution, this.resolution, this.textureFormat, false);
		for (int i = 0; i < this.resolution; i++)
		{
			// Rows run along z and columns along x; index resolution/2 is zero frequency, as in
			// cNormalmapFFT.
			float num = ((float)(-(float)this.resolution) * 0.5f + (float)i) * (3.14159274f / (float)this.gridResolution);
			for (int j = 0; j < this.resolution; j++)
			{
				// With resolution 64 and gridResolution 64, column 0 gives -32 * pi / 64 = -pi/2
				// and column 32 gives 0.
				float num2 = ((float)(-(float)this.resolution) * 0.5f + (float)j) * (3.14159274f / (float)this.gridResolution);
				Vector2 waveVector = new Vector2(num2, num);
				// A random amplitude of sqrt(P/2) and a random phase give h0 for this wave vector.
				float num3 = this.GetGaussianRandomFloat() * Mathf.Sqrt(this.GetPhillipsSpectrum(waveVector, this.windDirection, this.kwPower) * 0.5f);
				float num4 = this.uniform_deviate() * 2f * 3.14159274f;
				this.initialWaves[i * this.resolution + j].Re = num3 * Mathf.Cos(num4);
				this.initialWaves[i * this.resolution + j].Im = num3 * Mathf.Sin(num4);
				// Deep-water dispersion: w = sqrt(g * |k|).
				this.angularFrequencies[i * this.resolution + j] = Mathf.Sqrt(9.81f * waveVector.magnitude);
			}
		}
		return true;
	}

	public override Texture2D GetHeightMapTexture()
	{
		return this.texture;
	}

	public override float[] GetHeightMapData()
	{
		return this.fft.GetData();
	}

	public override int GetHeightMapResolution()
	{
		return this.resolution;
	}

	public override bool Update(float _delta)
	{
		if (this.currentWaves == null || this.initialWaves == null || this.angularFrequencies == null)
		{
			Debug.Break();
			return false;
		}
		// Phase time is _delta plus 10000; nothing accumulates time here, so _delta acts as the
		// absolute t.
		float num = _delta + 10000f;
		int i = 0;
		for (int j = 0; j < this.resolution; j++)
		{
			for (int k = 0; k < this.resolution; k++)
			{
				ComplexF complexF = this.initialWaves[j * this.resolution + k];
				// Index (resolution-1-j, resolution-1-k) serves as the -k partner; for resolution
				// 8, cell (1,2) pairs with (6,5).
				ComplexF complexF2 = this.initialWaves[(this.resolution - 1 - j) * this.resolution + (this.resolution - 1 - k)];
				float num2 = this.angularFrequencies[j * this.resolution + k] * num;
				float num3 = Mathf.Cos(num2);
				float num4 = Mathf.Sin(num2);
				float num5 = Mathf.Cos(-num2);
				float num6 = Mathf.Sin(-num2);
				// h = h0(k) e^(iwt) + conj(h0(-k)) e^(-iwt); the conjugate is formed by negating
				// the partner's Im.
				float re = complexF.Re * num3 - complexF.Im * num4 + complexF2.Re * num5 - -complexF2.Im * num6;
				float im = complexF.Re * num4 + complexF.Im * num3 + complexF2.Re * num6 + -complexF2.Im * num5;
				this.currentWaves[j * this.resolution + k].Re = re;
				this.currentWaves[j * this.resolution + k].Im = im;
				i++;
			}
		}
		// Source, execute, then normalize must run in this order; any failure pauses and returns
		// before the texture changes.
		if (!this.fft.SetSource(this.currentWaves))
		{
			Debug.Break();
			return false;
		}
		if (!this.fft.Execute())
		{
			Debug.Break();
			return false;
		}
		if (!this.fft.Normalize(0f))
		{
			Debug.Break();
			return false;
		}
		this.WriteDataToTexture(false);
		return true;
	}

	public override bool WriteDataToTexture(bool writeToFile)
	{
		// The format is fixed at ARGB32 in this class, so the false branch is not reached here.
		if (this.textureFormat == TextureFormat.ARGB32)
		{
			float[] data = this.fft.GetData();
			for (int i = 0; i < this.resolution; i++)
			{
				for (int j = 0; j < this.resolution; j++)
				{
					int num = (int)(data[i * this.resolution + j] * 255f);
					if (num < 0)
					{
						num = 0;
					}
					if (num > 255)
					{
						num = 255;
					}
					// The same height goes into r, g and b; alpha is never set and keeps
					// currentColor's default of 0.
					this.currentColor.r = data[i * this.resolution + j];
					this.currentColor.g = data[i * this.resolution + j];
					this.currentColor.b = data[i * this.resolution + j];
					this.heightmapColors[i * this.resolution + j] = this.currentColor;
				}
			}
			// Apply uploads the pixels set above to the GPU texture.
			this.texture.SetPixels(this.heightmapColors);
			this.texture.Apply();
			return true;
		}
		return false;
	}

	public override int GetHeightMapType()
	{
		return 0;
	}

	public override TextureFormat GetTextureFormatType()
	{
		return TextureFormat.ARGB32;
	}

	public void SetKWPower(float value)
	{
        kwPower = value;
    }

    /// <summary>
    /// The live array, overwritten in place by each Update.
    /// </summary>
    public ComplexF[] GetFourierHeightMapData()
	{
		return this.currentWaves;
	}

	public int GetGridResolution()
	{
		return this.gridResolution;
	}

	public void SetAmplitude(float value)
	{
        this.amplitude = value;
        // Negative values become 0.0001; zero is kept.
        if (this.amplitude < 0f)
		{
			this.amplitude = 0.0001f;
		}
	}

	public void SetHeightmapNormalizationFactor(float normalizationFactorIN)
	{
		this.normalizationFactor = normalizationFactorIN;
	}

	public cInverseFFT GetInverseFFT()
	{
		return this.fft;
	}

    /// <summary>
    /// Stays -1 until Create succeeds.
    /// </summary>
    private int resolution = -1;

    private int gridResolution;

    private Vector2 windDirection;

    private ComplexF[] initialWaves = null;

    private ComplexF[] currentWaves = null;

    private float[] angularFrequencies = null;

    private float kwPower = 6f;

    private cInverseFFT fft;

    public Texture2D texture = null;

    private Color[] heightmapColors;

    private Color currentColor;

    private float amplitude = 0.0001f;

    private float normalizationFactor = 1f;

    private TextureFormat textureFormat = TextureFormat.ARGB32;
}
