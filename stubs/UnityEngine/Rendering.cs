// Part of the stand-in for the Unity engine (not the engine): cameras, meshes and materials, nothing drawn.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor;

		/// <summary>The old spelling of fieldOfView.</summary>
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The ray through a screen pixel (from the bottom-left), cast as an orthographic camera casts
		/// it: it starts on the camera's plane, offset by (2*x/width-1)*orthographicSize*aspect along
		/// the camera's right and (2*y/height-1)*orthographicSize along its up, and runs along the
		/// camera's forward.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float nx = 2f * position.x / Screen.width - 1f;
			float ny = 2f * position.y / Screen.height - 1f;
			Quaternion q = transform.rotation;
			Vector3 right = q * Vector3.right, up = q * Vector3.up, forward = q * Vector3.forward;
			return new Ray(transform.position + right * (nx * orthographicSize * aspect) + up * (ny * orthographicSize), forward);
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { }
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public int renderQueue;

		public Material(Shader shader) { }
	}

	public class Renderer : Component {
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		Mesh the_mesh;

		public Mesh mesh {
			get { if (the_mesh == null) the_mesh = new Mesh(); return the_mesh; }
			set { the_mesh = value; }
		}
	}

	/// <summary>Keeps copies of the arrays assigned to it, as the engine does.</summary>
	public class Mesh : Object {
		Vector3[] the_vertices = new Vector3[0];
		Vector2[] the_uv = new Vector2[0];
		Color[] the_colors = new Color[0];
		int[] the_triangles = new int[0];

		public Bounds bounds;

		public Vector3[] vertices { get { return (Vector3[])the_vertices.Clone(); } set { the_vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])the_uv.Clone(); } set { the_uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])the_colors.Clone(); } set { the_colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])the_triangles.Clone(); } set { the_triangles = (int[])value.Clone(); } }

		public void Clear() {
			the_vertices = new Vector3[0];
			the_uv = new Vector2[0];
			the_colors = new Color[0];
			the_triangles = new int[0];
		}
	}

	/// <summary>A box of the given size round center, moved by the object's position (not turned or scaled).</summary>
	public class BoxCollider : Component {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Hits the box's surface where the ray enters it (or the ray's origin when it starts inside).</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			Vector3 o = ray.origin - transform.position, d = ray.direction;
			float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
			float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (ds[i] == 0f) {
					if (os[i] < lo[i] || os[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			if (tmax < 0f || tmin > tmax) return false;
			float hit = Mathf.Max(tmin, 0f);
			if (hit > distance) return false;
			hitInfo.point = ray.origin + ray.direction * hit;
			return true;
		}
	}
}
