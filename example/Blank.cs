/*
 * Scene building helpers for the start: blank placeholders where the game's art is missing (a plain
 * GameObject, a renderer with a coloured material, a silent clip of a given length, a sprite text)
 * and prefabs. Scenes are built inside Engine.LoadScene, which holds Awake and OnEnable back
 * until the whole scene is built and wired, as when the engine loads a scene file.
 */
using UnityEngine;
using UnityHost;

public static class Blank
{
	public static GameObject Object(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static GameObject Object(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Object(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	// A new object holding one component of type T.
	public static T Make<T>(string name, GameObject parent) where T : Component
	{
		return Add<T>(Object(name, parent));
	}

	// Left out of the scene: an asset the game instantiates.
	public static GameObject Prefab(GameObject go)
	{
		return Engine.Prefab(go);
	}

	// Inactive until the game switches it on.
	public static GameObject Asleep(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static Material Material(string name, Color color)
	{
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		m.color = color;
		return m;
	}

	public static MeshRenderer Renderer(GameObject go, Color color)
	{
		MeshRenderer r = Add<MeshRenderer>(go);
		r.material = Material(go.name, color);
		return r;
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return new AudioClip(name, seconds);
	}

	public static AudioSource Audio(GameObject go, AudioClip clip)
	{
		AudioSource a = Add<AudioSource>(go);
		a.clip = clip;
		a.playOnAwake = false;
		return a;
	}

	public static SpriteText Text(string name, GameObject parent, string text)
	{
		GameObject go = Object(name, parent);
		Renderer(go, Color.white);
		SpriteText s = Add<SpriteText>(go);
		s.Text = text;
		return s;
	}
}
