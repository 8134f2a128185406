// Stand-in for Unity's physics types: Rigidbody, colliders, Physics casts, rays, hits and
// collisions. Unity is the host and is not rebuilt here: bodies move by their velocity and the
// accelerations given them, with no gravity and no colliders, so casts find nothing.
namespace UnityEngine
{
	public enum ForceMode
	{
		Acceleration
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;

		internal Vector3 m_vAcceleration;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		// Summed over the step and applied by the physics step.
		public void AddForce( Vector3 force, ForceMode mode )
		{
			m_vAcceleration += force;
		}

		public void MoveRotation( Quaternion rot )
		{
			transform.rotation = rot;
		}
	}

	public class Collider : Component
	{
	}

	public class CapsuleCollider : Collider
	{
		public int direction;
		public Vector3 center;
		public float height;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int( LayerMask mask ) { return mask.value; }
		public static implicit operator LayerMask( int mask ) { return new LayerMask { value = mask }; }
	}

	public struct Ray
	{
		public Ray( Vector3 origin, Vector3 direction )
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; private set; }
		public Vector3 direction { get; private set; }

		public Vector3 GetPoint( float distance ) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	public static class Physics
	{
		// The stand-in world has no colliders, so nothing is ever hit.
		public static bool Raycast( Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask )
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Linecast( Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask )
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct ContactPoint
	{
		public ContactPoint( Vector3 point, Vector3 normal )
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
	}

	// Made by the host, which plays the physics engine's part in reporting a collision.
	public class Collision
	{
		public Collision( Vector3 relativeVelocity, ContactPoint[] contacts )
		{
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public Vector3 relativeVelocity { get; private set; }
		public ContactPoint[] contacts { get; private set; }
	}
}
