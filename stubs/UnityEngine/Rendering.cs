// Stand-in for the Unity engine: renderers, materials, sprites, meshes, text meshes and
// RectTransform. Nothing is drawn: each keeps the state the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public int renderQueue = -1;
		public Color color = new Color(1f, 1f, 1f, 1f);

		public Material() { }
		public Material(Material source) { name = source.name; renderQueue = source.renderQueue; color = source.color; foreach (var p in source.offsets) offsets[p.Key] = p.Value; }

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
	}

	public class Sprite : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}
}
