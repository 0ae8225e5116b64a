// Stand-in for the Unity engine: renderers, materials, textures, sprites, meshes, text meshes,
// canvases and RectTransform. Nothing is drawn: each keeps the state the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader;
		public int renderQueue = -1;
		public Texture mainTexture;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; mainTexture = source.mainTexture; name = source.name; foreach (var p in source.offsets) offsets[p.Key] = p.Value; foreach (var p in source.colors) colors[p.Key] = p.Value; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(1f, 1f, 1f, 1f); }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : new Vector2(0f, 0f); }
	}

	public class Renderer : Component
	{
		Material shared, own;

		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Material sharedMaterial { get { return shared; } set { shared = value; own = null; } }

		/// <summary>As in Unity: the first read makes this renderer's own copy of the shared material.</summary>
		public Material material {
			get {
				if (own is null) { own = shared is not null ? new Material(shared) : new Material(); shared = own; }
				return own;
			}
			set { shared = own = value; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public bool flipX, flipY;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}

	public class MeshFilter : Component
	{
		Mesh own, shared;

		public Mesh sharedMesh { get { return shared; } set { shared = value; own = null; } }

		/// <summary>As in Unity: the first read makes this filter's own copy of the shared mesh.</summary>
		public Mesh mesh {
			get {
				if (own is null) { own = new Mesh { name = shared is not null ? shared.name : "" }; if (shared is not null) own.vertices = (Vector3[])shared.vertices.Clone(); shared = own; }
				return own;
			}
			set { shared = own = value; }
		}
	}

	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Font font;
		public int fontSize;
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
