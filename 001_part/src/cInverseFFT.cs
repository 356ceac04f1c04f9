/*
 * Runs a two-dimensional inverse FFT over a square complex grid whose side is a power of two, then
 * maps the real part into [0, 1]. Initialize fixes the resolution and allocates the real and
 * imaginary work arrays. SetSource hands over the spectrum, and Execute transforms it into those
 * arrays. Normalize then rescales the real part, which GetData and GetValue read. The spectrum is
 * treated as centred, so a checkerboard of signs is applied at the end.
 */
using UnityEngine;

public class cInverseFFT
{
	private ComplexF[] source;

	private float[] re;

	private float[] img;

	private int resolution;

	/// <summary>
	/// Largest absolute value Normalize has seen; it starts at -1 and only grows, so later
	/// automatic scales are never smaller than earlier ones.
	/// </summary>
	private float maximalValue;

	public cInverseFFT()
	{
		this.re = null;
		this.img = null;
		this.source = null;
		this.resolution = -1;
		this.maximalValue = -1f;
	}

	/// <summary>
	/// Doubles from 1 until it reaches the number, so 1, 2 and 64 pass while 0, 48 and negatives
	/// fail.
	/// </summary>
	private bool isPowerOf2(int number)
	{
		int num = 1;
		while (num < number)
		{
			num *= 2;
		}
		return num == number;
	}

	public float GetMaximalValue()
	{
		return this.maximalValue;
	}

	public bool Initialize(int resolutionIN)
	{
		if (!this.isPowerOf2(resolutionIN))
		{
			Debug.Break();
			return false;
		}
		this.resolution = resolutionIN;
		this.re = new float[this.resolution * this.resolution];
		if (this.re == null)
		{
			Debug.Break();
			return false;
		}
		this.img = new float[this.resolution * this.resolution];
		if (this.img == null)
		{
			Debug.Break();
			return false;
		}
		return true;
	}

	public bool SetSource(ComplexF[] sourceIN)
	{
		if (sourceIN == null)
		{
			Debug.Break();
			return false;
		}
		this.source = sourceIN;
		return true;
	}

	/// <summary>
	/// Reads the real part with x as the row, at index x * resolution + y.
	/// </summary>
	public float GetValue(int x, int y)
	{
		return this.re[x * this.resolution + y];
	}

