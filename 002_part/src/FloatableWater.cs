using UnityEngine;

/// <summary>
/// Floatable water.
/// </summary>
public class FloatableWater : MonoBehaviour
{
	/// <summary>
	/// setWaveMotion needs at least two waves.
	/// </summary>
	public Wave[] mWaves;
	
	public float WaveFreq = 1.3f;
	public float WaveAmp = 0.7f;
	public float waterDragFactor = 8f;
	
	public void setWaveMotion(Vector2 direction)
	{
		//Set the wave directions
		//Big wave directions
		mWaves[0].dir = direction;
		
		// The second wave takes the first direction with x tripled and y scaled by 0.3: (1, 1)
		// gives (3, 0.3).
		mWaves[1].dir.x = mWaves[0].dir.x * 3;
		mWaves[1].dir.y = mWaves[0].dir.y * 0.3f;
	}
	
//	WAVE ANIMATION
// 		helper functions for the wave animations...
// 		there are smooth waves, that can be evaluated including the normal ( evaluateWave )
// 		and more peaked waves, which cannot be evaluated including the normal ( evaluateWaveSharp ).
// 		For these it is necessary to define the second function to determine the derivation of these ( evaluateWaveDerivSharp ).
// 		Please note: the derivations of the smooth waves ( evaluateWaveDeriv ) are only necessary for physics stuff.	
	/// <summary>
	/// Evaluates the wave.
	/// </summary>
	/// <returns>
	/// The wave.
	/// </returns>
	/// <param name='w'>
	/// Wave.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='t'>
	/// T.
	/// </param>
	public float evaluateWave( Wave w, Vector2 pos, float t ) {
		// Height is amp * sin(dot(dir, pos) * freq + t * phase), with phase acting as the speed in
		// time.
		return w.amp * Mathf.Sin( Vector2.Dot(w.dir, pos) * w.freq + t * w.phase);
	}
	
	/// <summary>
	/// Evaluates the wave sharp.
	/// </summary>
	/// <returns>
	/// The wave sharp.
	/// </returns>
	/// <param name='w'>
	/// Wave.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='t'>
	/// The time.
	/// </param>
	/// <param name='k'>
	/// K.
	/// </param>
	public float evaluateWaveSharp( Wave w, Vector2 pos, float t, float k ) {
		// The sine is mapped to 0..1 and raised to k, so height stays between 0 and amp. A larger
		// k narrows the crests.
		return w.amp * Mathf.Pow(Mathf.Sin( Vector2.Dot(w.dir, pos) * w.freq + t * w.phase) * 0.5f + 0.5f, k);
	}
	
	/// <summary>
	/// Evaluates the wave deriv.
	/// </summary>
	/// <returns>
	/// The wave deriv.
	/// </returns>
	/// <param name='w'>
	/// Wave.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='t'>
	/// Time of play.
	/// </param>
	public float evaluateWaveDeriv( Wave w, Vector2 pos, float t ) {
		// This is the derivative along the dot-product coordinate. Multiply it by the dir
		// components to get slopes in x and y.
		return w.freq*w.amp* Mathf.Cos(Vector2.Dot(w.dir, pos)*w.freq+t*w.phase);
	}
	
	/// <summary>
	/// Evaluates the wave deriv sharp.
	/// </summary>
	/// <returns>
	/// The wave deriv sharp.
	/// </returns>
	/// <param name='w'>
	/// Wave.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='t'>
	/// Time.
	/// </param>
	/// <param name='k'>
	/// The k factor.
	/// </param>
	public float evaluateWaveDerivSharp( Wave w, Vector2 pos, float t, float k ) {
		// For k below 1, a zero base at the trough makes the power term infinite.
		return 0.5f*k*w.freq*w.amp * Mathf.Pow(Mathf.Sin(Vector2.Dot(w.dir, pos)*w.freq+t*w.phase) * 0.5f + 0.5f, k-1)* Mathf.Cos(Vector2.Dot(w.dir, pos)*w.freq+t*w.phase);
	}
}
