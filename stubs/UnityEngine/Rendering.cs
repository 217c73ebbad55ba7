// Stand-in for the engine's rendering types (UnityEngine.Renderer, MeshRenderer, Material, Shader,
// Camera, Light, RenderSettings, RenderingPath, GUITexture, GUIText, ParticleEmitter, Gizmos): placeholders that hold
// their settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = false; }
		}

		// the renderer's own copy of its materials, made on first use as the engine does
		public Material material
		{
			get { Instance(); return shared[0]; }
			set { sharedMaterial = value; instanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = true; }
		}

		void Instance()
		{
			if (shared.Length == 0) shared = new Material[1];
			if (instanced) return;
			for (int i = 0; i < shared.Length; i++)
				shared[i] = shared[i] != null ? new Material(shared[i]) : new Material((Shader)null);
			instanced = true;
		}

		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Default"; colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.clear;
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		public RenderingPath actualRenderingPath => renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath;

		// the first enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (var go in UnityHost.Engine.AllObjects)
				{
					if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
					var cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}
	}

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public static class RenderSettings
	{
		public static bool fog;
	}

	public class Light : Behaviour { }

	public class GUITexture : Behaviour { }

	public class GUIText : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	// editor drawing of OnDrawGizmos; nothing is drawn
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
