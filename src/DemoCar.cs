/*
 * Holds a car together with its engine fade, removal, missile and mine times, all set once through
 * the constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class DemoCar
{
	public Car car;
	public float engineFadeTime;
	public float deleteTime;
	public float fireMissileTime;
	public float dropMineTime;
	
	public DemoCar(Car c, float ef, float delete, float missile, float mine) 
	{
		this.car = c;
		this.engineFadeTime = ef;
		this.deleteTime = delete;
		this.fireMissileTime = missile;
		this.dropMineTime = mine;
	}
}
