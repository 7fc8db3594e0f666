// A stand-in for Unity's engine, written from the calls in src/Assets; it is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
	}

	public class BoxCollider : Collider {}

	public class CharacterController : Collider {
		public void Move(Vector3 motion) {
			var from = transform.position;
			transform.position = from + motion;
			// Unity's CharacterController slides along what it hits; here the whole move is undone
			// if it ends overlapping any solid collider.
			if (Engine.Active<Collider>().Any(c => c != this && !c.isTrigger && Physics.Overlap(this, c))) transform.position = from;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public Transform transform;
	}

	public struct Ray2D {}
	public struct RaycastHit2D {}

	public static class Physics {
		internal static bool Overlap(Collider a, Collider b) {
			for (int k = 0; k < 3; k++) {
				if (Math.Abs(a.transform.position[k] - b.transform.position[k]) >= (a.size[k] + b.size[k]) / 2) return false;
			}
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (var c in Engine.Active<Collider>().Where(c => !c.isTrigger)) {
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int face = 0;
				for (int k = 0; k < 3; k++) {
					float low = c.transform.position[k] - c.size[k] / 2 - origin[k], high = low + c.size[k];
					if (direction[k] == 0) {
						if (low > 0 || high < 0) exit = -1;
						continue;
					}
					float t = Math.Min(low / direction[k], high / direction[k]);
					if (t > enter) {
						enter = t;
						face = k;
					}
					exit = Math.Min(exit, Math.Max(low / direction[k], high / direction[k]));
				}
				if (enter > 0 && enter <= exit && enter < nearest) {
					nearest = enter;
					float s = -Math.Sign(direction[face]);
					hit.point = origin + direction * enter;
					hit.normal = new Vector3(face == 0 ? s : 0, face == 1 ? s : 0, face == 2 ? s : 0);
					hit.transform = c.transform;
				}
			}
			return hit.transform != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Engine.Active<Collider>().Where(c => {
				var box = c.transform.position;
				var closest = new Vector3(Math.Clamp(position.x, box.x - c.size.x / 2, box.x + c.size.x / 2), Math.Clamp(position.y, box.y - c.size.y / 2, box.y + c.size.y / 2), Math.Clamp(position.z, box.z - c.size.z / 2, box.z + c.size.z / 2));
				return (closest - position).magnitude <= radius;
			}).ToArray();
		}
	}
}
