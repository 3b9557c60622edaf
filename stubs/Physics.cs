// Stand-in for Unity's camera and physics (UnityEngine), not Unity's code: an orthographic camera,
// 100 pixels a unit around the screen's centre along its own right and up axes, and raycasts
// against box colliders.
namespace UnityEngine
{
	public class Camera : Component
	{
		const float PixelsPerUnit = 100;

		/// <summary>
		/// The first active camera in the loaded objects.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Transform root in Engine.roots)
				{
					Camera camera = root.GetComponentInChildren<Camera>();
					if (camera != null)
					{
						return camera;
					}
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			var local = new Vector3((screen.x - Screen.width / 2f) / PixelsPerUnit, (screen.y - Screen.height / 2f) / PixelsPerUnit, screen.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			return new Vector3(local.x * PixelsPerUnit + Screen.width / 2f, local.y * PixelsPerUnit + Screen.height / 2f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.rotation * new Vector3(0, 0, 1));
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public BoxCollider collider;
		public float distance;
	}

	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		/// <summary>
		/// Finds the nearest active box collider, on a layer in the mask, that the ray enters within
		/// maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			bool hit = false;
			foreach (Transform root in Engine.roots)
			{
				foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
				{
					if ((layerMask & (1 << box.gameObject.layer)) == 0)
					{
						continue;
					}
					// In the box's own space the ray's parameter still counts world units.
					Vector3 origin = box.transform.InverseTransformPoint(ray.origin) - box.center;
					Vector3 direction = box.transform.InverseTransformVector(ray.direction);
					float near = 0;
					float far = hitInfo.distance;
					for (int axis = 0; axis < 3; axis++)
					{
						float half = box.size[axis] / 2;
						if (Mathf.Abs(direction[axis]) < 1e-6f)
						{
							if (Mathf.Abs(origin[axis]) > half)
							{
								far = -1;
							}
							continue;
						}
						float enter = (-half - origin[axis]) / direction[axis];
						float exit = (half - origin[axis]) / direction[axis];
						near = System.Math.Max(near, System.Math.Min(enter, exit));
						far = System.Math.Min(far, System.Math.Max(enter, exit));
					}
					if (near <= far)
					{
						hitInfo = new RaycastHit { collider = box, distance = near };
						hit = true;
					}
				}
			}
			return hit;
		}
	}
}
