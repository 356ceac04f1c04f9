/*
 * Tests for the complex square root and power on float and double values, and for the inverse FFT
 * class. In the FFT tests a single non-zero spectrum entry must give either a constant grid or one
 * cosine. `Initialize` must refuse sizes 12 and 0, and `Normalize` must map values into 0..1. The
 * `Transform` helper fixes the call order the class is used in: `Initialize`, then `SetSource`,
 * then `Execute`, then read the data.
 */
using System;
using Xunit;

// The FFT rules the water rests on.
public class WaterMathTests
{
	[Fact]
	public void ComplexRootsAndPowersTakeThePrincipalBranch()
	{
		// The result is 2 + i, because (2 + i)² = 4 − 1 + 4i = 3 + 4i.
		ComplexF r = ComplexMath.Sqrt(new ComplexF { Re = 3f, Im = 4f });
		Assert.Equal(2f, r.Re, 5);
		Assert.Equal(1f, r.Im, 5);
		// The principal root of −4 is +2i, not −2i.
		Complex n = ComplexMath.Sqrt(new Complex { Re = -4, Im = 0 });
		Assert.Equal(0.0, n.Re, 9);
		Assert.Equal(2.0, n.Im, 9);
		// For 3 − 4i the root is 2 − i, so its imaginary part takes the sign of the input's.
		Complex m = ComplexMath.Sqrt(new Complex { Re = 3, Im = -4 });
		Assert.Equal(-1.0, m.Im, 9);

		// i raised to 2 is −1 + 0i.
		ComplexF p = ComplexMath.Pow(new ComplexF { Re = 0f, Im = 1f }, 2.0);
		Assert.Equal(-1f, p.Re, 5);
		Assert.Equal(0f, p.Im, 5);
		// (1 + i)² = 2i, and 2i·(1 + i) = −2 + 2i.
		Complex q = ComplexMath.Pow(new Complex { Re = 1, Im = 1 }, 3.0);
		Assert.Equal(-2.0, q.Re, 9);
		Assert.Equal(2.0, q.Im, 9);
	}
}

public class InverseFftTests
{
	const int N = 8;

	static cInverseFFT Transform(int kx, int ky, float amplitude)
	{
		ComplexF[] spectrum = new ComplexF[N * N];
		// Entries are indexed as kx·N + ky, so the centre (4, 4) of the 8×8 grid is entry 36.
		spectrum[kx * N + ky].Re = amplitude;
		cInverseFFT fft = new cInverseFFT();
		Assert.True(fft.Initialize(N));
		fft.SetSource(spectrum);
		Assert.True(fft.Execute());
		return fft;
	}

	[Fact]
	public void OneWaveVectorOfTheCentredSpectrumGivesOneCosineAlongItsAxis()
	{
		// The zero frequency sits at N/2: it gives its amplitude everywhere.
		cInverseFFT dc = Transform(N / 2, N / 2, 1f);
		Assert.All(dc.GetData(), v => Assert.Equal(1f, v, 4));

		// One step from the centre along x: one period over the grid along x, constant along y.
		cInverseFFT wave = Transform(N / 2 + 1, N / 2, 1f);
		for (int x = 0; x < N; x++)
		{
			// Scaling by the value at the origin checks only the shape of the wave, not the
			// transform's overall gain.
			float expected = wave.GetValue(0, 0) * (float)Math.Cos(2 * Math.PI * x / N);
			for (int y = 0; y < N; y++) Assert.Equal(expected, wave.GetValue(x, y), 4);
		}
		Assert.False(cInverseFFTAcceptsNonPowerOfTwo());
	}

	/// <summary>
	/// 12 is not a power of two and 0 is no grid at all, so the test needs both calls to return
	/// false.
	/// </summary>
	static bool cInverseFFTAcceptsNonPowerOfTwo() { return new cInverseFFT().Initialize(12) || new cInverseFFT().Initialize(0); }

	[Fact]
	public void NormalizeMapsTheScaleRangeOntoZeroToOneAndKeepsTheLargestScaleSeen()
	{
		cInverseFFT fixedScale = Transform(N / 2 + 1, N / 2, 1f);
		float before = fixedScale.GetValue(1, 0);
		fixedScale.Normalize(2f);
		// With scale 2 each value v becomes (v + 2) / 4, so −2 maps to 0 and 2 maps to 1.
		Assert.Equal((before + 2f) / 4f, fixedScale.GetValue(1, 0), 5);

		cInverseFFT running = Transform(N / 2 + 1, N / 2, 1f);
		// With scale 0 the range comes from the largest magnitude seen so far, which
		// `GetMaximalValue` must report as 1 here.
		running.Normalize(0f);
		Assert.Equal(1f, running.GetMaximalValue(), 4);
		float[] data = running.GetData();
		Assert.Equal(0f, Min(data), 3);
		Assert.Equal(1f, Max(data), 3);

		// A smaller wave afterwards keeps the larger scale: amplitude 0.5 spans 0.25 .. 0.75.
		ComplexF[] half = new ComplexF[N * N];
		half[(N / 2 + 1) * N + N / 2].Re = 0.5f;
		running.SetSource(half);
		running.Execute();
		// The same object keeps its scale of 1 across executions, so the ±0.5 wave maps to (−0.5 +
		// 1) / 2 = 0.25 through (0.5 + 1) / 2 = 0.75.
		running.Normalize(0f);
		Assert.Equal(0.25f, Min(running.GetData()), 3);
		Assert.Equal(0.75f, Max(running.GetData()), 3);
	}

	/// <summary>
	/// Starting from the extreme float values means an empty array returns `MaxValue` here and
	/// `MinValue` from `Max`.
	/// </summary>
	static float Min(float[] a) { float m = float.MaxValue; foreach (float v in a) m = Math.Min(m, v); return m; }
	static float Max(float[] a) { float m = float.MinValue; foreach (float v in a) m = Math.Max(m, v); return m; }
}
