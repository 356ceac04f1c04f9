/// <summary>
/// Single precision complex number. A mutable value type, so array elements are written in place,
/// as in a[i].Re = 1f; a new array holds zeros.
/// </summary>
public struct ComplexF
{
	public float Re;
	public float Im;
}

/// <summary>
/// Double precision complex number, the counterpart of ComplexF.
/// </summary>
public struct Complex
{
	public double Re;
	public double Im;
}
