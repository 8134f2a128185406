// Stand-in for Unity's UnityEngine.Object and GameObject. Unity is the host and is not rebuilt here.
// A destroyed object compares equal to null; Destroy takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nNextId;

		readonly int m_nId = ++s_nNextId;
		string m_sName;
		internal bool m_bDestroyed;

		// A component shares its game object's name.
		public string name
		{
			get { return this is Component c ? c.gameObject.name : m_sName; }
			set { if( this is Component c ) c.gameObject.name = value; else m_sName = value; }
		}

		static bool IsNull( Object o ) { return ReferenceEquals( o, null ) || o.m_bDestroyed; }

		public static implicit operator bool( Object exists ) { return !IsNull( exists ); }

		public static bool operator ==( Object x, Object y )
		{
			if( ReferenceEquals( x, null ) ) return IsNull( y );
			if( ReferenceEquals( y, null ) ) return IsNull( x );
			return ReferenceEquals( x, y );
		}

		public static bool operator !=( Object x, Object y ) { return !( x == y ); }

		public override bool Equals( object other ) { return other is Object o ? this == o : other == null && IsNull( this ); }

		public override int GetHashCode() { return m_nId; }

		public static void Destroy( Object obj )
		{
			if( !IsNull( obj ) ) Engine.s_PendingDestroy.Add( obj );
		}

		// There is one scene and it is never unloaded by the game.
		public static void DontDestroyOnLoad( Object target ) { }

		public static Object Instantiate( Object original )
		{
			Transform t = ( (GameObject)original ).transform;
			return Instantiate( original, t.position, t.rotation );
		}

		// Clones the whole hierarchy; the clone stands at the root at the given pose and wakes if active.
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			GameObject go = Engine.Clone( (GameObject)original );
			go.transform.position = position;
			go.transform.rotation = rotation;
			if( go.activeSelf ) Engine.Wake( go );
			return go;
		}

		// The components of that type on objects active in the hierarchy, as an array of that type.
		public static Object[] FindObjectsOfType( Type type )
		{
			List<Component> found = Engine.s_Components.FindAll( c => type.IsInstanceOfType( c ) && c.gameObject.activeInHierarchy );
			Object[] result = (Object[])Array.CreateInstance( type, found.Count );
			found.CopyTo( (Component[])result );
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();

		public GameObject() : this( "New Game Object" ) { }

		public GameObject( string name )
		{
			this.name = name;
			transform = (Transform)Engine.Create( typeof( Transform ), this );
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		public void SetActive( bool value )
		{
			if( activeSelf == value ) return;
			bool bWasActive = activeInHierarchy;
			activeSelf = value;
			if( !bWasActive && activeInHierarchy ) Engine.Wake( this );
			else if( bWasActive && !activeInHierarchy ) Engine.Sleep( this );
		}

		public T GetComponent<T>()
		{
			foreach( Component c in m_Components )
				if( c is T t ) return t;
			return default( T );
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		// Adds the [RequireComponent] types that are missing first; wakes at once when active.
		public Component AddComponent( Type type )
		{
			foreach( RequireComponent r in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
				if( m_Components.Find( c => r.m_Type.IsInstanceOfType( c ) ) == null ) AddComponent( r.m_Type );
			Component added = Engine.Create( type, this );
			if( activeInHierarchy ) Engine.Wake( added );
			return added;
		}

		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			if( !Engine.Send( this, methodName, value ) && options == SendMessageOptions.RequireReceiver )
				Debug.LogError( "SendMessage " + methodName + " has no receiver!" );
		}

		public void SendMessage( string methodName, SendMessageOptions options )
		{
			SendMessage( methodName, null, options );
		}

		// This object and its children that are active.
		public void BroadcastMessage( string methodName, SendMessageOptions options )
		{
			if( !Broadcast( methodName ) && options == SendMessageOptions.RequireReceiver )
				Debug.LogError( "BroadcastMessage " + methodName + " has no receiver!" );
		}

		bool Broadcast( string methodName )
		{
			if( !activeInHierarchy ) return false;
			bool bReceived = Engine.Send( this, methodName, null );
			foreach( Transform child in transform )
				bReceived |= child.gameObject.Broadcast( methodName );
			return bReceived;
		}
	}
}
