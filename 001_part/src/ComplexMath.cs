/*
 * Static helpers for complex numbers in double (Complex) and float (ComplexF): swapping, principal
 * square root and real powers. Each float overload computes in double and casts only the final
 * parts to float.
 */
using System;

public class ComplexMath
{
    private ComplexMath() { }

	private static double _halfOfRoot2 = 0.5*Math.Sqrt(2.0);

	public static void Swap(ref Complex a, ref Complex b)
	{
		Complex c = a;
		a = b;
		b = c;
	}

	public static void Swap(ref ComplexF a, ref ComplexF b)
	{
		ComplexF c = a;
		a = b;
		b = c;
	}

    /// <summary>
    /// Uses the half-angle form re = sqrt((|c|+re)/2), im = sign(im)*sqrt((|c|-re)/2), with sqrMag
    /// holding |c| and _halfOfRoot2 supplying 1/sqrt(2). For -4+0i this gives 0+2i, since an im of
    /// zero counts as positive.
    /// </summary>
    public static ComplexF Sqrt(ComplexF c) {
		double re = c.Re;
		double im = c.Im;
		double sqrMag = Math.Sqrt(re*re + im*im);
		int signIm = im < 0.0 ? -1 : +1;
		c.Re = (float) (_halfOfRoot2*Math.Sqrt(sqrMag+re));
		c.Im = (float) (_halfOfRoot2*signIm*Math.Sqrt(sqrMag-re));
		return c;
	}

	public static Complex Sqrt(Complex c) {
		double re = c.Re;
		double im = c.Im;
		double sqrMag = Math.Sqrt(re*re + im*im);
		int signIm = im < 0.0 ? -1 : +1;
		c.Re = (_halfOfRoot2*Math.Sqrt(sqrMag+re));
		c.Im = (_halfOfRoot2*signIm*Math.Sqrt(sqrMag-re));
		return c;
	}

	/// <summary>
	/// Works in polar form, with magnitude (re²+im²)^(exponent/2) and angle atan2(im, re)*exponent.
	/// For i squared, magnitude 1 at angle π gives about -1+0i.
	/// </summary>
	public static ComplexF Pow(ComplexF c, double exponent) {
		double re = c.Re;
		double im = c.Im;
		double sqrMag = Math.Pow(re*re + im*im, exponent*0.5);
		double angle = Math.Atan2(im, re)*exponent;
		c.Re = (float)(sqrMag*Math.Cos(angle));
		c.Im = (float)(sqrMag*Math.Sin(angle));
		return c;
	}

	public static Complex Pow(Complex c, double exponent) {
		double re = c.Re;
		double im = c.Im;
		double sqrMag = Math.Pow(re*re + im*im, exponent*0.5);
		double angle = Math.Atan2(im, re)*exponent;
		c.Re = sqrMag*Math.Cos(angle);
		c.Im = sqrMag*Math.Sin(angle);
		return c;
	}
}
