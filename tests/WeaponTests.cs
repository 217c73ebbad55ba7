/*
 * Weapons and pickups, played through the start's typed commands. Then the rules
 * it rests on: the missile picks the car ahead in the ranking and pays explosion cash when it hits;
 * a blast pushes cars and pays 0.2 * power / distance for each other car; a mine goes off near
 * other cars, never near its owner, and on its own after 20 s; a full inventory refuses a pickup;
 * the turbo counts down.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	static int Count(string shown, string what)
	{
		return int.Parse(Regex.Match(shown, what + @" (\d+)").Groups[1].Value);
	}

	// Pickups driven through fill the inventory shown on the HUD; the missile button fires
	// a missile and the mine button lays a mine behind the car. (The track's two pickups are set to
	// hold mines and missiles, as their random roll may give.)
	[Fact]
	public void PickupsFillTheInventoryAndTheButtonsFireAndDrop()
	{
		Play p = new Play().ToMainMenu().ToRace("Circuit");
		p.Run("wait 5");
		WeaponPickup[] pickups = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(WeaponPickup)), o => (WeaponPickup)o);
		Assert.Equal(2, pickups.Length);
		pickups[0].myWeapon = WeaponType.Mine;
		pickups[1].myWeapon = WeaponType.Missile;
		string shown = p.Drive("Next waypoint:", 60, s => Regex.IsMatch(s, @"Missiles [1-9]") && Regex.IsMatch(s, @"Mines [1-9]"));
		Assert.Matches(@"Missiles [1-9]", shown);
		Assert.Matches(@"Mines [1-9]", shown);
		Assert.Contains("picked up", p.Log.ToString() + shown);
		int missiles = Count(shown, "Missiles"), mines = Count(shown, "Mines");
		Car player = Play.Player();

		p.Run("touch 68 180 0.05");
		Missile missile = UnityEngine.Object.FindObjectOfType<Missile>();
		Assert.NotNull(missile);
		Assert.Contains("Missiles " + (missiles - 1), p.Run("screen"));

		p.Run("wait 1", "touch 68 66 0.05");
		Mine mine = UnityEngine.Object.FindObjectOfType<Mine>();
		Assert.NotNull(mine);
		Assert.True(player.transform.InverseTransformPoint(mine.transform.position).z < 0);
		shown = p.Run("screen");
		Assert.Contains("Mines " + (mines - 1), shown);
		Assert.Contains("mine ", shown);
		Assert.Equal(1, player.missilesFired);
		Assert.Equal(1, player.minesDropped);
	}

	// Cars standing on open ground out of the race, the first one the player's.
	static Car[] CarsAt(params Vector3[] places)
	{
		Car[] cars = new Car[places.Length];
		for (int i = 0; i < places.Length; i++)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(GameScene.Current.carSelectionManager.carPrefabs[0], places[i] + new Vector3(120, 0.3f, 120), Quaternion.identity);
			cars[i] = go.GetComponent<Car>();
		}
		cars[0].manualInput = cars[0].humanCar = true;
		UnityHost.Engine.Run(1.5f);
		return cars;
	}

	// The missile flies at the car just ahead in the ranking, not the nearer leader, hits it and pays
	// explosion cash, 120 / distance, once for that car however many colliders it has; a missile
	// turning toward the player's car warns of the lock-on.
	[Fact]
	public void MissileFliesAtTheCarAheadInTheRankingAndPaysExplosionCash()
	{
		Play p = new Play().ToMainMenu();
		// the car just ahead in the ranking stands off to the right, the leader straight ahead nearer
		Car[] cars = CarsAt(Vector3.zero, new Vector3(8, 0, 22), new Vector3(0, 0, 14));
		cars[0].ranking = 3;
		cars[1].ranking = 2;
		cars[2].ranking = 1;
		SecondCollider(cars[1]);
		cars[0].PickupMissiles(1);
		cars[0].FireMissile();
		Missile missile = UnityEngine.Object.FindObjectOfType<Missile>();
		Assert.Equal(cars[1].gameObject, missile.Target);
		for (int f = 0; f < 150 && missile != null; f++)
			UnityHost.Engine.Frame();
		Assert.True(missile == null);
		Assert.Equal(0, cars[0].missilesLoaded);
		int cash = (int)(120 / Vector3.Distance(cars[1].transform.position, UnityEngine.Object.FindObjectOfType<SoundOneShot>().transform.position));
		Assert.InRange(cars[0].GetExplosionCash(), cash - 1, cash + 1);
		Assert.Contains("Explosion Cash", GameScene.Current.hudManager.messageExplosionCash.spriteText.Text);

		// a missile turning toward the player's car warns of the lock-on
		cars[2].DoFireMissile(cars[0].gameObject);
		p.Run("wait 1");
		Assert.Contains(GameScene.Current.messageScrollSystem.messageLines, line => line.Text == "Missile Lock On!");
	}

	// A mine laid 1 m beside a car goes off: every car within 7 m is lifted (the player's own only
	// with the option on) and scores 80 / distance, once however many colliders it has; cash counts
	// the other cars only; the car beside it smokes.
	[Fact]
	public void MineBlastPushesCarsAndPaysByDistance()
	{
		Play p = new Play().ToMainMenu();
		PersistenceManager.GetInstance().explosionsHitOwnCar = false;
		Car[] cars = CarsAt(new Vector3(0, 0, -4), new Vector3(1, 0, 0), new Vector3(-4, 0, 0), new Vector3(0, 0, 14));
		Car owner = cars[0];
		SecondCollider(cars[1]);
		Vector3 at = new Vector3(120, 0, 120);
		float[] damage = new float[3];
		for (int i = 0; i < 3; i++)
			damage[i] = 80 / Vector3.Distance(cars[i].transform.position, at);

		Mine mine = Lay(owner, at);
		Vector3[] push = Blast(mine, cars);
		Assert.InRange(owner.GetExplosionCash(), (int)damage[0] + (int)damage[1] + (int)damage[2] - 1, (int)damage[0] + (int)damage[1] + (int)damage[2] + 1);
		Assert.Contains("$" + (int)(damage[1] + damage[2]) + " Explosion Cash", GameScene.Current.hudManager.messageExplosionCash.spriteText.Text);
		Assert.True(push[1].y > 0.2f && push[2].y > 0.05f && push[1].y > push[2].y, "lifted by " + push[1] + " and " + push[2]);
		Assert.True(push[2].x < -0.05f, "pushed by " + push[2]);
		Assert.InRange(push[0].y, -0.01f, 0.01f);
		Assert.True(cars[1].smokeEmitter.emit);

		// next to its owner alone a mine lies still until its 20 s are up
		mine = Lay(owner, owner.transform.position + new Vector3(1, -0.1f, 0));
		p.Run("wait 19.5");
		Assert.False(mine == null);
		PersistenceManager.GetInstance().explosionsHitOwnCar = true;
		push = Blast(mine, cars);
		Assert.True(push[0].y > 0.2f, "owner lifted by " + push[0]);
	}

	// Two cars come near a mine at once: it goes off once.
	[Fact]
	public void MineGoesOffOnceForTwoCarsNearIt()
	{
		Play p = new Play().ToMainMenu();
		Car[] cars = CarsAt(new Vector3(0, 0, -10), new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 0, 20));
		Vector3 at = new Vector3(120, 0, 120);
		float damage = 80 / Vector3.Distance(cars[1].transform.position, at) + 80 / Vector3.Distance(cars[2].transform.position, at);
		Blast(Lay(cars[0], at), cars);
		Assert.InRange(cars[0].GetExplosionCash(), (int)damage - 1, (int)damage + 1);
	}

	// A blast of the world bounds pushes a car of two colliders as much as a car of one.
	[Fact]
	public void WorldBoundsBlastPushesEachCarOnce()
	{
		new Play().ToMainMenu();
		Car[] cars = CarsAt(new Vector3(3, 0, 0), new Vector3(-3, 0, 0));
		SecondCollider(cars[0]);
		GameObject at = new GameObject("Blast");
		at.transform.position = new Vector3(120, 0, 120);
		Vector3[] before = Array.ConvertAll(cars, c => c.rigidbody.velocity);
		WorldBoundsBounceBack.GetInstance().SpawnExplosion(at.transform);
		UnityHost.Engine.Frame();
		float lift = cars[1].rigidbody.velocity.y - before[1].y;
		Assert.True(lift > 0.05f, "lifted by " + lift);
		Assert.Equal(lift, cars[0].rigidbody.velocity.y - before[0].y, 2);
	}

	// A car body made of two colliders, as real car bodies are.
	static void SecondCollider(Car car)
	{
		car.transform.Find("Colliders/Body").gameObject.AddComponent(typeof(BoxCollider));
	}

	// Runs frames until the mine went off and one more for its push; returns each car's change of
	// velocity against the last car, which stands out of reach.
	static Vector3[] Blast(Mine mine, Car[] cars)
	{
		Vector3[] before = Array.ConvertAll(cars, c => c.rigidbody.velocity);
		for (int f = 0; f < 100 && mine != null; f++)
		{
			before = Array.ConvertAll(cars, c => c.rigidbody.velocity);
			UnityHost.Engine.Frame();
		}
		Assert.True(mine == null);
		UnityHost.Engine.Frame();
		Vector3 calm = cars[cars.Length - 1].rigidbody.velocity - before[cars.Length - 1];
		Vector3[] push = new Vector3[cars.Length];
		for (int i = 0; i < cars.Length; i++)
			push[i] = cars[i].rigidbody.velocity - before[i] - calm;
		return push;
	}

	static Mine Lay(Car owner, Vector3 at)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(owner.minePrefab, at, Quaternion.identity);
		Mine mine = go.GetComponent<Mine>();
		mine.ownerScript = owner;
		mine.ownerGO = owner.gameObject;
		return mine;
	}

	// A pickup moved onto the player's car: missiles up to 10, a full inventory leaves the pickup as
	// it is; the pickup comes back 5 to 9 s later. The turbo counts down on the HUD for 5 s and a
	// second one is refused meanwhile.
	[Fact]
	public void PickupsStopAtAFullInventoryAndTheTurboCountsDown()
	{
		Play p = new Play().ToMainMenu().ToRace("Circuit");
		p.Run("wait 5");
		Car player = Play.Player();
		WeaponPickup pickup = UnityEngine.Object.FindObjectOfType<WeaponPickup>();
		pickup.myWeapon = WeaponType.Missile;
		pickup.inventoryAmount = 5;
		player.missilesLoaded = 8;
		pickup.transform.position = player.transform.position;
		string shown = p.Run("wait 0.1", "screen");
		Assert.Contains("Missiles 10", shown);
		Assert.Contains("5 Missiles picked up", shown);
		Assert.False(pickup.isPickable);
		p.Run("wait 9.1");
		Assert.True(pickup.isPickable);

		pickup.myWeapon = WeaponType.Missile;
		pickup.transform.position = player.transform.position + Vector3.up * 10;
		p.Run("wait 0.1");
		pickup.transform.position = player.transform.position;
		p.Run("wait 0.1");
		Assert.True(pickup.isPickable);
		Assert.Equal(10, player.missilesLoaded);

		pickup.myWeapon = WeaponType.Turbo;
		pickup.transform.position = player.transform.position + Vector3.up * 10;
		p.Run("wait 0.1");
		pickup.transform.position = player.transform.position;
		shown = p.Run("wait 1", "screen");
		Assert.Matches(@"\| Turbo [34]\.\ds", shown);
		Assert.False(player.PickupTurbo());
		shown = p.Run("wait 4.2", "screen");
		Assert.DoesNotContain("Turbo", shown.Substring(0, shown.IndexOf("Car:")));
		Assert.True(player.PickupTurbo());
	}
}
