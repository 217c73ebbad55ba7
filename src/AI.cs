/*
 * Drives an AI car along the waypoint chain that its Car follows. Each physics step it steers
 * toward a point of its own lane on the waypoint ahead (or on the one after, once close) and sets
 * the throttle for a wanted speed: the car's top speed times the difficulty's factor plus the car's
 * aiSpeedModifier, held under the waypoint's speed limit (m/s, 0 for none) and lowered for sharp
 * turns. The Car reads steerInput and throttleInput. Once EnableWeapons was called it fires
 * missiles at the car ahead and drops mines for cars close behind. A car that stands still too long
 * is reset onto the track. It does nothing for the player's car before that car has finished.
 */
using UnityEngine;

[System.Serializable]
public class AI : MonoBehaviour {
	public bool superEasyMode = false;
	public float speedFactor = 0.85f;
	public float steerInput;			// -1 (left) .. 1 (right)
	public float throttleInput;			// -1 (brake, reverse) .. 1
	
	const float LOOK_AHEAD = 6.0f;		// metres from a waypoint where it aims at the next one
	const float SHARP_TURN = 40.0f;		// degrees
	const float CORNER_SPEED = 9.0f;
	const float STUCK_TIME = 4.0f;
	const float MISSILE_RANGE = 60.0f;
	const float MINE_RANGE = 20.0f;
	
	Car car;
	float laneOffset;
	bool weaponsEnabled;
	float nextWeaponTime;
	float stuckTime;
	
	public virtual void Awake () {
		car = (Car) GetComponent(typeof(Car));
		laneOffset = Random.Range(-1.0f, 1.0f);
	}
	
	public virtual void SetDifficulty (Difficulty difficulty) {
		switch (difficulty) {
			case Difficulty.EASY: { speedFactor = 0.8f; break; }
			case Difficulty.MEDIUM: { speedFactor = 0.88f; break; }
			case Difficulty.HARD: { speedFactor = 0.95f; break; }
			case Difficulty.ULTRA: { speedFactor = 1.0f; break; }
		}
		if (superEasyMode) speedFactor = 0.65f;
	}
	
	public virtual void EnableWeapons () {
		weaponsEnabled = true;
		nextWeaponTime = Time.time + Random.Range(3.0f, 8.0f);
	}
	
	// a point of this car's lane within the waypoint's drive-through span
	Vector3 LanePoint (Waypoint wp) {
		return wp.transform.TransformPoint(new Vector3(wp.driveThroughCenter + laneOffset * wp.driveThroughWidth, -0.5f, 0));
	}
	
	public virtual void FixedUpdate () {
		steerInput = throttleInput = 0;
		if (!car.raceStarted || (car.manualInput && !car.raceFinished)) return;
		Waypoint wp = car.currentWaypoint;
		if (null == wp) {
			// past the finish: stop
			if (car.currentSpeed > 0.5f) throttleInput = -1;
			return;
		}
		Vector3 target = LanePoint(wp);
		if (null != wp.nextWaypoint && Vector3.Distance(transform.position, target) < LOOK_AHEAD) {
			target = LanePoint(wp.nextWaypoint);
		}
		Vector3 local = transform.InverseTransformPoint(target);
		float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		steerInput = Mathf.Clamp(angle / car.maxSteeringAngle, -1, 1);
		
		float wanted = car.topSpeed * (speedFactor + car.aiSpeedModifier);
		if (wp.speedLimit > 0) wanted = Mathf.Min(wanted, wp.speedLimit);
		if (Mathf.Abs(angle) > SHARP_TURN) wanted = Mathf.Min(wanted, CORNER_SPEED);
		throttleInput = Mathf.Clamp((wanted - car.currentSpeed) * 0.5f, -1, 1);
		
		if (Mathf.Abs(car.currentSpeed) < 1) stuckTime += Time.fixedDeltaTime;
		else stuckTime = 0;
		if (stuckTime > STUCK_TIME) {
			stuckTime = 0;
			car.ResetCar();
		}
	}
	
	public virtual void Update () {
		if (!weaponsEnabled || superEasyMode || !car.raceStarted || car.raceFinished || Time.time < nextWeaponTime) return;
		nextWeaponTime = Time.time + Random.Range(2.0f, 5.0f);
		if (car.missilesLoaded > 0) {
			GameObject target = car.GetMissileTarget();
			if (target && Vector3.Distance(target.transform.position, transform.position) < MISSILE_RANGE) {
				car.FireMissile();
				return;
			}
		}
		if (car.minesLoaded > 0) {
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car")) {
				Vector3 local = transform.InverseTransformPoint(go.transform.position);
				if (go != gameObject && local.z < 0 && local.magnitude < MINE_RANGE) {
					car.DropMine();
					return;
				}
			}
		}
	}
}
