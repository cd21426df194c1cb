// Stand-in for Unity's engine: colliders, Rigidbody, CharacterController and the contact records (state only; no physics simulation runs).
namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	public enum CollisionFlags { None = 0 }

	public class Collider : Component
	{
		public bool isTrigger;

		// the point of the collider's world-space box nearest to the position
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 c = transform.TransformPoint(LocalCenter);
			Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f;
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			return new Vector3(Mathf.Clamp(position.x, c.x - s.x, c.x + s.x), Mathf.Clamp(position.y, c.y - s.y, c.y + s.y), Mathf.Clamp(position.z, c.z - s.z, c.z + s.z));
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	// upright (Y axis) capsule
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center;

		// no collision world: the transform moves by the whole motion
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		// an impulse only changes the kept velocity (of a body of mass 1)
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	// what the host hands to OnControllerColliderHit
	public class ControllerColliderHit
	{
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
