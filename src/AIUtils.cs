using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Motion and curve helpers for the path trackers, the path builder and the receivers.
/// </summary>
public static class AIUtils
{
	/// <summary>
	/// Acceleration, at most maxAcc either way, that takes vel toward the speed which still comes
	/// to rest at dist. That speed is capped by maxVel and by what one step of dt covers.
	/// </summary>
	public static float CalcAcc( float dist, float vel, float maxAcc, float maxVel, float dt )
	{
		float fSpeed = Mathf.Min( maxVel, Mathf.Min( Mathf.Sqrt( 2.0f * maxAcc * Mathf.Abs( dist ) ), Mathf.Abs( dist ) / dt ) );
		return Mathf.Clamp( ( Mathf.Sign( dist ) * fSpeed - vel ) / dt, -maxAcc, maxAcc );
	}
	
	/// <summary>
	/// CalcAcc on each axis.
	/// </summary>
	public static Vector3 CalcAcc( Vector3 dist, Vector3 vel, Vector3 maxAcc, Vector3 maxVel, float dt )
	{
		return new Vector3(
			CalcAcc( dist.x, vel.x, maxAcc.x, maxVel.x, dt ),
			CalcAcc( dist.y, vel.y, maxAcc.y, maxVel.y, dt ),
			CalcAcc( dist.z, vel.z, maxAcc.z, maxVel.z, dt ) );
	}
	
	/// <summary>
	/// Time the CalcAcc motion toward dist takes to pass target, stepped at the physics rate.
	/// float.MaxValue when it does not pass it within a minute.
	/// </summary>
	public static float CalcTime( float dist, float vel, float maxAcc, float maxVel, float target )
	{
		float fDt = Time.fixedDeltaTime;
		float fPos = 0.0f;
		for( float fTime = 0.0f; fTime < 60.0f; fTime += fDt )
		{
			if( ( target - fPos ) * Mathf.Sign( target ) <= 0.0f ) return fTime;
			vel += CalcAcc( dist - fPos, vel, maxAcc, maxVel, fDt ) * fDt;
			fPos += vel * fDt;
		}
		return float.MaxValue;
	}
	
	/// <summary>
	/// Cubic Hermite point at t; points are start, start tangent, end, end tangent.
	/// </summary>
	public static Vector3 Spline( float t, Vector3[] points )
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return points[0] * ( 2.0f * t3 - 3.0f * t2 + 1.0f ) + points[1] * ( t3 - 2.0f * t2 + t ) +
			points[2] * ( -2.0f * t3 + 3.0f * t2 ) + points[3] * ( t3 - t2 );
	}
	
	/// <summary>
	/// Where value lies from start (0) to end (1), not clamped.
	/// </summary>
	public static float Ratio( float value, float start, float end )
	{
		return ( value - start ) / ( end - start );
	}
	
	/// <summary>
	/// The next float above f.
	/// </summary>
	public static float NextBigger( float f )
	{
		return System.MathF.BitIncrement( f );
	}
	
	/// <summary>
	/// Real roots of a·t² + b·t + c = 0, none, one or two; with a 0 the linear root.
	/// </summary>
	public static List<float> SolveQuadratic( float a, float b, float c )
	{
		List<float> roots = new List<float>();
		if( a == 0.0f )
		{
			if( b != 0.0f ) roots.Add( -c / b );
			return roots;
		}
		float fDisc = b * b - 4.0f * a * c;
		if( fDisc < 0.0f ) return roots;
		float fRoot = Mathf.Sqrt( fDisc );
		roots.Add( ( -b + fRoot ) / ( 2.0f * a ) );
		if( fRoot > 0.0f ) roots.Add( ( -b - fRoot ) / ( 2.0f * a ) );
		return roots;
	}
	
	/// <summary>
	/// Debug marker: three lines of length size crossing at pos.
	/// </summary>
	public static void Star( Vector3 pos, float size, Color color, float duration )
	{
		float h = 0.5f * size;
		Debug.DrawLine( pos - Vector3.right * h, pos + Vector3.right * h, color, duration );
		Debug.DrawLine( pos - Vector3.up * h, pos + Vector3.up * h, color, duration );
		Debug.DrawLine( pos - Vector3.forward * h, pos + Vector3.forward * h, color, duration );
	}
}
