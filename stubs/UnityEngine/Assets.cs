// Stand-in for the Unity engine: textures, meshes, renderers, lights, sound and the GUI.
// Nothing is drawn or heard: each keeps what it is given, the speaker prints, the GUI records.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture2D : Object {
		Color[] pixels;
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { Resize(width, height); }
		// a new size, and blank pixels
		public void Resize(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		// outside the texture, the nearest edge pixel
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			Color[] block = new Color[blockWidth * blockHeight];
			for (int i = 0; i < block.Length; i++) {
				block[i] = pixels[(y + i / blockWidth) * width + x + i % blockWidth];
			}
			return block;
		}
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int i = 0; i < blockWidth * blockHeight; i++) {
				pixels[(y + i / blockWidth) * width + x + i % blockWidth] = colors[i];
			}
		}
		public void Apply() { } // there is no graphics card to send the pixels to
	}

	public class Mesh : Object {
		internal Vector3[] points = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv;
		// as in the engine, the vertices go in and come out as copies
		public Vector3[] vertices { get { return (Vector3[])points.Clone(); } set { points = (Vector3[])value.Clone(); } }
		public void RecalculateNormals() { } // only a renderer would read them
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Shader shader;
		public Color color = new Color(1, 1, 1);
		public Texture2D mainTexture;
		internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material(Shader shader) { this.shader = shader; }
		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
	}

	public class Renderer : Component {
		public Material material = new Material(Shader.Find("Diffuse"));
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[2];
		internal Color startColor, endColor;
		internal float startWidth, endWidth;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Light : Component {
		public float intensity = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		// the speaker
		public void Play() { Console.WriteLine("sound " + clip.name + " volume " + volume.ToString("0.00") + " pitch " + pitch.ToString("0.00")); }
	}

	public static class GUI {
		// what OnGUI drew in the last frame
		public static List<string> drawn = new List<string>();
		public static void Box(Rect position, string text) { drawn.Add(text + " at " + position.x + "," + position.y + " size " + position.width + "x" + position.height); }
	}
}
