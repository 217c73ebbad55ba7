/*
 * Places the camera in LateUpdate, after the target has moved this frame. In normal mode it trails
 * the target at a fixed distance and eases its height and yaw toward the target's. It also adds a
 * random offset while a shake countdown runs and keeps looking at the target. In reverse mode it
 * eases toward a point ahead of the target and turns to face back, giving a rear view. Setting
 * shaker starts a shake that lasts shakerValue seconds and shrinks as it runs out.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow 2")]
public class SmoothFollow2 : MonoBehaviour
{
	public Transform target;
	Transform myTransform;
	
	//reset the camera to original position
	public float distance = 4.0f;
	
	//reset camera to reverse position
	public float reverseDistance = 8.0f;
	public float reverseDistanceDamping = 4.0f;
	public float height = 0.9f;
	public float reverseHeight = 0.7f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float reverseRotationDamping = 2.0f;
	public bool reverseLook;
	
	float wantedRotationAngle;
	float wantedReverseRotationAngle;
	public float shake;
	public bool shaker;
	public float shakerValue = 0.3f;
	float shakeTimerNextPos = 0.1f;
	public Vector3 shakeNextPos;
	public Car car;
	
	//inspection
	public float wantedHeight;
	public float currentHeight;
	public float currentRotationAngle;
	public Quaternion currentRotation;

	public virtual void Start()
	{
		myTransform = transform;
	}
	
	public virtual void LateUpdate()
	{
		// Nothing moves until a target is assigned.
		if(!target)
			return;
		
		Vector3 targetPos;
		
		if(reverseLook)
		{
			//custom rear view as mirror effect
			//without using actual textures
			targetPos = target.TransformPoint(Vector3.forward *reverseDistance );	
			wantedHeight = target.position.y + reverseHeight;

			currentHeight = myTransform.position.y;
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			// The lerp factor is damping times deltaTime. At 4 and 60 frames per second, each
			// frame closes about 6.7% of the remaining gap.
			myTransform.position = Vector3.Lerp (myTransform.position, targetPos, reverseDistanceDamping * Time.deltaTime);	
			myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);
			
			currentRotationAngle = target.eulerAngles.y;
			currentRotation = Quaternion.Euler(0, currentRotationAngle+180, 0);
			myTransform.rotation = Quaternion.Lerp (myTransform.rotation, currentRotation, reverseRotationDamping * Time.deltaTime);
			
		}
		else
		{
			//shaker for stunt
			if(shaker)
			{
				// The flag resets at once, so each set starts exactly one shake.
				shaker = false;
				shake = shakerValue;				
			}
			
			// shake counts down in seconds. A new offset is picked every 0.05 s with a radius
			// equal to the time left, so with shakerValue 0.3 the jitter starts at 0.3 units and
			// shrinks to nothing in about 0.3 s.
			if(shake > 0.01f)
			{
				shake -= Time.deltaTime;
				if(Time.time > shakeTimerNextPos)
					CalcNextShakePos();
			}
			else
			{
				shake = 0;
				shakeNextPos = Vector3.zero;
			}			
			
			//regular chase
			wantedRotationAngle = target.eulerAngles.y;
			wantedHeight = target.position.y + height;
			
			currentRotationAngle = myTransform.eulerAngles.y;
			currentHeight = myTransform.position.y;
			
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);	
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);		
			currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

			//shake
			myTransform.position = target.position + shakeNextPos;
			
			// Distance is applied along the eased yaw rather than the target's own yaw, so the
			// camera swings behind the target gradually in turns. Height is then replaced by the
			// eased value.
			myTransform.position = myTransform.position - currentRotation * Vector3.forward * distance;	
			myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);		

			
			// LookAt aims at the target without the shake offset, so a shake moves the camera
			// while it keeps pointing at the car.
			myTransform.LookAt (target);			
		}
	}

	public virtual void CalcNextShakePos()
	{
		shakeTimerNextPos = Time.time + 0.05f;
		shakeNextPos = Random.insideUnitSphere * shake;
	}	
}
