// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour and Transform. Unity is the
// host and is not rebuilt here. Transforms carry position and rotation only (no scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_bAwoken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		/// <summary>
		/// Read-only in this stub, whereas Unity's Component.tag can also be set.
		/// </summary>
		public string tag { get { return m_GameObject.tag; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		// This object first, then its active children, depth first.
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			if( found != null ) return found;
			foreach( Transform child in transform )
			{
				if( !child.gameObject.activeInHierarchy ) continue;
				found = child.GetComponentInChildren<T>();
				if( found != null ) return found;
			}
			return default( T );
		}

		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			m_GameObject.SendMessage( methodName, value, options );
		}

		public void SendMessage( string methodName, SendMessageOptions options )
		{
			m_GameObject.SendMessage( methodName, options );
		}

		public void BroadcastMessage( string methodName, SendMessageOptions options )
		{
			m_GameObject.BroadcastMessage( methodName, options );
		}
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;
		internal bool m_bOnEnableCalled;
		internal bool m_bStarted;

		// Enabling an awake, active behaviour calls OnEnable; disabling calls OnDisable.
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if( m_bEnabled == value ) return;
				m_bEnabled = value;
				if( !m_bAwoken || !gameObject.activeInHierarchy ) return;
				if( value ) Engine.Enable( this );
				else Engine.Disable( this );
			}
		}

		/// <summary>
		/// Internal here, whereas Unity's isActiveAndEnabled is public.
		/// </summary>
		internal bool isActiveAndEnabled { get { return m_bEnabled && !m_bDestroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs at once up to the first yield.
		public void StartCoroutine( IEnumerator routine )
		{
			// Returns nothing in this stub, unlike Unity, where StartCoroutine returns a Coroutine
			// that can be passed to StopCoroutine.
			Engine.StartCoroutine( this, routine );
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 m_vLocalPosition;
		Quaternion m_qLocalRotation = Quaternion.identity;
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_vLocalPosition; } set { m_vLocalPosition = value; } }
		public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_vLocalPosition : m_Parent.TransformPoint( m_vLocalPosition ); }
			set { m_vLocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint( value ); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_qLocalRotation : m_Parent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = m_Parent == null ? value : Quaternion.Inverse( m_Parent.rotation ) * value; }
		}

		// Reparenting keeps the world pose.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 vPosition = position;
				Quaternion qRotation = rotation;
				SetParentKeepLocal( value );
				position = vPosition;
				rotation = qRotation;
			}
		}

		internal void SetParentKeepLocal( Transform newParent )
		{
			if( m_Parent != null ) m_Parent.m_Children.Remove( this );
			m_Parent = newParent;
			if( newParent != null ) newParent.m_Children.Add( this );
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.Pose( position, rotation ); } }

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Quaternion qInverse = Quaternion.Inverse( rotation );
				return Matrix4x4.Pose( qInverse * -position, qInverse );
			}
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild( int index ) { return m_Children[index]; }

		// A direct child by name.
		public Transform Find( string n ) { return m_Children.Find( t => t.name == n ); }

		public Vector3 TransformPoint( Vector3 position ) { return this.position + rotation * position; }
		public Vector3 InverseTransformPoint( Vector3 position ) { return Quaternion.Inverse( rotation ) * ( position - this.position ); }
		public Vector3 InverseTransformDirection( Vector3 direction ) { return Quaternion.Inverse( rotation ) * direction; }

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
