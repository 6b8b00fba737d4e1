// Stand-in for Unity's 2D physics, plain: bodies move by their velocity each fixed step, forces and
// torques change velocities, a wheel joint's motor turns its connected body, and a raycast straight
// up or down finds box and circle colliders. There is no gravity and no contact solver: the host
// sends the contact messages.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public void AddForce(Vector2 force) { velocity += force * (Time.fixedDeltaTime / mass); }
		public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct JointMotor2D { public float motorSpeed, maxMotorTorque; }
	public struct JointSuspension2D { public float dampingRatio, frequency, angle; }
	public struct JointAngleLimits2D { public float min, max; }

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public bool enableCollision;
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor, connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor, useLimits;
		public JointMotor2D motor;
		public JointAngleLimits2D limits;
	}

	public class WheelJoint2D : AnchoredJoint2D
	{
		public bool useMotor;
		public JointMotor2D motor;
		public JointSuspension2D suspension;
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
		public float distance;
		public Collider2D collider;
	}

	public static class Physics2D
	{
		static T[] Live<T>() where T : Component
		{
			return Object.FindObjectsOfType<T>().Where(c => !(c is Behaviour b) || b.enabled).ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (WheelJoint2D joint in Live<WheelJoint2D>())
				if (joint.useMotor && joint.connectedBody != null) joint.connectedBody.angularVelocity = joint.motor.motorSpeed;
			foreach (Rigidbody2D body in Live<Rigidbody2D>())
			{
				body.transform.position += (Vector3)(body.velocity * dt);
				body.transform.Rotate(new Vector3(0, 0, body.angularVelocity * dt));
			}
		}

		/// <summary>Straight up or down only: the nearest collider on a layer in the mask within distance.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var best = new RaycastHit2D();
			float sign = direction.y >= 0 ? 1 : -1;
			foreach (Collider2D c in Live<Collider2D>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector2 centre = (Vector2)c.transform.position + c.offset;
				float dx = origin.x - centre.x, half;
				if (c is BoxCollider2D box) { if (Math.Abs(dx) > box.size.x / 2) continue; half = box.size.y / 2; }
				else if (c is CircleCollider2D circle) { if (Math.Abs(dx) > circle.radius) continue; half = (float)Math.Sqrt(circle.radius * circle.radius - dx * dx); }
				else continue;
				// The surface the ray meets first: the near side, or the origin when it starts inside.
				float near = centre.y - sign * half, far = centre.y + sign * half;
				float along = (near - origin.y) * sign;
				if ((far - origin.y) * sign < 0) continue;
				if (along < 0) along = 0;
				if (along > distance || (best.collider != null && along >= best.distance)) continue;
				best = new RaycastHit2D { collider = c, distance = along, point = new Vector2(origin.x, origin.y + sign * along) };
			}
			return best;
		}
	}
}
