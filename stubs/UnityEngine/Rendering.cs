// Stand-in for Unity's rendering objects, as plain holders (nothing is drawn): Renderer, SpriteRenderer,
// MeshRenderer, MeshFilter, Mesh, Material, Shader, Texture, Texture2D, Sprite, TextMesh, TextAsset.
// Renderer.bounds is computed in world space from what the object shows (mesh, sprite or text);
// Renderer.material and MeshFilter.mesh make a private copy on first use, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _sharedMaterial;

		public bool enabled { get; set; } = true;

		public string sortingLayerName { get; set; } = "Default";

		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return _sharedMaterial; }
			set { _sharedMaterial = value; }
		}

		// The renderer's own copy of its material, made on first get.
		public Material material
		{
			get
			{
				if (_sharedMaterial == null)
					return null;
				if (_sharedMaterial._owner != this)
				{
					var copy = new Material(_sharedMaterial);
					copy.name = _sharedMaterial.name + " (Instance)";
					copy._owner = this;
					_sharedMaterial = copy;
				}
				return _sharedMaterial;
			}
			set { _sharedMaterial = value; }
		}

		// The world box around what this object shows; an empty box at the position when it shows nothing.
		public Bounds bounds
		{
			get
			{
				Bounds local;
				if (!TryGetLocalBounds(out local))
					return new Bounds(transform.position, Vector3.zero);
				Vector3 min = local.min;
				Vector3 max = local.max;
				var t = transform;
				Vector3 wmin = Vector3.zero;
				Vector3 wmax = Vector3.zero;
				for (int i = 0; i < 8; i++)
				{
					var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
					Vector3 w = t.TransformPoint(corner);
					wmin = i == 0 ? w : Vector3.Min(wmin, w);
					wmax = i == 0 ? w : Vector3.Max(wmax, w);
				}
				return new Bounds((wmin + wmax) * 0.5f, wmax - wmin);
			}
		}

		internal virtual bool TryGetLocalBounds(out Bounds local)
		{
			var filter = GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null)
			{
				local = filter.sharedMesh.bounds;
				return true;
			}
			var text = GetComponent<TextMesh>();
			if (text != null)
			{
				local = text.LocalBounds();
				return true;
			}
			local = new Bounds();
			return false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;

		internal override bool TryGetLocalBounds(out Bounds local)
		{
			if (sprite != null)
			{
				local = sprite.bounds;
				return true;
			}
			return base.TryGetLocalBounds(out local);
		}
	}

	public class MeshFilter : Component
	{
		Mesh _sharedMesh;

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}

		// The filter's own mesh: a mesh given here that no other filter owns becomes its own; otherwise the
		// first get makes a copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (_sharedMesh == null)
					return null;
				if (_sharedMesh._owner != this)
				{
					var copy = new Mesh();
					copy.CopyFrom(_sharedMesh);
					copy.name = _sharedMesh.name + " Instance";
					copy._owner = this;
					_sharedMesh = copy;
				}
				return _sharedMesh;
			}
			set
			{
				_sharedMesh = value;
				if (value != null && value._owner == null)
					value._owner = this;
			}
		}
	}

	public class Mesh : Object
	{
		internal MeshFilter _owner;
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		Bounds _bounds;

		public Mesh()
		{
		}

		public int vertexCount
		{
			get { return _vertices.Length; }
		}

		// Arrays are copied in and out, as Unity does.
		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set { _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])_normals.Clone(); }
			set { _normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = value != null ? (Color[])value.Clone() : new Color[0]; }
		}

		// Assigning triangles recalculates the bounds, as Unity does; indices past the vertices are refused.
		public int[] triangles
		{
			get { return (int[])_triangles.Clone(); }
			set
			{
				var tris = value != null ? (int[])value.Clone() : new int[0];
				foreach (int index in tris)
				{
					if (index < 0 || index >= _vertices.Length)
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				}
				_triangles = tris;
				RecalculateBounds();
			}
		}

		public Bounds bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		// Only a hint for uploading the mesh to the GPU in Unity; nothing to do here.
		public void MarkDynamic()
		{
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool keepVertexLayout)
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
			_bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				_bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = _vertices[0];
			Vector3 max = _vertices[0];
			foreach (var v in _vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			_bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex gets the normalized sum of the (area-weighted) normals of the triangles using it.
		public void RecalculateNormals()
		{
			var sums = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < _triangles.Length; i += 3)
			{
				int a = _triangles[i];
				int b = _triangles[i + 1];
				int c = _triangles[i + 2];
				Vector3 n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				sums[a] += n;
				sums[b] += n;
				sums[c] += n;
			}
			for (int i = 0; i < sums.Length; i++)
				sums[i] = sums[i].normalized;
			_normals = sums;
		}

		internal void CopyFrom(Mesh other)
		{
			_vertices = (Vector3[])other._vertices.Clone();
			_normals = (Vector3[])other._normals.Clone();
			_uv = (Vector2[])other._uv.Clone();
			_colors = (Color[])other._colors.Clone();
			_triangles = (int[])other._triangles.Clone();
			_bounds = other._bounds;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();

		Shader(string name)
		{
			this.name = name;
		}

		// The shader of that name (one instance per name).
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader shader;
			if (!_byName.TryGetValue(name, out shader))
			{
				shader = new Shader(name);
				_byName[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		internal Renderer _owner;

		Material()
		{
		}

		public Material(Shader shader)
		{
			if (shader == null)
				throw new ArgumentNullException("shader");
			this.shader = shader;
			renderQueue = 2000;
		}

		public Material(Material source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			renderQueue = source.renderQueue;
		}

		public Shader shader { get; set; }

		public Texture mainTexture { get; set; }

		public Color color { get; set; } = Color.white;

		public int renderQueue { get; set; }
	}

	public class Texture : Object
	{
		int _width;
		int _height;

		protected Texture()
		{
		}

		public virtual int width
		{
			get { return _width; }
			set { _width = value; }
		}

		public virtual int height
		{
			get { return _height; }
			set { _height = value; }
		}
	}

	// Blank placeholder art: a size and a name.
	public class Texture2D : Texture
	{
		Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		Texture2D _texture;
		Rect _rect;
		Vector2 _pivot;
		float _pixelsPerUnit;

		Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		// pivot is normalized within rect (0.5, 0.5 = centre), as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			var sprite = new Sprite();
			sprite._texture = texture;
			sprite._rect = rect;
			sprite._pivot = pivot;
			sprite._pixelsPerUnit = pixelsPerUnit;
			if (texture != null)
				sprite.name = texture.name;
			return sprite;
		}

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return _rect; } }
		public Rect textureRect { get { return _rect; } }
		public float pixelsPerUnit { get { return _pixelsPerUnit; } }

		// In pixels from the rect's bottom-left corner.
		public Vector2 pivot { get { return new Vector2(_pivot.x * _rect.width, _pivot.y * _rect.height); } }

		// Local bounds in world units, around the pivot.
		public Bounds bounds
		{
			get
			{
				float w = _rect.width / _pixelsPerUnit;
				float h = _rect.height / _pixelsPerUnit;
				var center = new Vector3((0.5f - _pivot.x) * w, (0.5f - _pivot.y) * h, 0f);
				return new Bounds(center, new Vector3(w, h, 0f));
			}
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";

		public Color color { get; set; } = Color.white;

		public float characterSize { get; set; } = 1f;

		// 0 means the font's default size (13 here).
		public int fontSize { get; set; }

		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;

		// An estimate of the text's box: a line is a tenth of the font size (times characterSize) high and
		// a character about 0.6 of a line wide; placed around the position by the anchor.
		internal Bounds LocalBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (var line in lines)
				longest = Math.Max(longest, line.Length);
			float lineHeight = (fontSize > 0 ? fontSize : 13) * 0.1f * characterSize;
			float w = longest * lineHeight * 0.6f;
			float h = lines.Length * lineHeight;
			int column = (int)anchor % 3;
			int row = (int)anchor / 3;
			float x = column == 0 ? w * 0.5f : column == 1 ? 0f : -w * 0.5f;
			float y = row == 0 ? -h * 0.5f : row == 1 ? 0f : h * 0.5f;
			return new Bounds(new Vector3(x, y, 0f), new Vector3(w, h, 0f));
		}
	}

	public class TextAsset : Object
	{
		string _text;

		public TextAsset()
			: this("")
		{
		}

		public TextAsset(string text)
		{
			_text = text ?? "";
		}

		public string text { get { return _text; } }
	}
}
