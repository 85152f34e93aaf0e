// Stand-in for the Unity engine: colliders as axis-aligned boxes centred on their object, plain
// rigidbodies, and a raycast against those boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Physics {
		public static Vector3 gravity => new Vector3(0, -9.81f, 0);

		// The nearest box the ray enters, skipping layer 2 (Ignore Raycast) and a box it starts inside.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (Collider c in colliders.Where(c => c.gameObject.layer != 2)) {
				float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					float a = (c.min[i] - ray.origin[i]) / ray.direction[i], b = (c.max[i] - ray.origin[i]) / ray.direction[i];
					enter = float.IsNaN(a) ? enter : System.Math.Max(enter, System.Math.Min(a, b));
					leave = float.IsNaN(a) ? leave : System.Math.Min(leave, System.Math.Max(a, b));
				}
				if (enter >= 0 && enter <= leave && enter <= nearest) {
					nearest = enter;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, collider = c };
				}
			}
			return hitInfo.collider;
		}

		internal static IEnumerable<Collider> colliders => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled);
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction / direction.magnitude;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public class Collision {
	}

	public class Collider : Behaviour {
		public bool isTrigger;
		internal virtual Vector3 extent => new Vector3(1, 1, 1);
		internal Vector3 min => transform.position - extent / 2;
		internal Vector3 max => transform.position + extent / 2;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 extent => size;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override Vector3 extent => new Vector3(2 * radius, 2 * radius, 2 * radius);
	}

	public class MeshCollider : Collider {
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool detectCollisions = true;
		Vector3 force;

		// Mass 1: applied at the next physics step.
		public void AddForce(Vector3 force) {
			this.force += force;
		}

		// One step of the scheme IntegrationMethods.BackwardEuler uses; a body moving down into a solid
		// box from at or above its top is put back on it, and a fall from above is a collision.
		internal void Step() {
			float dt = Time.deltaTime;
			velocity += force * Time.fixedDeltaTime;
			force = Vector3.zero;
			if (useGravity) velocity += Physics.gravity * dt;
			Vector3 from = transform.position, to = from + velocity * dt;
			transform.position = to;

			Collider own = GetComponent<Collider>();
			if (!detectCollisions || !own || !own.enabled || own.isTrigger) return;
			float half = own.extent.y / 2;
			Collider floor = null;
			foreach (Collider c in Physics.colliders.Where(c => !c.isTrigger && !c.transform.IsChildOf(transform))) {
				Vector3 min = c.min, max = c.max;
				bool over = own.max.x > min.x && own.min.x < max.x && own.max.z > min.z && own.min.z < max.z;
				if (over && to.y - half < max.y && from.y - half >= max.y - 1e-4f && (floor == null || max.y > floor.max.y)) floor = c;
			}
			if (floor == null) return;
			float top = floor.max.y;
			transform.position = new Vector3(to.x, top + half, to.z);
			velocity = Vector3.zero;
			if (from.y - half > top + 1e-4f) {
				Engine.Message(gameObject, "OnCollisionEnter", new Collision());
				Engine.Message(floor.gameObject, "OnCollisionEnter", new Collision());
			}
		}
	}
}
