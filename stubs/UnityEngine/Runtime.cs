// Stand-in for Unity's Time, Debug, GUI, Animator, WaitForSeconds, SendMessageOptions and
// RequireComponent. Unity is the host and is not rebuilt here: there is no screen and no animation
// clip, so GUI labels and log lines go to the console and the Animator only keeps its parameters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		// One frame is one fixed step of 0.02 s.
		public static float time { get { return Engine.s_nFrame * fixedDeltaTime; } }
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		public static void LogWarning( object message, Object context ) { Console.Error.WriteLine( "Warning: " + message ); }
		public static void LogError( object message ) { Console.Error.WriteLine( "Error: " + message ); }
		public static void LogError( object message, Object context ) { LogError( message ); }

		// There is no renderer, so lines are not drawn.
		public static void DrawLine( Vector3 start, Vector3 end, Color color ) { }
		public static void DrawLine( Vector3 start, Vector3 end, Color color, float duration ) { }
	}

	public static class GUI
	{
		internal static readonly Dictionary<Rect, string> s_Shown = new Dictionary<Rect, string>();

		// There is no screen: a label's text is written to the console when it changes.
		public static void Label( Rect position, string text )
		{
			string sShown;
			if( s_Shown.TryGetValue( position, out sShown ) && sShown == text ) return;
			s_Shown[position] = text;
			Console.WriteLine( text );
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();

		// FNV-1a, so the same name always gives the same id.
		public static int StringToHash( string name )
		{
			uint h = 2166136261;
			foreach( char c in name ) h = ( h ^ c ) * 16777619;
			return (int)h;
		}

		public void SetBool( int id, bool value ) { m_Parameters[id] = value; }
		public void SetBool( string name, bool value ) { SetBool( StringToHash( name ), value ); }
		public void SetFloat( int id, float value ) { m_Parameters[id] = value; }
		public void SetInteger( int id, int value ) { m_Parameters[id] = value; }
		public void SetInteger( string name, int value ) { SetInteger( StringToHash( name ), value ); }

		public bool GetBool( string name ) { return Get<bool>( StringToHash( name ) ); }
		public float GetFloat( int id ) { return Get<float>( id ); }
		public float GetFloat( string name ) { return Get<float>( StringToHash( name ) ); }
		public int GetInteger( string name ) { return Get<int>( StringToHash( name ) ); }

		T Get<T>( int id )
		{
			object value;
			return m_Parameters.TryGetValue( id, out value ) && value is T ? (T)value : default( T );
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_fSeconds;

		public WaitForSeconds( float seconds ) { m_fSeconds = seconds; }
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;

		public RequireComponent( Type requiredComponent ) { m_Type = requiredComponent; }
	}
}
