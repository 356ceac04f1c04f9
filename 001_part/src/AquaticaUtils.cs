/*
 * Packs alpha, red, green and blue into one int, alpha highest.
 */
using UnityEngine;

public class AquaticaUtils
{
	public static int fromARGB(int a, int r, int g, int b)
	{
		int result = a << 24 | r << 16 | g << 8 | b;
		return result;
	}
}
