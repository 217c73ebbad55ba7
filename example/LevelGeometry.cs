/*
 * The level geometry scene that GameManager loads additively ("Town - iPad 3"): the ground the
 * cars drive on (a box collider), the world bounds below it that blow up what falls off, and blank
 * placeholders for the town's buildings.
 */
using UnityEngine;

public static class LevelGeometry
{
	public static void Build()
	{
		GameObject level = Blank.Object("Town", null);
		GameObject ground = Blank.Object("Ground", level, new Vector3(0, -0.5f, 0));
		ground.transform.localScale = new Vector3(400, 1, 400);
		Blank.Renderer(ground, new Color(0.35f, 0.55f, 0.25f));
		Blank.Add<BoxCollider>(ground);

		GameObject bounds = Blank.Object("World Bounds", level, new Vector3(0, -20, 0));
		bounds.transform.localScale = new Vector3(2000, 1, 2000);
		Blank.Add<BoxCollider>(bounds);
		Blank.Add<WorldBoundsBounceBack>(bounds);

		for (int i = 0; i < 8; i++)
		{
			float angle = i * 45 * Mathf.Deg2Rad;
			GameObject house = Blank.Object("House " + (i + 1), level, new Vector3(Mathf.Cos(angle) * 60, 5, Mathf.Sin(angle) * 60));
			house.transform.localScale = new Vector3(12, 10, 12);
			Blank.Renderer(house, new Color(0.7f, 0.6f, 0.5f));
			Blank.Add<BoxCollider>(house);
		}
	}
}
