// Stand-in for the Unity engine (Camera, Renderer, MeshRenderer, Material, Texture, Texture2D, Projector): hold state, draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		float m_Aspect = -1f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in Lifecycle.FindLive(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				// With no enabled camera tagged MainCamera, this gives the first enabled camera
				// found, unlike Unity, whose Camera.main is then null.
				return first;
			}
		}

		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : pixelWidth / (float)pixelHeight; }
			set { m_Aspect = value; }
		}

		public int pixelWidth
		{
			get { return Math.Max(1, (int)(Screen.width * rect.width)); }
		}

		public int pixelHeight
		{
			get { return Math.Max(1, (int)(Screen.height * rect.height)); }
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); }
		}

		float HalfHeightAt(float z)
		{
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		internal Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			if (Math.Abs(halfH) < 1E-12f) halfH = halfH < 0f ? -1E-12f : 1E-12f;
			float halfW = halfH * aspect;
			return new Vector3((v.x / halfW + 1f) * 0.5f, (v.y / halfH + 1f) * 0.5f, v.z);
		}

		internal Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeightAt(position.z);
			float halfW = halfH * aspect;
			Vector3 v = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
			return transform.position + transform.rotation * v;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 vp = WorldToViewportPoint(position);
			return ViewportToScreenPoint(vp);
		}

		internal Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			return new Vector3((position.x - pr.x) / pr.width, (position.y - pr.y) / pr.height, position.z);
		}

		internal Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
		}

		internal Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isVisible
		{
			// Checks only the enabled flag and the hierarchy, where Unity reports whether any
			// camera actually sees the renderer.
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		// First access gives this renderer its own copies of the materials, as the engine does.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new Material[] { new Material() };
				Instance();
				return m_Materials[0];
			}
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}

		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
			{
				if (m_Materials[i] != null)
				{
					Material copy = new Material(m_Materials[i]);
					copy.name = m_Materials[i].name + " (Instance)";
					m_Materials[i] = copy;
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	// Properties are kept by name; the shader is not modelled.
	public class Material : Object, ICloneState
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			((ICloneState)source).CopyStateTo(this);
		}

		void ICloneState.CopyStateTo(object target)
		{
			Material m = (Material)target;
			foreach (KeyValuePair<string, Color> p in m_Colors) m.m_Colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in m_Textures) m.m_Textures[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in m_Offsets) m.m_Offsets[p.Key] = p.Value;
		}

		public Color color
		{
			get
			{
				Color c;
				return m_Colors.TryGetValue("_Color", out c) ? c : Color.white;
			}
			set { m_Colors["_Color"] = value; }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 v;
				return m_Offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero;
			}
			set { m_Offsets["_MainTex"] = value; }
		}

		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14,
		PVRTC_RGB2 = 30,
		PVRTC_RGBA2 = 31,
		PVRTC_RGB4 = 32,
		PVRTC_RGBA4 = 33,
		ETC_RGB4 = 34
	}

	public class Texture : Object
	{
		[SerializeField]
		protected int m_Width = 2;
		[SerializeField]
		protected int m_Height = 2;

		public virtual int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}
	}

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;
		public TextureFormat format = TextureFormat.RGBA32;

		public Texture2D()
			: this(2, 2)
		{
		}

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// The mipmap argument, and linear in the overload below, are ignored here: no mipmaps are
		/// kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = Math.Max(1, width);
			m_Height = Math.Max(1, height);
			this.format = format;
			m_Pixels = new Color32[m_Width * m_Height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
			: this(width, height, format, mipmap)
		{
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = color;
		}

		// Nothing is rendered, so the screen reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
				}
			}
		}

		/// <summary>
		/// Does nothing, where Unity uploads the changed pixels to the GPU; the pixels live only in
		/// m_Pixels, which EncodeToPNG reads.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		// A real PNG (8-bit RGBA, rows bottom-up as the engine stores them, written top-down).
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBigEndian(ihdr, 0, (uint)m_Width);
			WriteBigEndian(ihdr, 4, (uint)m_Height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			MemoryStream raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				raw.Position = 0;
				raw.CopyTo(z);
			}
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteBigEndian(len, 0, (uint)data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = Crc(typeBytes, 0xFFFFFFFFu);
			crc = Crc(data, crc) ^ 0xFFFFFFFFu;
			byte[] crcBytes = new byte[4];
			WriteBigEndian(crcBytes, 0, crc);
			s.Write(crcBytes, 0, 4);
		}

		static uint Crc(byte[] data, uint crc)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public class Projector : Behaviour
	{
		public Material material;
	}

}
