// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// plain physics. A Rigidbody turns forces into velocity and position each fixed step and nothing more;
// there is no collision detection (contacts come from the host through Engine.Trigger/Collide),
// WheelCollider.isGrounded is what the host sets. Physics.Raycast tests the box and sphere colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Forces and torques either queue acceleration until the next Step or change velocity at once;
	/// Step then adds gravity, applies drag and the constraints, and moves the transform. Raycasts
	/// normalize the direction and ask each enabled collider of an active object where the ray
	/// enters it, and Raycast keeps the nearest hit.
	/// </summary>
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 centerOfMass;
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		internal bool sleeping;
		Vector3 accel, angularAccel;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			Apply(f, mode, ref accel, ref velocity);
		}
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			// The torque is divided by the mass, as a force is, so angular response ignores the
			// body's shape; Unity divides torque by the inertia tensor.
			Apply(t, mode, ref angularAccel, ref angularVelocity);
		}
		// A force changes the acceleration until the next step; an impulse changes the velocity at once.
		void Apply(Vector3 f, ForceMode mode, ref Vector3 acceleration, ref Vector3 speed)
		{
			if (isKinematic) return;
			sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: acceleration += f / mass; break;
				case ForceMode.Acceleration: acceleration += f; break;
				case ForceMode.Impulse: speed += f / mass; break;
				case ForceMode.VelocityChange: speed += f; break;
			}
		}
		public void AddForceAtPosition(Vector3 f, Vector3 position) { AddForceAtPosition(f, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode)
		{
			AddForce(f, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, f), mode);
		}

		internal void Step(float dt)
		{
			if (isKinematic || sleeping) { accel = angularAccel = Vector3.zero; return; }
			if (useGravity) accel += Physics.gravity;
			velocity += accel * dt;
			angularVelocity += angularAccel * dt;
			accel = angularAccel = Vector3.zero;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
			transform.position = transform.position + velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// Where a ray (unit direction) first enters this collider; a ray that starts inside doesn't hit it.
		internal virtual bool Hit(Vector3 origin, Vector3 direction, out RaycastHit hit) { hit = new RaycastHit(); return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override bool Hit(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// In the box's own space the ray keeps its parameter: t is the distance along the world ray.
			Vector3 start = transform.InverseTransformPoint(origin), o = start - center, d = transform.InverseTransformPoint(origin + direction) - start;
			float[] from = { o.x, o.y, o.z }, step = { d.x, d.y, d.z }, half = { Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, Math.Abs(size.z) / 2f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int face = -1;
			for (int i = 0; i < 3; i++)
			{
				if (step[i] == 0f)
				{
					if (Math.Abs(from[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - from[i]) / step[i], t2 = (half[i] - from[i]) / step[i];
				if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); face = i; }
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (face < 0 || near > far || near < 0f) return false;
			float[] n = new float[3];
			n[face] = step[face] > 0f ? -1f : 1f;
			hit.distance = near;
			hit.point = origin + direction * near;
			hit.normal = transform.TransformDirection(new Vector3(n[0], n[1], n[2]));
			hit.collider = this;
			return true;
		}
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool Hit(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = transform.TransformPoint(center), scale = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, direction), inside = oc.sqrMagnitude - r * r, disc = b * b - inside;
			if (inside < 0f || disc < 0f) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f) return false;
			hit.distance = t;
			hit.point = origin + direction * t;
			hit.normal = (hit.point - c).normalized;
			hit.collider = this;
			return true;
		}
	}
	public class WheelCollider : Collider
	{
		/// <summary>
		/// Starts true, so a wheel counts as grounded even in the air until the host clears it;
		/// Unity's isGrounded is read-only and comes from the wheel's own suspension contact.
		/// </summary>
		public bool isGrounded = true;
		public float steerAngle, rpm;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = Mathf.Infinity;
		public float breakTorque = Mathf.Infinity;
	}
	public class FixedJoint : Joint { }

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		readonly GameObject other;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		/// <summary>
		/// The single contact sits halfway between the two objects' positions, with its normal
		/// pointing from the other toward this one, whatever their shapes; Unity reports where the
		/// colliders actually touch.
		/// </summary>
		internal Collision(GameObject other, GameObject self)
		{
			this.other = other;
			Rigidbody a = self.GetComponent<Rigidbody>(), b = other.GetComponent<Rigidbody>();
			relativeVelocity = (b != null ? b.velocity : Vector3.zero) - (a != null ? a.velocity : Vector3.zero);
			Vector3 p = (self.transform.position + other.transform.position) * 0.5f;
			Vector3 n = (self.transform.position - other.transform.position).normalized;
			contacts = new ContactPoint[] { new ContactPoint { point = p, normal = n, thisCollider = self.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>() } };
		}
		public GameObject gameObject { get { return other; } }
		public Transform transform { get { return other.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity); }
		// The nearest hit within the distance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in RaycastAll(origin, direction, distance))
				if (!found || h.distance < hit.distance) { hit = h; found = true; }
			return found;
		}
		// Every enabled collider of an active object that the ray enters within the distance.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0f) return hits.ToArray();
			foreach (GameObject g in Engine.Objects())
				if (g.activeInHierarchy)
					foreach (Collider c in g.GetComponents<Collider>())
					{
						RaycastHit h;
						if (c.enabled && c.Hit(origin, d, out h) && h.distance <= distance) hits.Add(h);
					}
			return hits.ToArray();
		}
	}
}
