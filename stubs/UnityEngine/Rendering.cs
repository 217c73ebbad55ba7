// Stand-in for the engine's rendering types (UnityEngine.Renderer, MeshRenderer, Material, Shader,
// Camera, RenderSettings, RenderingPath, GUITexture, ParticleEmitter, Gizmos): placeholders that hold
// their settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		// this renderer's own copy of its material, made on first use as the engine does
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this)
					shared = new Material(shared ?? new Material((Shader)null)) { owner = this };
				return shared;
			}
			set { shared = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		internal Renderer owner;     // the renderer that made this copy for itself
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { name = shader != null ? shader.name : "Default"; colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			name = source.name;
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

	public class Camera : Behaviour
	{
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

	public class GUITexture : Behaviour { }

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
