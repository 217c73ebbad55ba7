/*
 * What free drive (coin racing) adds to the track props of RacePrefabs (teleporters and their exits):
 * the coin that GameManager puts at a teleporter exit (coinSpawnPrefab), a spinning gold piece
 * with a trigger that the player's car collects.
 */
using UnityEngine;

public static class FreedriveProps
{
	public static void Build(GameScene s)
	{
		GameObject coin = Blank.Prefab(Blank.Object("Coin", null));
		coin.transform.localScale = new Vector3(1.5f, 1.5f, 0.2f);
		Blank.Renderer(coin, new Color(1, 0.8f, 0.1f));
		Blank.Add<SphereCollider>(coin).isTrigger = true;
		Blank.Add<Coin>(coin);
		s.gameManager.coinSpawnPrefab = coin;
	}
}
