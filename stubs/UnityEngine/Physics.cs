// Stand-in for the Unity engine: rays against mesh colliders, the camera's rays, and a plain step for a rolling ball.
using System;

namespace UnityEngine {
	public class MeshCollider : Component {
		public Mesh sharedMesh;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point;
		internal Vector3 normal; // faces the ray
	}

	public class Collision { }

	public enum RigidbodyConstraints { None }

	public static class Physics {
		// the nearest triangle of an enabled mesh collider, placed by its object's transform, on the ray
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (GameObject g in GameObject.all) {
				MeshCollider collider = g.GetComponent<MeshCollider>();
				if (collider == null || !collider.enabled || collider.sharedMesh == null) {
					continue;
				}
				Transform t = g.transform;
				Vector3[] w = collider.sharedMesh.vertices;
				for (int i = 0; i < w.Length; i++) {
					w[i].Scale(t.localScale);
					w[i] = t.position + t.rotation * w[i];
				}
				int[] tri = collider.sharedMesh.triangles;
				for (int i = 0; i + 2 < tri.Length; i += 3) {
					Vector3 a = w[tri[i]], e1 = w[tri[i + 1]] - a, e2 = w[tri[i + 2]] - a;
					Vector3 p = Vector3.Cross(d, e2), s = origin - a, q = Vector3.Cross(s, e1);
					float det = Vector3.Dot(e1, p);
					if (Math.Abs(det) < 1e-12f) {
						continue;
					}
					float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(d, q) / det, dist = Vector3.Dot(e2, q) / det;
					if (u < 0 || v < 0 || u + v > 1 || dist < 0 || dist > maxDistance) {
						continue;
					}
					maxDistance = dist;
					found = true;
					hit.point = origin + d * dist;
					hit.normal = Vector3.Cross(e1, e2).normalized;
					if (Vector3.Dot(hit.normal, d) > 0) {
						hit.normal = hit.normal * -1;
					}
				}
			}
			return found;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
	}

	// a perspective camera, 60 degrees from the bottom of the screen to the top
	public class Camera : Component {
		public static Camera main { get {
			GameObject g = GameObject.all.Find(o => o.GetComponent<Camera>() != null);
			return g == null ? null : g.GetComponent<Camera>();
		} }
		public Ray ScreenPointToRay(Vector3 p) {
			float h = (float)Math.Tan(Math.PI / 6), aspect = (float)Screen.width / Screen.height;
			Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * h * aspect, (p.y / Screen.height * 2 - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	// a ball of radius 0.1 under gravity, resting on the mesh collider under it
	public class Rigidbody : Component {
		const float radius = 0.1f;
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag = 0, angularDrag = 0.05f;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		float maxAngularVelocity = 7;
		Vector3 force, torque, normal = new Vector3(0, 1, 0);
		bool touching;
		public void SetMaxAngularVelocity(float max) { maxAngularVelocity = max; }
		// the engine's default mode: a force, applied over the next step
		public void AddForce(float x, float y, float z) { force = force + new Vector3(x, y, z); }
		public void AddTorque(float x, float y, float z) { torque = torque + new Vector3(x, y, z); }

		internal void Step(float dt) {
			Vector3 f = force + new Vector3(0, -9.81f * mass, 0);
			float damping = drag;
			if (touching && !freezeRotation) {
				// it rolls: the ground turns the torque into a push, turning the ball takes 2/7 of each push, and its angular drag slows it too
				Vector3 along = f - normal * Vector3.Dot(f, normal);
				f = f - along + (along + Vector3.Cross(torque, normal) * (1 / radius)) * (1 / 1.4f);
				damping = (drag + 0.4f * angularDrag) / 1.4f;
			}
			velocity = (velocity + f * (dt / mass)) * (1 / (1 + damping * dt));
			if (touching && freezeRotation) {
				// a ball that may not turn slides, and friction holds it
				Vector3 slide = velocity - normal * Vector3.Dot(velocity, normal);
				float grip = 0.6f * 9.81f * normal.y * dt, speed = slide.magnitude;
				velocity = velocity - slide * (speed <= grip ? 1 : grip / speed);
			}
			angularVelocity = freezeRotation ? new Vector3() : (angularVelocity + torque * (dt / (0.4f * mass * radius * radius))) * (1 / (1 + angularDrag * dt));
			if (angularVelocity.magnitude > maxAngularVelocity) {
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			}
			force = torque = new Vector3();
			transform.position = transform.position + velocity * dt;

			RaycastHit ground;
			Vector3 p = transform.position;
			bool contact = Physics.Raycast(p + new Vector3(0, 10, 0), new Vector3(0, -1, 0), out ground, 100) && p.y - radius < ground.point.y + 0.01f;
			if (contact) {
				normal = ground.normal;
				transform.position = new Vector3(p.x, Math.Max(p.y, ground.point.y + radius), p.z);
				velocity = velocity - normal * Math.Min(0, Vector3.Dot(velocity, normal));
			}
			if (contact != touching) {
				touching = contact;
				foreach (Component c in gameObject.components.ToArray()) {
					Engine.Send(c, contact ? "OnCollisionEnter" : "OnCollisionExit", new Collision());
				}
			}
		}
	}
}
