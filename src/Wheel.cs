/*
 * Simulates one wheel of a rigidbody car with a downward raycast every physics step. When the ray
 * hits ground outside the car's own hierarchy, it builds a spring force from compression, damping
 * along the wheel's up and side axes, and forward and sideways friction whose coefficients depend
 * on the previous step's slip. It then applies the sum at the contact point. Driven wheels report
 * a motor term to the car, while free wheels track ground speed, which also spins the Graphic
 * child. Main must run before FixedUpdate, because it sets the rigidbody, the graphic and the
 * circumference.
 */
using UnityEngine;

[System.Serializable]
public class Wheel : UnityEngine.MonoBehaviour {
	public float mass = 1f;
	public float wheelRadius = 0.25f;
	// Suspension distance. Suspension force is basically a spring that pushes the car up if the wheel is compressed.
	public float suspensionRange = 0.27f;
	public float suspensionForce = 190f;
	public float suspensionDamp = 17f;
	// Decreases side and forward friction if wheel is compressed.
	public float compressionFrictionFactor = 0.7f;
	// Sideways friction. This is the wheel force in proportion to how much sideways velocity there is.
	public float sidewaysFriction = 60f;
	// Sideways damping. Just multiplies the current sideways velocity by this much and applies it as a force in the opposite direction.
	public float sidewaysDamp = 2f;
	// The sideways velocity where maximum sideways force will be applied.
	public float sidewaysSlipVelocity = 2f;
	// Max sideways force.
	public float sidewaysSlipForce = 15f;
	// Sideways friction when the wheel is sliding.
	public float sidewaysSlipFriction = 23f;
	// The amount by which sideways slip force and forward slip force will increase stiffness.
	public float sidewaysStiffnessFactor = 0.3f;
	// Analog of sidewaysFriction
	public float forwardFriction = 40f;
	// Analog of sidewaysSlipVelocity
	public float forwardSlipVelocity = 10f;
	// Analog of sidewaysSlipForce
	public float forwardSlipForce = 50f;
	// Analog of sidewaysSlipFriction
	public float forwardSlipFriction = 5f;
	// Analog of sidewaysStiffnessFactor
	public float forwardStiffnessFactor = 0.5f;
	// If 0 friction is an immediate raytrace operation. Otherwise the friction coefficients will be approached over 'frictionSmoothing' seconds.
	public float frictionSmoothing = 1f;
	public UnityEngine.RaycastHit hit;
	UnityEngine.Rigidbody parent ;
	UnityEngine.Transform graphic ;
	float wheelCircumference ;
	/// <summary>
	/// Both start at zero and move toward the new coefficient by fixedDeltaTime/frictionSmoothing
	/// per step. With 0.02 s steps and smoothing 1, friction reaches about 64% of its target after
	/// one second.
	/// </summary>
	float usedSideFriction ;
	float usedForwardFriction ;
	/// <summary>
	/// Slip carries over between steps: each step's friction is picked from the slip computed in
	/// the step before.
	/// </summary>
	public float sideSlip ;
	public float forwardSlip ;
	public Car car;
	public bool driven;
	public float speed;
	public bool brake;
	public bool skidbrake;
	public UnityEngine.Transform myTransform ;
	// Useless, we are not using skidmarks
	public int lastSkidMark = -1;
	// Used to detect if we are off-road or on the road
	public bool isGrounded;
	public int layerMask = 1024;
	
	public UnityEngine.Vector3 t ;
	public UnityEngine.Vector3 down ;
	public UnityEngine.Vector3 velocityAtTouch ;
	public UnityEngine.Vector3 force ;
	public float compression ;
	public UnityEngine.Vector3 shockDrag ;
	public UnityEngine.Vector3 InverseTransformDirection ;
	public float forwardDifference ;
	public float newForwardFriction ;
	public UnityEngine.Vector3 forwardForce ;
	public float sidewaysDifference ;
	public float newSideFriction ;
	public float newSideForce ;
	public UnityEngine.Vector3 sideForce ;
	public UnityEngine.Vector3 sideDrag ;
	
	//constructor
	public Wheel()
	{
	}
	
	public virtual void Start ()
	{
		myTransform = transform;
		layerMask = 4;
		layerMask = 2 << 9;
		// 2 << 9 is 1024, bit 10, so after inversion the raycast hits every layer except layer 10.
		layerMask = ~layerMask;
	}
	
