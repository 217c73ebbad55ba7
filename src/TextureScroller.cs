/*
 * Scrolls the renderer's main texture sideways at 2.3 units per second of game time.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureScroller : MonoBehaviour
{
	private float offset;

	private float scrollSpeed;

	private Renderer myRenderer;

	public TextureScroller()
	{
		scrollSpeed = 2.3f;
	}

	public virtual void Awake()
	{
		myRenderer = GetComponent<Renderer>();
	}

	public virtual void Update()
	{
		// The offset comes from total time rather than being accumulated, for example 2.3 after
		// one second; accessing material gives this renderer its own material instance.
		offset = Time.time * scrollSpeed;
		myRenderer.material.mainTextureOffset = new Vector2(offset, 0f);
	}
}
