/*
 * One car. It rides on four Wheels, which hold it up on raycast springs and push it with friction.
 * The car feeds them every physics step: the driven wheels get the motor's surface speed, every
 * wheel gets the brake, and the front wheels are turned by the steering. The driven wheels hand
 * their forward friction back through AddForceOnMotor, which pulls the motor toward the ground
 * speed, so the motor's push ends up in the car. Input comes from the InputManager for the player
 * (manualInput) and from the AI component for the other cars, and for the player too once the race
 * is finished. Race progress follows the waypoint chain: passing the start again ends a lap, the
 * finish waypoint ends a sprint. The car also keeps its race cash (crash, airtime, explosion, best
 * laps and free-drive coins), its weapons, and its looks and store data, which the car selection
 * saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Car : MonoBehaviour {
	
	// the wheels, set on the prefab; each needs a child named Graphic
	public Wheel scriptWheelFL;
	public Wheel scriptWheelFR;
	public Wheel scriptWheelBL;
	public Wheel scriptWheelBR;
	
	// driving
	public float topSpeed = 25.0f;				// m/s the motor drives up to
	public float reverseSpeed = 8.0f;
	public float acceleration = 6.0f;			// m/s² the motor gives the car while traction holds
	public float maxSteeringAngle = 34.0f;		// front wheel angle at standstill, degrees
	public float highSpeed = 19.0f;				// front wheel angle at top speed, degrees
	public float powerSteering = 1.0f;			// how fast the wheels turn to the wanted angle
	public float aiSpeedModifier = 0.0f;		// added to the AI's speed factor
	public float currentSpeed;					// forward speed, m/s
	
	public bool manualInput = false;
	public bool humanCar = false;
	public bool inputEnabled = false;
	public bool DEBUG_FIRE = false;				// weapons fire without ammo
	public string playerName = string.Empty;
	
	// race
	public bool raceStarted = false;
	public bool raceFinished = false;
	public int lap = -1;
	public float lapTime = 0.0f;				// Time.time the current lap began
	public float lapPointsCompare = 0.0f;		// ranking key: more is further ahead
	public int ranking = 0;
	public Waypoint currentWaypoint;			// the next waypoint to pass
	
	// cash and weapons
	public bool airtimeAllowed = true;
	public bool airtimeBlocked = false;
	public float airtimeNoCalculationTime = 0.0f;
	public int missilesLoaded = 0;
	public int minesLoaded = 0;
	public int missilesFired = 0;
	public int minesDropped = 0;
	public GameObject missilePrefab;
	public GameObject minePrefab;
	public ParticleEmitter smokeEmitter;
	public Collider[] carColliders;
	
	// looks and store data
	public Renderer[] bodyRenderers;
	public Renderer[] antennaRenderers;
	public string storeIdIAP = string.Empty;
	public string storeCarDisplayName = string.Empty;
	public bool storeIsLocked = true;
	public bool storeNoCustomColor = false;
	public Color storeDefaultColor = Color.white;
	public Color storeDefaultSpecColor = Color.white;
	public Color storeUserSelectedColor = Color.white;
	public Color storeUserSelectedSpecColor = Color.white;
	public Color storeAntennaDefaultColor = Color.white;
	public Color storeAntennaSelectedColor = Color.white;
	public int storeWheelsDefault = 0;
	public int storeWheelsSelected = 0;
	
	// The motor's share of the wheels' friction: each step it moves by the summed feedback over
	// this, so with two driven wheels it closes about half of its gap to the ground speed.
	const float MOTOR_INERTIA = 1.5f;
	const float ENGINE_DRAG = 30.0f;			// pulls the free motor down; the car coasts down by about 2 m/s²
	const float TURBO_FACTOR = 1.3f;
	const float TURBO_TIME = 5.0f;
	const int MAX_AMMO = 10;
	const float FIRE_INTERVAL = 0.6f;
	const float MIN_AIRTIME = 0.5f;
	const float CRASH_CASH_PER_SPEED = 100.0f;	// crash cash per m/s of closing speed
	const float CRASH_EXPLOSION_SPEED = 15.0f;
	const int BEST_LAP_CASH = 5000;
	const int COIN_CASH = 5000;
	const float GATE_MARGIN = 3.0f;				// metres beside a waypoint gate that still count
	const float SHOWROOM_TURN = 25.0f;			// degrees per second
	
	Transform myTransform;
	Rigidbody myRigidbody;
	AudioSource engineAudio;
	AI ai;
	Wheel[] wheels;
	
	float motorSpeed;
	float motorFeedback;
	float steer;
	bool handbrake;
	float steeringSensitivity = 1.0f;
	float turboEndTime;
	float resetTime;
	float smokeEndTime;
	float nextMissileTime;
	float nextMineTime;
	float nextCrashTime;
	float nextCoinTime;
	float nextTeleportTime;
	List<string> lockedMissiles = new List<string>();
	
	Waypoint lastWaypoint;
	Vector3 previousPoint;
	bool startPassed;
	int waypointsPassed;
	float raceStartTime;
	float finishTime;
	
	float airStartTime = -1.0f;
	float airtimeTotal;
	long airtimeCash;
	long crashCash;
	int explosionPoints;
	int bestLaps;
	int bestLapsCash;
	int coinsCollected;
	long coinCash;
	
	public virtual void Awake () {
		myTransform = transform;
		myRigidbody = rigidbody;
		engineAudio = audio;
		ai = (AI) GetComponent(typeof(AI));
		wheels = System.Array.FindAll(new Wheel[] { scriptWheelFL, scriptWheelFR, scriptWheelBL, scriptWheelBR }, w => null != w);
		foreach (Wheel w in wheels) {
			w.car = this;
			w.Main();
		}
		carColliders = GetComponentsInChildren<Collider>();
	}
	
	public virtual void Update () {
		if (raceStarted && manualInput && inputEnabled && !raceFinished) {
			InputManager im = InputManager.GetInstance();
			if (im.firePrimary && Time.time > nextMissileTime) {
				nextMissileTime = Time.time + FIRE_INTERVAL;
				FireMissile();
			}
			if (im.fireSecondary && Time.time > nextMineTime) {
				nextMineTime = Time.time + FIRE_INTERVAL;
				DropMine();
			}
			if (im.resetFunction && Time.time > resetTime) {
				ResetCar();
			}
		}
		if (smokeEmitter && Time.time > smokeEndTime) {
			smokeEmitter.emit = false;
		}
		if (engineAudio) {
			engineAudio.pitch = 0.5f + 1.5f * Mathf.Clamp01(Mathf.Abs(motorSpeed) / topSpeed);
		}
	}
	
	public virtual void FixedUpdate () {
		// a car for show only (no body) stands still
		if (null == myRigidbody) return;
		currentSpeed = Vector3.Dot(myRigidbody.velocity, myTransform.forward);
		motorSpeed += motorFeedback / MOTOR_INERTIA;
		motorFeedback = 0;
		
		float throttle = 0;
		float steerTarget = 0;
		float steeringForce = Common.STEERING_FORCE_DEFAULT;
		float centerForce = Common.CENTER_FORCE_DEFAULT;
		float brakeForce = Common.BRAKE_FORCE_DEFAULT;
		if (raceStarted) {
			if (manualInput && !raceFinished) {
				if (inputEnabled) {
					InputManager im = InputManager.GetInstance();
					throttle = im.acceleration.y;
					steerTarget = Mathf.Clamp(im.steering.x * steeringSensitivity, -1, 1);
					steeringForce = im.steeringForce;
					centerForce = im.steeringCenterForce;
					brakeForce = im.brakeForce;
				}
			} else if (null != ai && ai.enabled) {
				throttle = ai.throttleInput;
				steerTarget = ai.steerInput;
			}
		}
		Drive(throttle, brakeForce);
		
		// Turning in goes at steeringForce, going back toward the centre at steeringForce * centerForce.
		float steerRate = Mathf.Abs(steerTarget) < Mathf.Abs(steer) ? steeringForce * centerForce : steeringForce;
		steer = Mathf.Lerp(steer, steerTarget, steerRate * powerSteering * Time.fixedDeltaTime);
		float steerAngle = steer * Mathf.Lerp(maxSteeringAngle, highSpeed, Mathf.Abs(currentSpeed) / topSpeed);
		if (scriptWheelFL) scriptWheelFL.transform.localRotation = Quaternion.Euler(0, steerAngle, 0);
		if (scriptWheelFR) scriptWheelFR.transform.localRotation = Quaternion.Euler(0, steerAngle, 0);
		
		CheckAirtime();
		CheckWaypoint();
	}
	
	// Pedal against the motion brakes: the motor and the free wheels lose brakeForce of their speed
	// per step. Otherwise the pedal spins the motor up to top speed or down to reverse speed.
	void Drive (float throttle, float brakeForce) {
		float boost = Time.time < turboEndTime ? TURBO_FACTOR : 1;
		if (handbrake) {
			motorSpeed = 0;
		} else if ((throttle < 0 && currentSpeed > 1) || (throttle > 0 && currentSpeed < -1)) {
			float keep = 1 - brakeForce * Mathf.Abs(throttle);
			motorSpeed *= keep;
			foreach (Wheel w in wheels) {
				if (!w.driven) w.speed *= keep;
			}
		} else if (throttle != 0) {
			motorSpeed += throttle * acceleration * boost * myRigidbody.mass / MOTOR_INERTIA * Time.fixedDeltaTime;
			motorSpeed = Mathf.Clamp(motorSpeed, -reverseSpeed, topSpeed * boost);
		} else {
			motorSpeed = Mathf.MoveTowards(motorSpeed, 0, ENGINE_DRAG * Time.fixedDeltaTime);
		}
		foreach (Wheel w in wheels) {
			w.brake = handbrake;
			if (w.driven) w.speed = motorSpeed;
		}
	}
	
	// called by each driven wheel on the ground, every physics step
	public virtual void AddForceOnMotor (float force) {
		motorFeedback += force;
	}
	
	public virtual void Handbrake (bool value) {
		handbrake = value;
		if (value) motorSpeed = 0;
	}
	
	public virtual bool GetManualInput () {
		return manualInput;
	}
	
	public virtual AI GetAIComponent () {
		return ai;
	}
	
	public virtual void SetAICar () {
		manualInput = false;
		humanCar = false;
		playerName = name;
		if (engineAudio) engineAudio.volume = 0.4f;
	}
	
	// the player's steering setup
	public virtual void SetCustomSteering () {
		PersistenceManager pm = PersistenceManager.GetInstance();
		maxSteeringAngle = pm.steeringMax;
		highSpeed = pm.steeringHighSpeed;
		steeringSensitivity = pm.steeringSensitivity;
	}
	
	bool IsGrounded () {
		foreach (Wheel w in wheels) {
			if (w.isGrounded) return true;
		}
		return false;
	}
	
	// Holds the car still once it has come down on its wheels (or after 1.5 s without ground).
	public virtual IEnumerator LockRigidbody () {
		float until = Time.time + 1.5f;
		while (Time.time < until && !IsGrounded()) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		if (!raceStarted) {
			myRigidbody.velocity = Vector3.zero;
			myRigidbody.isKinematic = true;
		}
	}
	
	// turns the car in the showroom until it is destroyed
	public virtual IEnumerator StartRotate () {
		while (true) {
			myTransform.Rotate(0, SHOWROOM_TURN * Time.deltaTime, 0);
			yield return null;
		}
	}
	
	public virtual IEnumerator StartRace () {
		lap = 1;
		lapTime = raceStartTime = Time.time;
		myRigidbody.isKinematic = false;
		if (engineAudio) {
			engineAudio.loop = true;
			engineAudio.Play();
		}
		if (humanCar) LapsDisplayManager.GetInstance().SetLap(lap);
		// the AI drivers react a moment later
		if (!manualInput) yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
		raceStarted = true;
	}
	
	public virtual IEnumerator FadeOutEngineSound () {
		while (engineAudio && engineAudio.volume > 0) {
			engineAudio.volume -= Time.deltaTime * 2;
			yield return null;
		}
		if (engineAudio) engineAudio.Stop();
	}
	
	public virtual IEnumerator SetupShadows () {
		yield return null;
		GameObject prefab = GameManager.GetInstance().shadowProjectorPrefab;
		if (prefab) {
			GameObject shadow = (GameObject) Instantiate(prefab, myTransform.position, myTransform.rotation);
			shadow.transform.parent = myTransform;
		}
	}
	
	//
	// race progress
	//
	
	public virtual void SetupStartWaypoint () {
		currentWaypoint = lastWaypoint = null;
		startPassed = false;
		waypointsPassed = 0;
		previousPoint = myTransform.position;
		if (GameManager.GetInstance().raceMode == RaceMode.FREEDRIVE) return;
		GameObject start = WaypointManager.GetInstance().GetStartWaypoint();
		if (null == start) return;
		currentWaypoint = (Waypoint) start.GetComponent(typeof(Waypoint));
		ShowCheckpoint(currentWaypoint.isCheckpoint ? currentWaypoint : currentWaypoint.nextCheckpoint);
	}
	
	// A waypoint counts as passed once the car is beyond the plane of its gate (within the gate's
	// width and a margin), or close to its centre.
	void CheckWaypoint () {
		if (!raceStarted || null == currentWaypoint) return;
		Transform t = currentWaypoint.transform;
		Vector3 toCar = myTransform.position - t.position;
		toCar.y = 0;
		Vector3 way = t.position - previousPoint;
		way.y = 0;
		way.Normalize();
		Vector3 normal = t.forward;
		normal.y = 0;
		normal.Normalize();
		float d = Vector3.Dot(normal, way);
		if (Mathf.Abs(d) < 0.3f) normal = way;
		else if (d < 0) normal = -normal;
		float across = Mathf.Abs(Vector3.Dot(toCar, t.right));
		if ((Vector3.Dot(toCar, normal) >= 0 && across <= Mathf.Abs(t.lossyScale.x) * 0.5f + GATE_MARGIN) || toCar.magnitude < GATE_MARGIN) {
			WaypointPassed();
		}
		if (!raceFinished && null != currentWaypoint) {
			lapPointsCompare = waypointsPassed * 1000.0f - Mathf.Min(Vector3.Distance(myTransform.position, currentWaypoint.transform.position), 999.0f);
		}
	}
	
	void WaypointPassed () {
		Waypoint wp = currentWaypoint;
		previousPoint = wp.transform.position;
		lastWaypoint = wp;
		waypointsPassed++;
		currentWaypoint = wp.nextWaypoint;
		if (raceFinished) return;
		if (humanCar && wp.isCheckpoint) {
			SoundManager.GetInstance().PlaySound((int) Sounds.Checkpoint);
			ShowCheckpoint(wp.nextCheckpoint);
		}
		// the first pass of the start is the start line itself
		if (wp.finishWaypoint || (wp.startWaypoint && startPassed)) {
			LapCompleted(wp.finishWaypoint);
		}
		startPassed = startPassed || wp.startWaypoint;
	}
	
	void LapCompleted (bool finishLine) {
		GameManager gm = GameManager.GetInstance();
		float lapDuration = Time.time - lapTime;
		if (humanCar && gm.raceMode == RaceMode.CUP) {
			float record = gm.GetCurrentLapRecordTimeCircuit();
			if (record == 0 || lapDuration < record) {
				gm.StoreNewLapRecordCircuit(lapDuration);
				bestLaps++;
				bestLapsCash += BEST_LAP_CASH;
				HUDManager.GetInstance().AddAppendMessage("Best Lap " + Common.GetTimeStringFormatted(lapDuration) + "! " + Common.FormatPrice(BEST_LAP_CASH), 2.0f);
			}
		} else if (humanCar && gm.raceMode == RaceMode.SPRINT) {
			float record = gm.GetCurrentLapRecordTimeSprint();
			if (record == 0 || lapDuration < record) gm.StoreNewLapRecordSprint(lapDuration);
		}
		int laps = (gm.raceMode == RaceMode.CUP) ? gm.lapsToDrive : 1;
		if (finishLine || lap >= laps) {
			Finish();
			return;
		}
		lap++;
		lapTime = Time.time;
		if (humanCar) LapsDisplayManager.GetInstance().SetLap(lap);
	}
	
	void Finish () {
		raceFinished = true;
		finishTime = Time.time;
		ranking = 1;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car")) {
			Car other = (Car) go.GetComponent(typeof(Car));
			if (other != this && null != other && other.raceFinished) ranking++;
		}
		// finished cars stay ahead of the running ones, in the order they finished
		lapPointsCompare = 1000000.0f - finishTime;
		if (humanCar) {
			CheckpointBlinkPlane.GetInstance().UnsetCar();
			CheckpointArrow.GetInstance().GoAway();
			GameManager.GetInstance().SetRaceFinished();
		} else {
			GameManager.GetInstance().CheckAllAICarsFinished();
		}
	}
	
	void ShowCheckpoint (Waypoint cp) {
		if (!humanCar || null == cp) return;
		CheckpointBlinkPlane plane = CheckpointBlinkPlane.GetInstance();
		plane.SetCheckpoint(cp.transform, cp.transform.localScale);
		plane.SetCar(this, myTransform);
		CheckpointArrow.GetInstance().SetPosition(cp.transform.position, cp.transform.rotation);
		CameraManager.GetInstance().directionArrowTarget = cp.transform;
	}
	
	public virtual float GetRaceTime () {
		return (raceFinished && finishTime > 0 ? finishTime : Time.time) - raceStartTime;
	}
	
	// Puts the car back on the last waypoint passed, facing the next one (or on the spawn point).
	public virtual void ResetCar () {
		Vector3 pos = myTransform.position;
		Quaternion rot = Quaternion.Euler(0, myTransform.eulerAngles.y, 0);
		if (null != lastWaypoint) {
			Transform t = lastWaypoint.transform;
			pos = t.TransformPoint(new Vector3(lastWaypoint.driveThroughCenter, -0.5f, 0));
			Vector3 way = (null != currentWaypoint) ? currentWaypoint.transform.position - t.position : t.forward;
			way.y = 0;
			if (way.sqrMagnitude > 0) rot = Quaternion.LookRotation(way);
		} else {
			GameObject spawn = GameObject.FindWithTag("Spawnpoint");
			if (spawn) {
				pos = spawn.transform.position;
				rot = spawn.transform.rotation;
			}
		}
		myTransform.position = pos + Vector3.up;
		myTransform.rotation = rot;
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		motorSpeed = steer = 0;
		// the drop back onto the track pays no airtime
		airtimeAllowed = false;
		SetResetTime();
	}
	
	// no reset by the player until seconds from now
	public virtual void SetResetTime (float seconds) {
		resetTime = Time.time + seconds;
	}
	
	public virtual void SetResetTime () {
		SetResetTime(3.0f);
	}
	
	//
	// cash
	//
	
	void CheckAirtime () {
		if (!IsGrounded()) {
			if (airStartTime < 0) airStartTime = Time.time;
			return;
		}
		if (airStartTime < 0) return;
		float airtime = Time.time - airStartTime;
		airStartTime = -1;
		if (!airtimeAllowed) {
			airtimeAllowed = true;
			return;
		}
		if (!humanCar || !raceStarted || raceFinished || airtimeBlocked || airtime < MIN_AIRTIME || Time.time < airtimeNoCalculationTime) return;
		int cash = (int) (airtime * GameManager.GetInstance().cashAirtime);
		airtimeTotal += airtime;
		airtimeCash += cash;
		HUDManager.GetInstance().AddAirtimeMessage(cash, airtime);
	}
	
	// The stand-in's bodies pass through each other, so a hit takes the closing speed out of this
	// car (half of it against another car); landing on the ground stops the fall. A crash into
	// another car pays the player crash cash.
	public virtual void OnCollisionEnter (Collision collision) {
		if (0 == collision.contacts.Length) return;
		Vector3 n = collision.contacts[0].normal;
		float closing = Vector3.Dot(collision.relativeVelocity, n);
		if (closing <= 0) return;
		Car other = (null != collision.transform) ? (Car) collision.transform.root.GetComponent(typeof(Car)) : null;
		myRigidbody.velocity += n * closing * ((null != other) ? 0.5f : 1.0f);
		if (Mathf.Abs(n.y) > 0.7f) return;
		motorSpeed = Mathf.Min(motorSpeed, Vector3.Dot(myRigidbody.velocity, myTransform.forward));
		if (humanCar && null != other && raceStarted && !raceFinished && Time.time > nextCrashTime) {
			nextCrashTime = Time.time + 1.0f;
			int cash = (int) (closing * CRASH_CASH_PER_SPEED);
			crashCash += cash;
			HUDManager.GetInstance().AddCrashCash(cash);
			if (closing > CRASH_EXPLOSION_SPEED) {
				ExplosionManager.GetInstance().SpawnCarCollisionExplosion(collision.contacts[0].point, closing);
			}
		}
	}
	
	public virtual void AddExplosionPoints (int points) {
		explosionPoints += points;
		if (humanCar) PersistenceManager.GetInstance().stats_explosions++;
	}
	
	public virtual long GetCrashCash () {
		return crashCash;
	}
	
	public virtual long GetAirtimeCash () {
		return airtimeCash;
	}
	
	// the seconds in the air, for the result line
	public virtual string GetAirtime () {
		return airtimeTotal.ToString("f2");
	}
	
	// whole seconds in the air, for the stats
	public virtual long GetAirtimeValue () {
		return (long) Mathf.Round(airtimeTotal);
	}
	
	public virtual int GetExplosionCash () {
		return explosionPoints;
	}
	
	public virtual int GetBestLaps () {
		return bestLaps;
	}
	
	public virtual int GetBestLapsCash () {
		return bestLapsCash;
	}
	
	public virtual long GetTotalCash () {
		return crashCash + airtimeCash + explosionPoints + bestLapsCash + coinCash;
	}
	
	//
	// weapons, pickups, coins and teleporters
	//
	
	public virtual bool PickupMissiles (int amount) {
		if (missilesLoaded >= MAX_AMMO) return false;
		missilesLoaded = Mathf.Min(missilesLoaded + amount, MAX_AMMO);
		if (humanCar) {
			HUDManager.GetInstance().SetMissilesInventory(missilesLoaded);
			HUDManager.GetInstance().AddAppendMessage(amount + " Missiles picked up", Common.WEAPON_PICKUP_MSG_TIME);
		}
		return true;
	}
	
	public virtual bool PickupMines (int amount) {
		if (minesLoaded >= MAX_AMMO) return false;
		minesLoaded = Mathf.Min(minesLoaded + amount, MAX_AMMO);
		if (humanCar) {
			HUDManager.GetInstance().SetMinesInventory(minesLoaded);
			HUDManager.GetInstance().AddAppendMessage(amount + " Mines picked up", Common.WEAPON_PICKUP_MSG_TIME);
		}
		return true;
	}
	
	public virtual bool PickupTurbo () {
		if (Time.time < turboEndTime) return false;
		turboEndTime = Time.time + TURBO_TIME;
		if (humanCar) {
			Turbo.GetInstance().SetTurboTime(turboEndTime);
			HUDManager.GetInstance().AddAppendMessage("Turbo!", Common.WEAPON_PICKUP_MSG_TIME);
		}
		return true;
	}
	
	// the car ahead in the ranking, else the nearest car in front
	public virtual GameObject GetMissileTarget () {
		GameObject nearest = null;
		float nearestDistance = float.MaxValue;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car")) {
			Car other = (Car) go.GetComponent(typeof(Car));
			if (go == gameObject || null == other || other.raceFinished) continue;
			if (ranking > 1 && other.ranking == ranking - 1) return go;
			Vector3 local = myTransform.InverseTransformPoint(go.transform.position);
			if (local.z > 0 && local.magnitude < nearestDistance) {
				nearest = go;
				nearestDistance = local.magnitude;
			}
		}
		return nearest;
	}
	
	public virtual void FireMissile () {
		if (!DEBUG_FIRE) {
			if (missilesLoaded <= 0) return;
			missilesLoaded--;
		}
		DoFireMissile(GetMissileTarget());
		if (humanCar) HUDManager.GetInstance().SetMissilesInventory(missilesLoaded);
	}
	
	// The missile rides on the car's roof for a frame, then Fire sends it off toward target.
	public virtual void DoFireMissile (GameObject target) {
		if (!missilePrefab) return;
		GameObject go = (GameObject) Instantiate(missilePrefab, myTransform.TransformPoint(new Vector3(0, 1.0f, 1.0f)), myTransform.rotation);
		go.transform.parent = myTransform;
		Missile missile = (Missile) go.GetComponent(typeof(Missile));
		missile.owner = gameObject;
		missile.ownerScript = this;
		missile.Target = target;
		missile.StartCoroutine(missile.Fire());
		missilesFired++;
	}
	
	// The mine is laid on the ground behind the car and stays where it lies.
	public virtual void DropMine () {
		if (!minePrefab) return;
		if (!DEBUG_FIRE) {
			if (minesLoaded <= 0) return;
			minesLoaded--;
		}
		Vector3 pos = myTransform.TransformPoint(new Vector3(0, 0.5f, -2.5f));
		RaycastHit hit;
		if (Physics.Raycast(pos, Vector3.down, out hit, 5.0f)) pos = hit.point;
		GameObject go = (GameObject) Instantiate(minePrefab, pos, myTransform.rotation);
		Rigidbody mineBody = go.rigidbody;
		if (mineBody) mineBody.isKinematic = true;
		Mine mine = (Mine) go.GetComponent(typeof(Mine));
		mine.ownerScript = this;
		mine.ownerGO = gameObject;
		minesDropped++;
		if (humanCar) HUDManager.GetInstance().SetMinesInventory(minesLoaded);
	}
	
	// a missile with this id turned toward this car (true) or went off (false)
	public virtual void MissileLockedOn (string id, bool locked) {
		if (locked) {
			if (lockedMissiles.Contains(id)) return;
			lockedMissiles.Add(id);
			if (humanCar && 1 == lockedMissiles.Count) {
				SoundManager.GetInstance().PlaySound((int) Sounds.Missile_Lock_On);
				HUDManager.GetInstance().AddAppendMessage("Missile Lock On!", 1.5f);
			}
		} else if (lockedMissiles.Remove(id) && humanCar && 0 == lockedMissiles.Count) {
			SoundManager.GetInstance().StopSound((int) Sounds.Missile_Lock_On);
		}
	}
	
	public virtual void DoSmoke (float seconds) {
		smokeEndTime = Mathf.Max(smokeEndTime, Time.time + seconds);
		if (smokeEmitter) smokeEmitter.emit = true;
	}
	
	public virtual void OnTriggerEnter (Collider other) {
		WeaponPickup pickup = (WeaponPickup) FindInParents(other.transform, typeof(WeaponPickup));
		if (null != pickup) {
			if (pickup.PickupAllowed()) pickup.PickedUp(this);
		} else if (null != FindInParents(other.transform, typeof(Coin))) {
			if (humanCar && Time.time > nextCoinTime) CollectCoin();
		} else if (null != FindInParents(other.transform, typeof(Teleporter))) {
			if (Time.time > nextTeleportTime) Teleport();
		}
	}
	
	Component FindInParents (Transform t, System.Type type) {
		for (; null != t; t = t.parent) {
			Component c = t.GetComponent(type);
			if (null != c) return c;
		}
		return null;
	}
	
	void CollectCoin () {
		nextCoinTime = Time.time + 1.0f;
		coinsCollected++;
		coinCash += COIN_CASH;
		GameManager gm = GameManager.GetInstance();
		gm.ClearCoin();
		gm.BumpNextCoinTime();
		SoundManager.GetInstance().PlaySound((int) Sounds.Cash_Register);
		HUDManager.GetInstance().AddAppendMessage("Coin found! " + Common.FormatPrice(COIN_CASH), 3.0f);
		RankingDisplayManager.GetInstance().SetRankingText(coinsCollected + ((1 == coinsCollected) ? " Coin" : " Coins"));
	}
	
	// to a random teleporter exit, keeping the speed
	void Teleport () {
		GameManager gm = GameManager.GetInstance();
		if (null == gm.teleportExits || 0 == gm.teleportExits.Length) return;
		nextTeleportTime = Time.time + 2.0f;
		Transform exit = gm.GetRandomTeleportExit().transform;
		float speed = Mathf.Abs(currentSpeed);
		myTransform.position = exit.position + Vector3.up * 0.5f;
		myTransform.rotation = Quaternion.Euler(0, exit.eulerAngles.y, 0);
		myRigidbody.velocity = myTransform.forward * speed;
		motorSpeed = speed;
		if (humanCar) SoundManager.GetInstance().PlaySound((int) Sounds.Teleporter);
	}
	
	//
	// looks
	//
	
	public virtual void SetMaterial (Color color, Color specColor) {
		foreach (Renderer r in bodyRenderers) {
			r.material.color = color;
			r.material.SetColor("_SpecColor", specColor);
		}
	}
	
	public virtual void SetAntennaMaterial (Color color) {
		foreach (Renderer r in antennaRenderers) {
			r.material.color = color;
		}
	}
	
	// as SetAntennaMaterial, passing over antenna parts that are gone
	public virtual void SetAntennaMaterialSafe (Color color) {
		if (null == antennaRenderers) return;
		foreach (Renderer r in antennaRenderers) {
			if (r) r.material.color = color;
		}
	}
	
	// Puts the wheel set's models (left, right, left, right) into the Graphic children of the
	// wheels FL, FR, BL, BR, in place of the models there.
	public virtual void SetWheels (int index) {
		WheelsManager wm = WheelsManager.GetInstance();
		if (null == wm || index < 0 || index >= wm.GetWheelsArrayLength()) return;
		GameObject[] set = wm.GetWheelSet(index);
		float size = wm.GetWheelSize(index);
		Wheel[] slots = { scriptWheelFL, scriptWheelFR, scriptWheelBL, scriptWheelBR };
		for (int i = 0; i < slots.Length; i++) {
			if (!slots[i]) {
				Destroy(set[i]);
				continue;
			}
			Transform graphic = slots[i].transform.FindChild("Graphic");
			foreach (Transform old in graphic) {
				Destroy(old.gameObject);
			}
			set[i].transform.parent = graphic;
			set[i].transform.localPosition = Vector3.zero;
			set[i].transform.localRotation = Quaternion.identity;
			set[i].transform.localScale = Vector3.one * size;
		}
	}
	
	public virtual void SetRandomWheels () {
		WheelsManager wm = WheelsManager.GetInstance();
		if (null != wm) SetWheels(Random.Range(0, wm.GetWheelsArrayLength()));
	}
}
