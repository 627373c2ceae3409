// Engine stand-in: Unity's rendering-side components with nothing drawn: Renderer and its Material, Camera
// projection (WorldToScreenPoint, ScreenPointToRay), meshes, projector, particles and image-effect calls as placeholders.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;
		[NonSerialized] bool instanced;
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }
		public Material material
		{
			get
			{
				if (!instanced) { m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material) { name = m_Material.name + " (Instance)" }; instanced = true; }
				return m_Material;
			}
			set { m_Material = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		// The game's cameras see 60 degrees unzoomed (Ironsights.defaultFov, SmoothMouseLook); the example sets the UI camera's size.
		public float fieldOfView = 60f, orthographicSize;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public static Camera main
		{
			get { foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c; return null; }
		}
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return Array.FindAll(Array.ConvertAll(FindObjectsOfType(typeof(Camera)), c => (Camera)c), c => c.enabled); } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect r = pixelRect; return r.height == 0f ? 1f : r.width / r.height; } }
		// Half extents of the view at distance z, in the camera's local space.
		Vector2 Half(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 h = Half(l.z);
			Rect r = pixelRect;
			return new Vector3(r.x + (l.x / h.x + 1f) * 0.5f * r.width, r.y + (l.y / h.y + 1f) * 0.5f * r.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			Vector2 h = Half(position.z);
			Vector3 l = new Vector3(((position.x - r.x) / r.width * 2f - 1f) * h.x, ((position.y - r.y) / r.height * 2f - 1f) * h.y, position.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			// From the point on the camera's plane through the point one unit ahead.
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray(o, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - o);
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
	public class Projector : Behaviour { }
	public class RenderTexture : Texture { }
	// Image effects: nothing is rendered, so OnRenderImage never runs and Blit draws nothing.
	public class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
	public class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}

	// Particles are not simulated: emitters and systems are placeholders that keep their switches.
	public class ParticleEmitter : Component
	{
		public void Emit() { }
	}
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}
}