	/// <summary>
	/// Needs Initialize and SetSource first, and the source must hold at least resolution squared
	/// entries in row-major order. No 1/N scaling is applied.
	/// </summary>
	public bool Execute()
	{
		if (this.re == null)
		{
			Debug.Break();
			return false;
		}
		// num and num3 both end as log2 of the resolution (6 for 64) and count the butterfly
		// stages along rows and along columns.
		int num = 0;
		int num2 = 1;
		while (num2 < this.resolution)
		{
			num2 *= 2;
			num++;
		}
		int num3 = 0;
		num2 = 1;
		while (num2 < this.resolution)
		{
			num2 *= 2;
			num3++;
		}
		this.resolution = 1 << num3;
		this.resolution = 1 << num;
		// Copies the source and breaks into the debugger on NaN; the next pass rewrites every row
		// except the last.
		for (int i = 0; i < this.resolution; i++)
		{
			for (int j = 0; j < this.resolution; j++)
			{
				if (float.IsNaN(this.source[this.resolution * i + j].Re) || float.IsNaN(this.source[this.resolution * i + j].Im))
				{
					Debug.Log("source values are NaN");
					Debug.Break();
				}
				this.re[this.resolution * i + j] = this.source[this.resolution * i + j].Re;
				this.img[this.resolution * i + j] = this.source[this.resolution * i + j].Im;
			}
		}
		int num4;
		// Reorders the rows of each column by bit reversal; for 8 rows, num4 runs 0, 4, 2, 6, 1,
		// 5, 3. Row resolution - 1 maps to itself, so the copy above already holds it.
		for (int k = 0; k < this.resolution; k++)
		{
			num4 = 0;
			for (int l = 0; l < this.resolution - 1; l++)
			{
				this.re[this.resolution * l + k] = this.source[this.resolution * num4 + k].Re;
				this.img[this.resolution * l + k] = this.source[this.resolution * num4 + k].Im;
				int num5 = this.resolution >> 1;
				while (num5 <= num4)
				{
					num4 -= num5;
					num5 >>= 1;
				}
				num4 += num5;
			}
		}
		// Bit reversal within each row; acting only when n < num4 swaps each pair once.
		for (int m = 0; m < this.resolution; m++)
		{
			float num6 = 0f;
			float num7 = 0f;
			num4 = 0;
			int n = 0;
			while (n < this.resolution - 1)
			{
				if (n < num4)
				{
					num6 = this.re[this.resolution * m + n];
					num7 = this.img[this.resolution * m + n];
					this.re[this.resolution * m + n] = this.re[this.resolution * m + num4];
					this.img[this.resolution * m + n] = this.img[this.resolution * m + num4];
					this.re[this.resolution * m + num4] = num6;
					this.img[this.resolution * m + num4] = num7;
				}
				int num5 = this.resolution >> 1;
				while (num5 <= num4)
				{
					num4 -= num5;
					num5 >>= 1;
				}
				num4 += num5;
				n++;
			}
		}
		// Radix-2 butterflies along each row. The twiddle (num13, num14) starts at 1 and is
		// rotated by (num8, num9), which starts at angle pi and is halved each stage through the
		// half-angle formulas. The positive sine gives the inverse direction.
		for (int n = 0; n < this.resolution; n++)
		{
			float num8 = -1f;
			float num9 = 0f;
			int num10 = 1;
			int num11 = 1;
			for (int num12 = 0; num12 < num; num12++)
			{
				num10 = num11;
				num11 <<= 1;
				float num13 = 1f;
				float num14 = 0f;
				for (int num15 = 0; num15 < num10; num15++)
				{
					int num16;
					for (int num17 = num15; num17 < this.resolution; num17 += num11)
					{
						num16 = num17 + num10;
						float num18 = num13 * this.re[this.resolution * n + num16] - num14 * this.img[this.resolution * n + num16];
						float num19 = num13 * this.img[this.resolution * n + num16] + num14 * this.re[this.resolution * n + num16];
						this.re[this.resolution * n + num16] = this.re[this.resolution * n + num17] - num18;
						this.img[this.resolution * n + num16] = this.img[this.resolution * n + num17] - num19;
						this.re[this.resolution * n + num17] = this.re[this.resolution * n + num17] + num18;
						this.img[this.resolution * n + num17] = this.img[this.resolution * n + num17] + num19;
					}
					float num20 = num13 * num8 - num14 * num9;
					num14 = num13 * num9 + num14 * num8;
					num13 = num20;
				}
				num9 = Mathf.Sqrt((1f - num8) / 2f);
				num8 = Mathf.Sqrt((1f + num8) / 2f);
			}
		}
		// The same butterflies down each column, using num3 stages.
		for (int n = 0; n < this.resolution; n++)
		{
			float num21 = -1f;
			float num22 = 0f;
			int num23 = 1;
			int num24 = 1;
			for (int num25 = 0; num25 < num3; num25++)
			{
				num23 = num24;
				num24 <<= 1;
				float num26 = 1f;
				float num27 = 0f;
				for (int num28 = 0; num28 < num23; num28++)
				{
					int num29;
					for (int num30 = num28; num30 < this.resolution; num30 += num24)
					{
						num29 = num30 + num23;
						float num31 = num26 * this.re[this.resolution * num29 + n] - num27 * this.img[this.resolution * num29 + n];
						float num32 = num26 * this.img[this.resolution * num29 + n] + num27 * this.re[this.resolution * num29 + n];
						this.re[this.resolution * num29 + n] = this.re[this.resolution * num30 + n] - num31;
						this.img[this.resolution * num29 + n] = this.img[this.resolution * num30 + n] - num32;
						this.re[this.resolution * num30 + n] = this.re[this.resolution * num30 + n] + num31;
						this.img[this.resolution * num30 + n] = this.img[this.resolution * num30 + n] + num32;
					}
					float num33 = num26 * num21 - num27 * num22;
					num27 = num26 * num22 + num27 * num21;
					num26 = num33;
				}
				num22 = Mathf.Sqrt((1f - num21) / 2f);
				num21 = Mathf.Sqrt((1f + num21) / 2f);
			}
		}
		// Multiplies by (-1)^(row + column), matching a spectrum whose zero frequency sits at the
		// grid centre.
		for (int n = 0; n < this.resolution; n++)
		{
			for (int num34 = 0; num34 < this.resolution; num34++)
			{
				if ((n + num34 & 1) == 1)
				{
					this.re[n * this.resolution + num34] *= -1f;
				}
				else
				{
					this.re[n * this.resolution + num34] *= 1f;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A scale of 0 uses the largest absolute value seen so far plus a small epsilon, which keeps
	/// the divide finite on an all-zero field. Any other scale is used as given.
	/// </summary>
	public bool Normalize(float userDefinedScale)
	{
		if (this.re == null)
		{
			Debug.Break();
			return false;
		}
		float num = 0f;
		if (userDefinedScale == 0f)
		{
			float num2 = float.PositiveInfinity;
			float num3 = float.NegativeInfinity;
			float num4 = this.maximalValue;
			for (int i = 0; i < this.resolution * this.resolution; i++)
			{
				if (num2 > this.re[i])
				{
					num2 = this.re[i];
				}
				if (num3 < this.re[i])
				{
					num3 = this.re[i];
				}
			}
			num2 = Mathf.Abs(num2);
			num3 = Mathf.Abs(num3);
			if (num2 > num3)
			{
				num4 = num2;
			}
			else
			{
				num4 = num3;
			}
			if (num4 > this.maximalValue)
			{
				this.maximalValue = num4;
			}
			num = this.maximalValue + 1E-06f;
		}
		else
		{
			num = userDefinedScale;
		}
		for (int j = 0; j < this.resolution; j++)
		{
			for (int k = 0; k < this.resolution; k++)
			{
				int num5 = j * this.resolution + k;
				// Maps [-scale, scale] onto [0, 1], so with scale 2 the value -1 becomes 0.25.
				// Values outside that range are clamped after a debug break.
				this.re[num5] = (this.re[num5] + num) / (num * 2f);
				if (this.re[num5] < 0f)
				{
					Debug.Log("re kleiner 0");
					Debug.Break();
					this.re[num5] = 0f;
				}
				if (this.re[num5] > 1f)
				{
					Debug.Log("re größer 1");
					Debug.Break();
					this.re[num5] = 1f;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the work array itself, so the next Execute or Normalize changes what the caller
	/// holds.
	/// </summary>
	public float[] GetData()
	{
		return this.re;
	}

	public int GetFFTResolution()
	{
		return this.resolution;
	}
}
