// Stand-in for Unity's math types (Vector2, Vector3, Vector4, Quaternion, Matrix4x4, Mathf, Random,
// Color, Rect). Unity is the host and is not rebuilt here. Left-handed, +z forward, +y up, angles in
// degrees, as Unity documents them.
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0f ); }
	}

	/// <summary>
	/// This stub defines no == operator, unlike Unity, whose Vector3 == treats vectors closer than
	/// about 1e-5 as equal.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }
		public static Vector3 one { get { return new Vector3( 1f, 1f, 1f ); } }
		public static Vector3 up { get { return new Vector3( 0f, 1f, 0f ); } }
		public static Vector3 forward { get { return new Vector3( 0f, 0f, 1f ); } }
		public static Vector3 right { get { return new Vector3( 1f, 0f, 0f ); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt( sqrMagnitude ); } }
		// Too short a vector normalizes to zero.
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { return a + ( b - a ) * Mathf.Clamp01( t ); }
		public static float Dot( Vector3 lhs, Vector3 rhs ) { return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z; }
		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z );
		}
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		// A Vector3 becomes a direction: w is 0, so a matrix product leaves out the translation.
		public static implicit operator Vector4( Vector3 v ) { return new Vector4( v.x, v.y, v.z, 0f ); }
		public static implicit operator Vector3( Vector4 v ) { return new Vector3( v.x, v.y, v.z ); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		// Applies rhs first, then lhs.
		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = 2f * Vector3.Cross( u, v );
			return v + q.w * t + Vector3.Cross( u, t );
		}

		public static float Dot( Quaternion a, Quaternion b ) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		/// <summary>
		/// Internal in this stub, though Unity's Quaternion.AngleAxis is public.
		/// </summary>
		internal static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			Vector3 n = axis.normalized * Mathf.Sin( angle * Mathf.Deg2Rad * 0.5f );
			return new Quaternion( n.x, n.y, n.z, Mathf.Cos( angle * Mathf.Deg2Rad * 0.5f ) );
		}

		// Rotates about z, then x, then y.
		public static Quaternion Euler( Vector3 euler )
		{
			return AngleAxis( euler.y, Vector3.up ) * AngleAxis( euler.x, Vector3.right ) * AngleAxis( euler.z, Vector3.forward );
		}

		public static Quaternion Inverse( Quaternion q )
		{
			float n = Dot( q, q );
			return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
		}

		public static float Angle( Quaternion a, Quaternion b )
		{
			float d = Mathf.Min( Mathf.Abs( Dot( a, b ) ), 1f );
			return d > 1f - 1e-6f ? 0f : 2f * (float)System.Math.Acos( d ) * Mathf.Rad2Deg;
		}

		public static Quaternion Slerp( Quaternion a, Quaternion b, float t ) { return SlerpUnclamped( a, b, Mathf.Clamp01( t ) ); }

		static Quaternion SlerpUnclamped( Quaternion a, Quaternion b, float t )
		{
			// Takes the short way round.
			float d = Dot( a, b );
			if( d < 0f ) { b = new Quaternion( -b.x, -b.y, -b.z, -b.w ); d = -d; }
			float wa = 1f - t;
			float wb = t;
			if( d < 0.9995f )
			{
				float theta = (float)System.Math.Acos( d );
				float s = Mathf.Sin( theta );
				wa = Mathf.Sin( wa * theta ) / s;
				wb = Mathf.Sin( wb * theta ) / s;
			}
			return Normalize( new Quaternion( a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb ) );
		}

		public static Quaternion RotateTowards( Quaternion from, Quaternion to, float maxDegreesDelta )
		{
			float angle = Angle( from, to );
			return angle == 0f ? to : SlerpUnclamped( from, to, Mathf.Min( 1f, maxDegreesDelta / angle ) );
		}

		public static Quaternion FromToRotation( Vector3 fromDirection, Vector3 toDirection )
		{
			Vector3 f = fromDirection.normalized;
			Vector3 t = toDirection.normalized;
			float d = Vector3.Dot( f, t );
			if( d < -1f + 1e-6f )
			{
				// Opposite directions: half a turn about any axis across them.
				Vector3 axis = Vector3.Cross( Vector3.right, f );
				return AngleAxis( 180f, axis.sqrMagnitude > 1e-6f ? axis : Vector3.Cross( Vector3.up, f ) );
			}
			Vector3 c = Vector3.Cross( f, t );
			return Normalize( new Quaternion( c.x, c.y, c.z, 1f + d ) );
		}

		public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
		{
			Vector3 fz = forward.normalized;
			if( fz.sqrMagnitude == 0f ) return identity;
			Vector3 fx = Vector3.Cross( upwards, fz ).normalized;
			if( fx.sqrMagnitude == 0f ) return FromToRotation( Vector3.forward, fz );
			Vector3 fy = Vector3.Cross( fz, fx );
			// Rotation whose columns are the three axes.
			float tr = fx.x + fy.y + fz.z;
			if( tr > 0f )
			{
				float s = Mathf.Sqrt( tr + 1f ) * 2f;
				return new Quaternion( ( fy.z - fz.y ) / s, ( fz.x - fx.z ) / s, ( fx.y - fy.x ) / s, 0.25f * s );
			}
			if( fx.x > fy.y && fx.x > fz.z )
			{
				float s = Mathf.Sqrt( 1f + fx.x - fy.y - fz.z ) * 2f;
				return new Quaternion( 0.25f * s, ( fy.x + fx.y ) / s, ( fz.x + fx.z ) / s, ( fy.z - fz.y ) / s );
			}
			if( fy.y > fz.z )
			{
				float s = Mathf.Sqrt( 1f + fy.y - fx.x - fz.z ) * 2f;
				return new Quaternion( ( fy.x + fx.y ) / s, 0.25f * s, ( fz.y + fy.z ) / s, ( fz.x - fx.z ) / s );
			}
			float s2 = Mathf.Sqrt( 1f + fz.z - fx.x - fy.y ) * 2f;
			return new Quaternion( ( fz.x + fx.z ) / s2, ( fz.y + fy.z ) / s2, 0.25f * s2, ( fx.y - fy.x ) / s2 );
		}

		static Quaternion Normalize( Quaternion q )
		{
			float n = Mathf.Sqrt( Dot( q, q ) );
			return new Quaternion( q.x / n, q.y / n, q.z / n, q.w / n );
		}
	}

	public struct Matrix4x4
	{
		// Row-major: m[row * 4 + column].
		float[] m;

		// Rotation and translation of a pose; there is no scale in this stand-in.
		internal static Matrix4x4 Pose( Vector3 position, Quaternion rotation )
		{
			Vector3 cx = rotation * Vector3.right;
			Vector3 cy = rotation * Vector3.up;
			Vector3 cz = rotation * Vector3.forward;
			return new Matrix4x4 { m = new float[] {
				cx.x, cy.x, cz.x, position.x,
				cx.y, cy.y, cz.y, position.y,
				cx.z, cy.z, cz.z, position.z,
				0f, 0f, 0f, 1f } };
		}

		public static Vector4 operator *( Matrix4x4 lhs, Vector4 v )
		{
			// A default Matrix4x4 has no array here, so multiplying it throws a
			// NullReferenceException. In Unity a default matrix is all zeros and gives a zero
			// vector.
			float[] m = lhs.m;
			return new Vector4(
				m[0] * v.x + m[1] * v.y + m[2] * v.z + m[3] * v.w,
				m[4] * v.x + m[5] * v.y + m[6] * v.z + m[7] * v.w,
				m[8] * v.x + m[9] * v.y + m[10] * v.z + m[11] * v.w,
				m[12] * v.x + m[13] * v.y + m[14] * v.z + m[15] * v.w );
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)( System.Math.PI / 180.0 );
		public const float Rad2Deg = (float)( 180.0 / System.Math.PI );

		public static float Sqrt( float f ) { return (float)System.Math.Sqrt( f ); }
		public static float Sin( float f ) { return (float)System.Math.Sin( f ); }
		public static float Cos( float f ) { return (float)System.Math.Cos( f ); }
		public static float Abs( float f ) { return System.Math.Abs( f ); }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }
		public static float Ceil( float f ) { return (float)System.Math.Ceiling( f ); }
		// .5 rounds to the even number.
		public static float Round( float f ) { return (float)System.Math.Round( f ); }
		public static int RoundToInt( float f ) { return (int)System.Math.Round( f ); }
		// Sign of 0 is 1.
		public static float Sign( float f ) { return f >= 0f ? 1f : -1f; }
		public static float Clamp( float value, float min, float max ) { return value < min ? min : value > max ? max : value; }
		public static int Clamp( int value, int min, int max ) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01( float value ) { return Clamp( value, 0f, 1f ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
		public static float InverseLerp( float a, float b, float value ) { return a == b ? 0f : Clamp01( ( value - a ) / ( b - a ) ); }
	}

	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static void InitState( int seed ) { s_Rng = new System.Random( seed ); }

		// Both ends inclusive.
		public static float Range( float minInclusive, float maxInclusive )
		{
			return minInclusive + (float)( s_Rng.Next() / (double)( int.MaxValue - 1 ) ) * ( maxInclusive - minInclusive );
		}

		// The maximum is excluded; an empty range gives the minimum.
		public static int Range( int minInclusive, int maxExclusive )
		{
			return maxExclusive <= minInclusive ? minInclusive : s_Rng.Next( minInclusive, maxExclusive );
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red { get { return new Color( 1f, 0f, 0f, 1f ); } }
		public static Color white { get { return new Color( 1f, 1f, 1f, 1f ); } }
		public static Color magenta { get { return new Color( 1f, 0f, 1f, 1f ); } }
		public static Color yellow { get { return new Color( 1f, 0.92f, 0.016f, 1f ); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