	public virtual void FixedUpdate ()
	{
		down = myTransform.TransformDirection(UnityEngine.Vector3.down);
		// Raytrace down pointing from the wheel to see if it is touching the ground
		if ((UnityEngine.Physics.Raycast(myTransform.position, down, out hit, suspensionRange + wheelRadius, layerMask)) && (hit.collider.transform.root != myTransform.root))
		{
			// With the default range 0.27 and radius 0.25 the ray is 0.52 long. A hit at 0.39
			// gives compression 1 - 0.75 = 0.25 and an upward spring force of 0.25 * 190 = 47.5.
			velocityAtTouch = parent.GetPointVelocity(hit.point);
			// Compression decrease friction slightly when wheel is on the ground, however with the raytrace method we don't cannot really allow it to compress too much.
			compression = hit.distance / (suspensionRange + wheelRadius);
			// Want 1 when wheel is fully contracted, 0 when it is extended
			compression = - compression + 1;
			// The force needed for the wheel to push up the wheels off the ground
			force = -down * compression * suspensionForce;
			t = myTransform.InverseTransformDirection(velocityAtTouch);
			// Only the local vertical component is kept, so shock damping opposes just the up and
			// down motion of the contact point.
			t.z = t.x = 0;

			// Damp is:  localDirectionOfWheel * -dampCoefficient
			shockDrag = myTransform.TransformDirection(t) * -suspensionDamp;
			// Forward force. For each wheel we have to apply an opposite forward force
			forwardDifference = (myTransform.InverseTransformDirection(velocityAtTouch).z - speed);
			// Decrease side and forward friction when the wheel is compressed
			newForwardFriction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip);
			// With the default factor this equals f * (0.3 + 0.7 * compression). With no slip and
			// compression 0.25, 40 becomes 40 * 0.475 = 19.
			newForwardFriction = Mathf.Lerp(newForwardFriction, newForwardFriction * compression * 1, compressionFrictionFactor);
			// Lerp for friction becomes smooth over time
			if ((frictionSmoothing) > 0.0f)
			{
				usedForwardFriction = Mathf.Lerp(usedForwardFriction, newForwardFriction, Time.fixedDeltaTime / frictionSmoothing);
			}
			else
			{
				usedForwardFriction = newForwardFriction;
			}
			forwardForce = myTransform.TransformDirection(new Vector3(0.0f, 0.0f, (-forwardDifference))) * usedForwardFriction;
			// Slip blends force saturation with the velocity gap. At factor 0.5, a force of 25
			// (25/50 = 0.5) and a gap of 5 (5/10 = 0.5) give 0.5. The value is signed, but only
			// its square feeds the friction above.
			forwardSlip = Mathf.Lerp(forwardForce.magnitude / forwardSlipForce, forwardDifference / forwardSlipVelocity, forwardStiffnessFactor);	
			// Calculate sideways forces
			sidewaysDifference = myTransform.InverseTransformDirection(velocityAtTouch).x;
			newSideFriction = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
			newSideFriction = Mathf.Lerp(newSideFriction, newSideFriction * compression * 1, compressionFrictionFactor);
			if ((frictionSmoothing) > 0.0f)
			{
				usedSideFriction = Mathf.Lerp(usedSideFriction, newSideFriction, Time.fixedDeltaTime / frictionSmoothing);
			}
			else
			{
				usedSideFriction = newSideFriction;
			}
			sideForce = myTransform.TransformDirection(new Vector3((-sidewaysDifference), 0.0f, 0.0f)) * usedSideFriction;
			sideSlip = Mathf.Lerp(sideForce.magnitude / sidewaysSlipForce, sidewaysDifference / sidewaysSlipVelocity, sidewaysStiffnessFactor);
			// Same as above, damp function applied on the sideways plane
			t = myTransform.InverseTransformDirection(velocityAtTouch);
			t.z = t.y = 0;
			sideDrag = myTransform.TransformDirection(t) * -sidewaysDamp;	
			// Add forces to the rigidbody and see what happens.
			parent.AddForceAtPosition(force + shockDrag + forwardForce + sideForce + sideDrag, hit.point);
			// If this is one of the driven wheels then add a motor force to the total motor amount.
			if (driven)
			{
				// The motor term is the forward gap times the used friction times the step length.
				// For a free wheel the else branch adds the gap to speed, which sets speed equal
				// to the local forward ground velocity. Braking then cuts it to 20% on every
				// grounded step.
				car.AddForceOnMotor(forwardDifference * usedForwardFriction * Time.fixedDeltaTime);
			}
			else
			{
				// If this wheel is not driven - then we can just apply the forward force to our tracked speed variable. This speed acts like a virtual speedometer.
				// Let the wheel determine the rigidbody's speed when it is not driven.
				speed = speed + forwardDifference;
			}	
			// If this wheel is to be used for braking then we want it to stop.
			if (brake)
			{
				// Cut speed, make this an horrible brake
				speed *= 0.2f;
			}
			// Graphic(isn't). For visuals not physics.
			graphic.position = (myTransform.position + (down * (hit.distance - wheelRadius)));
			// Here we are grounded
			isGrounded = true;	
		}
		else
		{
			// Airborne wheels hang at full suspension travel. Grounded wheels, above, sit so their
			// centre is one radius above the contact point.
			graphic.position = (myTransform.position + (down * suspensionRange));
			// Here we are not grounded
			isGrounded = false;
		}
		// Make wheels turn (visual only)
		graphic.Rotate(360 * (speed / wheelCircumference) * Time.fixedDeltaTime, 0, 0);	
	}
	
	public virtual void Main () {
		parent = transform.root.rigidbody;
		// A child named Graphic is required, because FixedUpdate moves and spins it every step.
		graphic = transform.FindChild("Graphic");
		// With the default radius this is about 1.571, so a speed of 10 spins the graphic about
		// 2292 degrees per second.
		wheelCircumference = wheelRadius * Mathf.PI * 2;
	}
	
}
