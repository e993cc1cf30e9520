// Stand-in for Unity's engine (cameras, renderers, materials, textures, sprites, Graphics): plain
// objects that keep what is set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();

		public float orthographicSize = 5f;
		public bool orthographic;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public Camera()
		{
			cameras.Add(this);
		}

		public static Camera main
		{
			// Unity's Camera.main returns the first enabled camera tagged "MainCamera". This stub
			// ignores tags and returns the first Camera found on an active object.
			get { return FindObjectOfType<Camera>(); }
		}

		public static Camera[] allCameras
		{
			get { cameras.RemoveAll(c => c.destroyed); return cameras.FindAll(c => c.isActiveAndEnabled).ToArray(); }
		}

		/// <summary>
		/// These conversions return their input unchanged, and the ray always points along world
		/// forward. Unity projects through the camera's position, rotation and projection.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
		public void Render() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material("Default");
		public Material sharedMaterial;
		public Material[] materials = new Material[0];
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public int renderQueue;

		public Material(string contents) { name = contents; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }

		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (float)v : 0f; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

		public bool Create() { return true; }
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Texture2D texture;
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
