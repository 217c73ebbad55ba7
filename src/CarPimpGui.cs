/*
 * An immediate-mode tuning panel whose sliders are bound directly to the handling fields of the
 * first Car-tagged object. Only the Set Car button shows until that button picks a car. After
 * that, each OnGUI pass reads the car's current values into the sliders and writes the results
 * straight back, so changes take effect live. The wheel friction slider reads the front-left wheel
 * and copies its value to all four wheels.
 */
using System;
using UnityEngine;

[Serializable]
public class CarPimpGui : MonoBehaviour
{
	private int x;

	private int y;

	/// <summary>
	/// Vertical offset of the current row, reset at the start of every OnGUI pass.
	/// </summary>
	private int yCounter;

	private int yOffset;

	private int stdHeight;

	private int xBtnDist;

	private int sliderWidth;

	private GameObject[] cars;

	private Car car;

	public CarPimpGui()
	{
		// Layout in pixels: origin at (10, 200), rows 40 apart, controls 30 high, button columns
		// 140 apart, sliders 240 wide.
		x = 10;
		y = 200;
		yOffset = 40;
		stdHeight = 30;
		xBtnDist = 140;
		sliderWidth = 240;
	}

	public virtual void OnGUI()
	{
		// OnGUI can run several times per frame, so the layout is rebuilt from zero on every pass.
		yCounter = 0;
		if (GUI.Button(new Rect(x, y + yCounter, 120f, stdHeight), "Set Car"))
		{
			// Takes index 0 of the tagged objects, so at least one must exist when the button is
			// pressed.
			cars = GameObject.FindGameObjectsWithTag("Car");
			car = (Car)cars[0].GetComponent(typeof(Car));
		}
		// Example: Set Car sits at y 200, the preset rows at 240 and 270, and after the 80-pixel
		// jump the sliders sit at 320, 360, 400 and 440.
		yCounter = yCounter + yOffset;
		if (car)
		{
			if (GUI.Button(new Rect(x, y + yCounter, 120f, stdHeight), "Load Preset 1"))
			{
			}
			if (GUI.Button(new Rect(x, y + yCounter + stdHeight, 120f, stdHeight), "Save Preset 1"))
			{
			}
			if (GUI.Button(new Rect(x + 1 * xBtnDist, y + yCounter, 120f, stdHeight), "Load Preset 2"))
			{
			}
			if (GUI.Button(new Rect(x + 1 * xBtnDist, y + yCounter + stdHeight, 120f, stdHeight), "Save Preset 2"))
			{
			}
			if (GUI.Button(new Rect(x + 2 * xBtnDist, y + yCounter, 120f, stdHeight), "Load Preset 3"))
			{
			}
			if (GUI.Button(new Rect(x + 2 * xBtnDist, y + yCounter + stdHeight, 120f, stdHeight), "Save Preset 3"))
			{
			}
			if (GUI.Button(new Rect(x + 3 * xBtnDist, y + yCounter, 120f, stdHeight), "Load Defaults"))
			{
				// Default values, each inside the range of its slider.
				car.maxSteeringAngle = 34f;
				car.highSpeed = 19f;
				car.powerSteering = 1f;
				car.scriptWheelFL.frictionSmoothing = (car.scriptWheelFR.frictionSmoothing = (car.scriptWheelBL.frictionSmoothing = (car.scriptWheelBR.frictionSmoothing = 1f)));
			}
			yCounter = yCounter + 2 * yOffset;
			// The slider clamps to 20 to 40 and its result is assigned back on every pass, so a
			// car value outside that range is clamped as soon as the panel draws.
			car.maxSteeringAngle = GUI.HorizontalSlider(new Rect(x, y + yCounter, sliderWidth, stdHeight), car.maxSteeringAngle, 20f, 40f);
			// Labels sit 30 px to the right of the 240-px slider, at x = 280.
			GUI.Label(new Rect(sliderWidth + x + 30, y + yCounter, sliderWidth, stdHeight), " maxSteeringAngle: " + car.maxSteeringAngle);
			yCounter = yCounter + yOffset;
			car.highSpeed = GUI.HorizontalSlider(new Rect(x, y + yCounter, sliderWidth, stdHeight), car.highSpeed, 10f, 30f);
			GUI.Label(new Rect(sliderWidth + x + 30, y + yCounter, sliderWidth, stdHeight), " highSpeed: " + car.highSpeed);
			yCounter = yCounter + yOffset;
			car.powerSteering = GUI.HorizontalSlider(new Rect(x, y + yCounter, sliderWidth, stdHeight), car.powerSteering, 1f, 2f);
			GUI.Label(new Rect(sliderWidth + x + 30, y + yCounter, sliderWidth, stdHeight), " powerSteering: " + car.powerSteering);
			yCounter = yCounter + yOffset;
			float frictionSmoothing;
			// Only the front-left wheel's value seeds the slider; the other three wheels are
			// overwritten with it on every pass.
			frictionSmoothing = car.scriptWheelFL.frictionSmoothing;
			frictionSmoothing = GUI.HorizontalSlider(new Rect(x, y + yCounter, sliderWidth, stdHeight), frictionSmoothing, 0f, 1f);
			GUI.Label(new Rect(sliderWidth + x + 30, y + yCounter, sliderWidth, stdHeight), " Wheel frictionSmoothing: " + frictionSmoothing);
			car.scriptWheelFL.frictionSmoothing = frictionSmoothing;
			car.scriptWheelFR.frictionSmoothing = frictionSmoothing;
			car.scriptWheelBL.frictionSmoothing = frictionSmoothing;
			car.scriptWheelBR.frictionSmoothing = frictionSmoothing;
		}
	}
}
