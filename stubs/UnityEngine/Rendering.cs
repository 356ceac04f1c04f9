// A plain stand-in for the Unity engine: rendering and audio as plain storage (renderers, meshes, materials,
// textures, cameras, lights, particles, lines, sound sources). Nothing is drawn or played; the values are kept
// so the scripts and the tests can read them back. PNG files are written and read with BigGustave.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public struct Resolution { public int width, height, refreshRate; }

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader = new Shader();
		public Material() { }
		/// <summary>
		/// The copy keeps the source name unchanged, so a material got through Renderer.material
		/// has the same name as its shared one; Unity adds " (Instance)".
		/// </summary>
		public Material(Material source) { name = source.name; shader = source.shader; foreach (var p in source.properties) properties[p.Key] = p.Value; }
		public Material(Shader shader) { this.shader = shader; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string n) { object v; return properties.TryGetValue(n, out v) && v is T ? (T)v : default(T); }
		public void SetColor(string n, Color c) { properties[n] = c; }
		public Color GetColor(string n) { object v; return properties.TryGetValue(n, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { properties[n] = f; }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetVector(string n, Vector4 v) { properties[n] = v; }
		public void SetTexture(string n, Texture t) { properties[n] = t; }
		public void SetTextureOffset(string n, Vector2 offset) { properties[n + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string n) { return Get<Vector2>(n + "_Offset"); }
		public Texture GetTexture(string n) { return Get<Texture>(n); }
		public bool HasProperty(string n) { return properties.ContainsKey(n); }
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		/// <summary>
		/// The mipmap flag is ignored and no mipmaps are kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width; base.height = height; this.format = format;
			pixels = new Color[width * height];
		}
		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		/// <summary>
		/// Nothing is uploaded, since GetPixel reads the same array that SetPixel writes, so pixels
		/// read back are current even without Apply.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int w, int h) { base.width = w; base.height = h; pixels = new Color[w * h]; return true; }

		static byte B(float f) { return (byte)Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255); }
		/// <summary>The pixels as a PNG file (rows from the top, as image files keep them).</summary>
		public byte[] EncodeToPNG()
		{
			var builder = BigGustave.PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = GetPixel(x, height - 1 - y);
					builder.SetPixel(new BigGustave.Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, y);
				}
			using (MemoryStream ms = new MemoryStream()) { builder.Save(ms); return ms.ToArray(); }
		}
		public bool LoadImage(byte[] data)
		{
			BigGustave.Png png;
			try { using (MemoryStream ms = new MemoryStream(data)) png = BigGustave.Png.Open(ms); }
			catch (Exception) { return false; }
			Resize(png.Width, png.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					BigGustave.Pixel p = png.GetPixel(x, y);
					SetPixel(x, height - 1 - y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
				}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { base.width = width; base.height = height; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Vector4[] tangents = new Vector4[0];
		readonly List<int[]> submeshes = new List<int[]> { new int[0] };
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }
		public int subMeshCount { get { return submeshes.Count; } set { while (submeshes.Count < value) submeshes.Add(new int[0]); while (submeshes.Count > Math.Max(1, value)) submeshes.RemoveAt(submeshes.Count - 1); } }
		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] s in submeshes) all.AddRange(s); return all.ToArray(); }
			set { submeshes.Clear(); submeshes.Add((int[])value.Clone()); }
		}
		public int[] GetTriangles(int submesh) { return (int[])submeshes[submesh].Clone(); }
		public void SetTriangles(int[] tris, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); submeshes[submesh] = (int[])tris.Clone(); }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; tangents = new Vector4[0]; submeshes.Clear(); submeshes.Add(new int[0]); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Normals stay as they were set and are not worked out from the triangles as Unity does.
		/// </summary>
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>The filter's own mesh; the first read makes it an instance like Unity does.</summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		bool instanced;
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>The renderer's own copy of its first material, made at the first read.</summary>
		public Material material
		{
			get
			{
				if (shared.Length == 0) shared = new[] { new Material() };
				if (!instanced && shared[0] != null) { shared[0] = new Material(shared[0]); instanced = true; }
				return shared[0];
			}
			set { sharedMaterial = value; instanced = true; }
		}
		/// <summary>The mesh bounds in world space, or a unit box around the object.</summary>
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				return transform.TransformBounds(local);
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 p) { if (index >= positions.Length) Array.Resize(ref positions, index + 1); positions[index] = p; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public float minEmission, maxEmission;
		public Vector3 worldVelocity;
		/// <summary>How many single Emit calls were made.</summary>
		public int emitted;
		/// <summary>
		/// Only the count goes up and no particles exist.
		/// </summary>
		public void Emit() { emitted++; }
	}

	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public LightType type = LightType.Point;
	}

	public class LensFlare : Behaviour
	{
		public Color color = Color.white;
		public float brightness = 1f;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, farClipPlane = 1000f, nearClipPlane = 0.3f, orthographicSize = 5f, depth;
		public bool orthographic;
		public RenderTexture targetTexture;
		public Color backgroundColor = Color.black;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.all)
					if (g.isActive && !g.destroyed && g.tag == "MainCamera")
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>A ray from the camera through a screen point (bottom-left origin) by a real perspective or orthographic projection.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			if (orthographic)
				return new Ray(transform.position + transform.right * nx * orthographicSize * aspect + transform.up * ny * orthographicSize, transform.forward);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(transform.position, transform.TransformDirection(new Vector3(nx * t * aspect, ny * t, 1f)));
		}
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 l = transform.InverseTransformPoint(world);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			// The perspective formula is used even when orthographic is set, and a point behind
			// the camera gives a negative z with flipped x and y; Unity projects orthographic
			// cameras flatly.
			return new Vector3((l.x / (l.z * t * aspect) + 1f) * 0.5f * Screen.width, (l.y / (l.z * t) + 1f) * 0.5f * Screen.height, l.z);
		}
	}

	public static class GL
	{
		public const int LINES = 1, TRIANGLES = 4, QUADS = 7;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Color(Color c) { }
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f), fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static bool fog;
		internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); fogDensity = 0.01f; fog = false; }
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Fantastic;
	}

	public static class GeometryUtility
	{
		/// <summary>The six planes of the camera's view volume (left, right, bottom, top, near, far), normals inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			Transform t = cam.transform;
			Vector3 o = t.position, f = t.forward;
			float v = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad), h = v * cam.aspect;
			Vector3 l = t.TransformDirection(new Vector3(-h, 0f, 1f)), r = t.TransformDirection(new Vector3(h, 0f, 1f));
			Vector3 b = t.TransformDirection(new Vector3(0f, -v, 1f)), u = t.TransformDirection(new Vector3(0f, v, 1f));
			return new[]
			{
				new Plane(Vector3.Cross(t.up, l).normalized, o),
				new Plane(Vector3.Cross(r, t.up).normalized, o),
				new Plane(Vector3.Cross(b, t.right).normalized, o),
				new Plane(Vector3.Cross(t.right, u).normalized, o),
				new Plane(f, o + f * cam.nearClipPlane),
				new Plane(-f, o + f * cam.farClipPlane),
			};
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 e = bounds.extents;
				float reach = Mathf.Abs(p.normal.x) * e.x + Mathf.Abs(p.normal.y) * e.y + Mathf.Abs(p.normal.z) * e.z;
				if (p.GetDistanceToPoint(bounds.center) < -reach) return false;
			}
			return true;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	public class AudioSource : Behaviour
	{
		public AudioVelocityUpdateMode velocityUpdateMode;
		public AudioClip clip;
		public bool loop, isPlaying;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, time;
		/// <summary>The clips given to PlayOneShot and PlayClipAtPoint, in order.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public static readonly List<AudioClip> playedAtPoint = new List<AudioClip>();
		/// <summary>
		/// Unlike Unity, isPlaying never turns false on its own when a clip that does not loop
		/// reaches its end; only Stop clears it.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
		/// <summary>
		/// The volume scale is ignored.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
		/// <summary>
		/// The position is ignored and no temporary sound object is made, whereas Unity creates one
		/// at that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { playedAtPoint.Add(c); }
	}
}
