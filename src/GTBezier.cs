using UnityEngine;

/// <summary>
/// Couple of Bezier curve calculation helpers.
/// </summary>
public class GTBezier
{
	/// <summary>
	/// Indices into the array returned by CacheCubic; the cached overloads depend on this order.
	/// </summary>
	private const int A = 0;
	private const int B = 1;
	private const int C = 2;
	private const int D = 3;

	/// <summary>
	/// Fully calculate the cubic bezier for the current t.
	/// </summary>
	public static float Cubic( float t, float v1, float v2, float v3, float v4 )
	{
		// t is not clamped, so values outside 0 to 1 extrapolate past the end points.
		float oneMinusT = 1.0f - t;

		// Bernstein weights for the four control points; at t = 0.5 they are 0.125, 0.375, 0.375,
		// 0.125 and always sum to 1.
		float lA = Mathf.Pow( oneMinusT, 3.0f );
		float lB = 3.0f * t * Mathf.Pow( oneMinusT, 2.0f );
		float lC = 3.0f * Mathf.Pow( t, 2.0f ) * oneMinusT;
		float lD = Mathf.Pow( t, 3.0f );

		return lA * v1 + lB * v2 + lC * v3 + lD * v4;
	}

	/// <summary>
	/// Fully calculate the cubic bezier for the current t.
	/// </summary>
	public static Vector2 Cubic( float t, Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4 )
	{
		float oneMinusT = 1.0f - t;

		float lA = Mathf.Pow( oneMinusT, 3.0f );
		float lB = 3.0f * t * Mathf.Pow( oneMinusT, 2.0f );
		float lC = 3.0f * Mathf.Pow( t, 2.0f ) * oneMinusT;
		float lD = Mathf.Pow( t, 3.0f );

		return lA * v1 + lB * v2 + lC * v3 + lD * v4;
	}

	/// <summary>
	/// Fully calculate the cubic bezier for the current t.
	/// </summary>
	public static Vector3 Cubic( float t, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4 )
	{
		float oneMinusT = 1.0f - t;

		float lA = Mathf.Pow( oneMinusT, 3.0f );
		float lB = 3.0f * t * Mathf.Pow( oneMinusT, 2.0f );
		float lC = 3.0f * Mathf.Pow( t, 2.0f ) * oneMinusT;
		float lD = Mathf.Pow( t, 3.0f );

		return lA * v1 + lB * v2 + lC * v3 + lD * v4;
	}

	/// <summary>
	/// Calculates the cubic bezier curve using a pre-cached structure for the current t.
	/// </summary>
	public static float Cubic( float[] cache, float v1, float v2, float v3, float v4 )
	{
		// The cache must hold at least four weights in A, B, C, D order, as produced by
		// CacheCubic.
		return cache[ A ] * v1 + cache[ B ] * v2 + cache[ C ] * v3 + cache[ D ] * v4;
	}

	/// <summary>
	/// Calculates the cubic bezier curve using a pre-cached structure for the current t.
	/// </summary>
	public static Vector2 Cubic( float[] cache, Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4 )
	{
		return cache[ A ] * v1 + cache[ B ] * v2 + cache[ C ] * v3 + cache[ D ] * v4;
	}

	/// <summary>
	/// Calculates the cubic bezier curve using a pre-cached structure for the current t.
	/// </summary>
	public static Vector3 Cubic( float[] cache, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4 )
	{
		return cache[ A ] * v1 + cache[ B ] * v2 + cache[ C ] * v3 + cache[ D ] * v4;
	}

	/// <summary>
	/// Pre-cache the t components of the cubic bezier curve.
	/// When using the same t on repeat* (lerping for example), 
	/// this method will lower calculation count from 13 to 9 per call.
	/// </summary>
	public static float[] CacheCubic( float t )
	{
		// Example: t = 0 gives { 1, 0, 0, 0 }, returning v1 exactly; t = 1 gives { 0, 0, 0, 1 },
		// returning v4.
		float oneMinusT = 1.0f - t;

		return new float[] // { A, B, C, D }
		{
			Mathf.Pow( oneMinusT, 3.0f ),
			3.0f * t * Mathf.Pow( oneMinusT, 2.0f ),
			3.0f * Mathf.Pow( t, 2.0f ) * oneMinusT,
			Mathf.Pow( t, 3.0f )
		};
	}
}
