// Stand-in for the Unity player loop. Unity is the host and is not rebuilt here: the host program
// calls Engine.Step() once a frame. It wakes, starts, updates, integrates and destroys objects in
// the order Unity documents, and clones objects for Instantiate as the serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour m_Owner;
			public IEnumerator m_Steps;
			public float m_fResumeTime;
			public int m_nYieldUpdate;
		}

		// Every live component, in the order it was created.
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static int s_nFrame;

		static readonly List<Routine> s_Routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();
		static int s_nUpdates;

		/// <summary>
		/// One frame: FixedUpdate, the physics step, Update, coroutines, LateUpdate, OnGUI, then the
		/// destroys. Each phase goes through the components in creation order, after the Starts that
		/// are due.
		/// </summary>
		public static void Step()
		{
			Phase( "FixedUpdate" );
			foreach( Component c in s_Components.ToArray() )
				if( c is Rigidbody rb ) Integrate( rb );
			++s_nUpdates;
			Phase( "Update" );
			RunRoutines();
			Phase( "LateUpdate" );
			Phase( "OnGUI" );
			while( s_PendingDestroy.Count > 0 )
			{
				Object o = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt( 0 );
				DestroyNow( o );
			}
			++s_nFrame;
		}

		/// <summary>
		/// Unloads the scene: every object is destroyed at once and time starts again from 0.
		/// </summary>
		public static void Reset()
		{
			foreach( Component c in s_Components.ToArray() )
				if( c is Transform t && t.parent == null ) DestroyNow( t.gameObject );
			s_PendingDestroy.Clear();
			s_Routines.Clear();
			GUI.s_Shown.Clear();
			s_nFrame = 0;
		}

		static void Phase( string sMessage )
		{
			Component[] components = s_Components.ToArray();
			foreach( Component c in components )
			{
				Behaviour b = c as Behaviour;
				if( b == null || b.m_bStarted || !b.isActiveAndEnabled ) continue;
				b.m_bStarted = true;
				Call( b, "Start", null );
			}
			foreach( Component c in components )
				if( c is Behaviour b && b.m_bStarted && b.isActiveAndEnabled ) Call( c, sMessage, null );
		}

		// No gravity and no colliders: velocity takes this step's accelerations, position the velocity.
		static void Integrate( Rigidbody rb )
		{
			Vector3 vAcceleration = rb.m_vAcceleration;
			rb.m_vAcceleration = Vector3.zero;
			if( rb.isKinematic || !rb.gameObject.activeInHierarchy ) return;
			rb.velocity += vAcceleration * Time.fixedDeltaTime;
			rb.position += rb.velocity * Time.fixedDeltaTime;
		}

		// A message is found by name on the class or a base class, private ones included.
		static MethodInfo FindMessage( Component c, string sMessage )
		{
			string sKey = c.GetType().FullName + "." + sMessage;
			MethodInfo found;
			if( s_Messages.TryGetValue( sKey, out found ) ) return found;
			for( Type t = c.GetType(); t != null && found == null; t = t.BaseType )
				foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					if( m.Name == sMessage && m.GetParameters().Length <= 1 ) { found = m; break; }
			s_Messages[sKey] = found;
			return found;
		}

		// Calls a message if the component has it; an exception is logged and the loop goes on.
		static bool Call( Component c, string sMessage, object arg )
		{
			MethodInfo m = FindMessage( c, sMessage );
			if( m == null ) return false;
			try
			{
				m.Invoke( c, m.GetParameters().Length == 1 ? new[] { arg } : null );
			}
			catch( TargetInvocationException e )
			{
				Debug.LogError( e.InnerException );
			}
			return true;
		}

		internal static bool Send( GameObject go, string sMessage, object arg )
		{
			bool bReceived = false;
			foreach( Component c in go.m_Components.ToArray() )
				if( c is MonoBehaviour ) bReceived |= Call( c, sMessage, arg );
			return bReceived;
		}

		internal static Component Create( Type type, GameObject go )
		{
			Component c = (Component)Activator.CreateInstance( type, true );
			c.m_GameObject = go;
			go.m_Components.Add( c );
			s_Components.Add( c );
			// As the serializer leaves them: public lists, arrays, strings and [Serializable] classes
			// are never null.
			foreach( FieldInfo f in type.GetFields( BindingFlags.Public | BindingFlags.Instance ) )
			{
				if( f.GetValue( c ) != null || !( Serialized( f.FieldType ) || f.FieldType == typeof( string ) ) ) continue;
				f.SetValue( c, f.FieldType == typeof( string ) ? "" : f.FieldType.IsArray ?
					Array.CreateInstance( f.FieldType.GetElementType(), 0 ) : Activator.CreateInstance( f.FieldType, true ) );
			}
			return c;
		}

		static bool Serialized( Type t )
		{
			return t.IsArray || ( t.IsGenericType && t.GetGenericTypeDefinition() == typeof( List<> ) ) || SerializedClass( t );
		}

		static bool SerializedClass( Type t )
		{
			return t.IsClass && t.IsDefined( typeof( SerializableAttribute ), false ) &&
				t.Assembly != typeof( object ).Assembly && !typeof( Object ).IsAssignableFrom( t );
		}

		// Awake on the first activation, then OnEnable if the component is enabled.
		internal static void Wake( Component c )
		{
			if( !c.gameObject.activeInHierarchy ) return;
			if( !c.m_bAwoken )
			{
				c.m_bAwoken = true;
				Call( c, "Awake", null );
			}
			if( c is Behaviour b && b.m_bEnabled && c.gameObject.activeInHierarchy ) Enable( b );
		}

		internal static void Wake( GameObject go )
		{
			foreach( Component c in go.m_Components.ToArray() ) Wake( c );
			foreach( Transform child in go.transform )
				if( child.gameObject.activeInHierarchy ) Wake( child.gameObject );
		}

		// OnDisable on the behaviours of an object and of its children that were active.
		internal static void Sleep( GameObject go )
		{
			foreach( Component c in go.m_Components.ToArray() )
				if( c is Behaviour b ) Disable( b );
			foreach( Transform child in go.transform )
				if( child.gameObject.activeSelf ) Sleep( child.gameObject );
		}

		internal static void Enable( Behaviour b )
		{
			if( b.m_bOnEnableCalled ) return;
			b.m_bOnEnableCalled = true;
			Call( b, "OnEnable", null );
		}

		internal static void Disable( Behaviour b )
		{
			if( !b.m_bOnEnableCalled ) return;
			b.m_bOnEnableCalled = false;
			Call( b, "OnDisable", null );
		}

		static void DestroyNow( Object o )
		{
			if( o.m_bDestroyed ) return;
			GameObject go = o as GameObject;
			if( go == null )
			{
				Component c = (Component)o;
				if( c is Transform ) return;
				if( c is Behaviour b ) Disable( b );
				Forget( c );
				return;
			}
			if( go.activeInHierarchy ) Sleep( go );
			Forget( go );
			go.transform.SetParentKeepLocal( null );
		}

		// OnDestroy on what woke, then the object is gone: it equals null from now on.
		static void Forget( GameObject go )
		{
			foreach( Component c in go.m_Components.ToArray() ) Forget( c );
			foreach( Transform child in go.transform ) Forget( child.gameObject );
			go.m_bDestroyed = true;
		}

		static void Forget( Component c )
		{
			if( c.m_bAwoken ) Call( c, "OnDestroy", null );
			c.m_bDestroyed = true;
			c.gameObject.m_Components.Remove( c );
			s_Components.Remove( c );
		}

		internal static void StartCoroutine( MonoBehaviour owner, IEnumerator steps )
		{
			Routine r = new Routine { m_Owner = owner, m_Steps = steps };
			if( Advance( r ) ) s_Routines.Add( r );
		}

		// yield return null resumes after the next Update; WaitForSeconds once its time has passed.
		static bool Advance( Routine r )
		{
			try
			{
				if( !r.m_Steps.MoveNext() ) return false;
			}
			catch( Exception e )
			{
				Debug.LogError( e );
				return false;
			}
			WaitForSeconds w = r.m_Steps.Current as WaitForSeconds;
			r.m_fResumeTime = w == null ? -1f : Time.time + w.m_fSeconds;
			r.m_nYieldUpdate = s_nUpdates;
			return true;
		}

		// A coroutine ends with its object's deactivation or destruction.
		static void RunRoutines()
		{
			foreach( Routine r in s_Routines.ToArray() )
			{
				bool bAlive = r.m_Owner && r.m_Owner.gameObject.activeInHierarchy;
				bool bReady = r.m_fResumeTime < 0f ? s_nUpdates > r.m_nYieldUpdate : Time.time >= r.m_fResumeTime - 0.001f;
				if( !bAlive || ( bReady && !Advance( r ) ) ) s_Routines.Remove( r );
			}
		}

		/// <summary>
		/// Clones the hierarchy: a fresh component of each type with its public fields copied (lists,
		/// arrays and [Serializable] classes deep), references into the hierarchy pointed at the clones.
		/// </summary>
		internal static GameObject Clone( GameObject original )
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree( original, map );
			foreach( KeyValuePair<Object, Object> kv in map )
			{
				if( !( kv.Key is Component ) || kv.Key is Transform ) continue;
				CopyFields( kv.Key, kv.Value, map );
				if( kv.Key is Behaviour b ) ( (Behaviour)kv.Value ).m_bEnabled = b.m_bEnabled;
			}
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CloneTree( GameObject original, Dictionary<Object, Object> map )
		{
			GameObject go = new GameObject( original.name ) { tag = original.tag, activeSelf = original.activeSelf };
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach( Component c in original.m_Components )
				if( !( c is Transform ) ) map[c] = Create( c.GetType(), go );
			foreach( Transform child in original.transform )
				CloneTree( child.gameObject, map ).transform.SetParentKeepLocal( go.transform );
			return go;
		}

		static void CopyFields( object from, object to, Dictionary<Object, Object> map )
		{
			foreach( FieldInfo f in from.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
			{
				Type t = f.FieldType;
				if( t.IsValueType || t == typeof( string ) || typeof( Object ).IsAssignableFrom( t ) || Serialized( t ) )
					f.SetValue( to, CopyValue( f.GetValue( from ), map ) );
			}
		}

		static object CopyValue( object value, Dictionary<Object, Object> map )
		{
			Object o = value as Object;
			Object mapped;
			if( !ReferenceEquals( o, null ) ) return map.TryGetValue( o, out mapped ) ? mapped : o;
			if( value is Array a )
			{
				Array copy = (Array)a.Clone();
				for( int i = 0; i < copy.Length; i++ ) copy.SetValue( CopyValue( a.GetValue( i ), map ), i );
				return copy;
			}
			if( value is IList list )
			{
				IList copy = (IList)Activator.CreateInstance( value.GetType() );
				foreach( object item in list ) copy.Add( CopyValue( item, map ) );
				return copy;
			}
			if( value != null && SerializedClass( value.GetType() ) )
			{
				object copy = Activator.CreateInstance( value.GetType(), true );
				CopyFields( value, copy, map );
				return copy;
			}
			return value;
		}
	}
}
