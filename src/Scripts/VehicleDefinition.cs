using UnityEngine;
using System.Collections.Generic;

// How each vehicle handles: its balance, how hard a knock throws the rider off, and the forces that hold it down
public class VehicleDefinition {

	public Vector3 centerOfMass;
	public float characterBreakForce;
	public float characterBreakTorque;
	public float constantForceOnGroundY;
	public float constantForceInAirY;
	public float drag;

	static Dictionary<string, VehicleDefinition> dictVehicles = new Dictionary<string, VehicleDefinition>() {
		{ "Transport_1", new VehicleDefinition(new Vector3(0, -0.4f, 0), 2500f, 2500f, 10f, 5f, 0.05f) },	// Roller Skate
		{ "Transport_2", new VehicleDefinition(new Vector3(0, -0.6f, 0), 3000f, 3000f, 15f, 7.5f, 0.075f) },	// Bumper Car
		{ "Transport_3", new VehicleDefinition(new Vector3(0, -0.7f, 0.2f), 3500f, 3500f, 20f, 10f, 0.05f) },	// Hot Rod
		{ "Transport_4", new VehicleDefinition(new Vector3(0, -0.8f, 0), 4000f, 4000f, 25f, 12.5f, 0.04f) },	// Race Kart
	};

	VehicleDefinition(Vector3 centerOfMass, float characterBreakForce, float characterBreakTorque, float constantForceOnGroundY, float constantForceInAirY, float drag) {
		this.centerOfMass = centerOfMass;
		this.characterBreakForce = characterBreakForce;
		this.characterBreakTorque = characterBreakTorque;
		this.constantForceOnGroundY = constantForceOnGroundY;
		this.constantForceInAirY = constantForceInAirY;
		this.drag = drag;
	}

	// vehicleObjectName is the instantiated object's name, such as "Transport_2(Clone)"
	public static VehicleDefinition GetVehicleDefinition(string vehicleObjectName) {
		return dictVehicles[vehicleObjectName.Replace("(Clone)", "")];
	}
}
