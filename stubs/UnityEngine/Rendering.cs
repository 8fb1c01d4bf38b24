// Stand-in for renderers, materials, shaders, meshes, textures, TextMesh, Projector and light probes (Unity 4 engine): they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public int lightmapIndex = -1;
		public int sortingOrder;
		internal Material[] m_materials = new Material[0];
		internal bool[] m_instanced = new bool[0];

		public bool isVisible
		{
			// Unity's isVisible is true only when some camera sees the renderer; this stub looks
			// only at the enabled flag and the object's active state.
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public Bounds bounds
		{
			// A one-unit box at the transform's position, whereas Unity returns the world-space
			// box around what the renderer draws.
			get { return new Bounds(transform.position, Vector3.one); }
		}

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0)
				{
					sharedMaterials = new Material[] { value };
				}
				else
				{
					m_materials[0] = value;
					m_instanced[0] = false;
				}
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set
			{
				m_materials = value == null ? new Material[0] : (Material[])value.Clone();
				m_instanced = new bool[m_materials.Length];
			}
		}

		public Material material
		{
			get
			{
				if (m_materials.Length == 0)
				{
					sharedMaterials = new Material[] { null };
				}
				return Instance(0);
			}
			set
			{
				sharedMaterial = value;
				m_instanced[0] = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Material[] result = new Material[m_materials.Length];
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = Instance(i);
				}
				return result;
			}
			set
			{
				sharedMaterials = value;
				for (int i = 0; i < m_instanced.Length; i++)
				{
					m_instanced[i] = true;
				}
			}
		}

		Material Instance(int i)
		{
			if (m_instanced.Length != m_materials.Length)
			{
				Array.Resize(ref m_instanced, m_materials.Length);
			}
			if (!m_instanced[i])
			{
				Material shared = m_materials[i];
				Material copy = shared != null ? new Material(shared) : new Material((Shader)null);
				copy.name = (shared != null ? shared.name : "Default-Diffuse") + " (Instance)";
				m_materials[i] = copy;
				m_instanced[i] = true;
			}
			return m_materials[i];
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		internal float[] blendShapeWeights = new float[0];

		public float GetBlendShapeWeight(int index)
		{
			return index < blendShapeWeights.Length ? blendShapeWeights[index] : 0f;
		}

		public void SetBlendShapeWeight(int index, float value)
		{
			if (index >= blendShapeWeights.Length)
			{
				Array.Resize(ref blendShapeWeights, index + 1);
			}
			blendShapeWeights[index] = value;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				// Unity's mesh getter returns a copy of the shared mesh on first use; this stub
				// hands back sharedMesh itself, so changes reach every filter sharing it, and only
				// makes a new mesh when none is set.
				if (sharedMesh == null)
				{
					sharedMesh = new Mesh();
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name yields a new Shader here, while Unity's Find returns null for a shader it
			// does not know.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			shader = mat.shader;
			renderQueue = mat.renderQueue;
			colors = new Dictionary<string, Color>(mat.colors);
			floats = new Dictionary<string, float>(mat.floats);
			vectors = new Dictionary<string, Vector4>(mat.vectors);
			textures = new Dictionary<string, Texture>(mat.textures);
			offsets = new Dictionary<string, Vector2>(mat.offsets);
			scales = new Dictionary<string, Vector2>(mat.scales);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public bool HasProperty(string propertyName)
		{
			// Always true in this stub; Unity answers from the material's shader.
			return true;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			scales[propertyName] = scale;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}
	}

	public sealed class Mesh : Object
	{
		internal Vector3[] m_vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;
		internal List<int[]> subMeshes = new List<int[]> { new int[0] };

		// like Unity, setting the vertices recalculates the bounds
		public Vector3[] vertices
		{
			// Gives the stored array itself, so writing into it changes the mesh, whereas Unity's
			// getter returns a copy.
			get { return m_vertices; }
			set
			{
				m_vertices = value ?? new Vector3[0];
				RecalculateBounds();
			}
		}

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		public Color32[] colors32
		{
			get
			{
				Color32[] result = new Color32[colors.Length];
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = colors[i];
				}
				return result;
			}
			set
			{
				colors = new Color[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					colors[i] = value[i];
				}
			}
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] t in subMeshes)
				{
					all.AddRange(t);
				}
				return all.ToArray();
			}
			set { subMeshes = new List<int[]> { value ?? new int[0] }; }
		}

		public int subMeshCount
		{
			get { return subMeshes.Count; }
			set
			{
				while (subMeshes.Count < value)
				{
					subMeshes.Add(new int[0]);
				}
				while (subMeshes.Count > value && subMeshes.Count > 1)
				{
					subMeshes.RemoveAt(subMeshes.Count - 1);
				}
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			subMeshCount = Math.Max(subMeshCount, submesh + 1);
			subMeshes[submesh] = triangles ?? new int[0];
		}

		public int[] GetTriangles(int submesh)
		{
			// Returns the stored array, not a copy as Unity does.
			return subMeshes[submesh];
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			subMeshes = new List<int[]> { new int[0] };
		}

		/// <summary>
		/// Empty here, so normals stay as they were, while Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public sealed class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.ARGB32;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		// Reads only the size of a PNG or JPEG image; the pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
			{
				return false;
			}
			if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					int marker = data[i + 1];
					int size = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
								return true;
					}
					i += 2 + size;
				}
			}
			return false;
		}
	}

	public sealed class Projector : Behaviour
	{
		public Material material;
		public float orthographicSize = 10f;
		public float fieldOfView = 60f;
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	public sealed class Font : Object
	{
		public Material material;
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public float offsetZ;
		public float tabSize = 4f;
		public bool richText = true;
	}

	public sealed class LightProbes : Object
	{
		public float[] coefficients = new float[0];
	}

	public static class LightmapSettings
	{
		public static LightProbes lightProbes;
	}
}
