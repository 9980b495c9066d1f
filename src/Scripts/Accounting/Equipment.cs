/*
 * Defines equipment records and a player inventory that seeds a catalogue of them when
 * constructed. Equipment is a flat set of tuning fields, and only the group matching its type
 * matters: parachute lift and drag, spring travel and force, rocket force and charges, or wheel
 * force and steering. PlayerEquipmentInventory fills dictEquipment with four each of parachutes,
 * springs, rockets and wheels, then four vehicles and four characters, all locked. The constructor
 * leaves the selected slots null and the rocket count zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs an item key with its unlocked flag.
/// </summary>
public class EquipmentGUIValue
{
	public string itemkey;
	public bool isUnlocked;

	public EquipmentGUIValue(string key, bool unlocked)
	{
		itemkey = key;
		isUnlocked = unlocked;
	}
}

public class Equipment
{
	/// <summary>
	/// Selects which group of tuning fields applies.
	/// </summary>
	public enum EquipmentType
	{
		Rocket,
		Parachute,
		Spring,
		Wheels,
		Vehicle,
		Character
	}
	public EquipmentType type;
	public float cooldown = 2;
	public float timerCooldown = -1;
	public float timerTimeInUse;
	public float maxTimeUse = 1.2f;
	public float afterUseLerpDown = 1.0f;
	public float beginUseLerpDown = 1.0f;
	public float parachuteCurrentLift;
	public float parachuteStartingLift = 15;
	public float parachuteLiftDelta = 5;
	public float parachuteDrag = 0.10f;
	public float parachuteSteeringForce = 660;
	public float parachuteCorrectionFactor = 2;
	public bool isSprung;
	public float springYMax = 1.5f;
	public float springDeltaContract;
	public float springDeltaExpand;
	public bool isIgnited;
	public float wheelsMaxSteeringAngle;
	public float wheelsMaxVelocity;
	public float forceWheels;
	public float wheelsAxleOffset;
	/// <summary>
	/// These defaults apply to any item that does not override them: rocket force 3e6, spring force
	/// 9e4, 3 charges, cooldown 2 and max use time 1.2.
	/// </summary>
	public float forceRocket = 3f * 1000 * 1000;
	public int countRocketCharges = 3;
	public float forceSpring = 9e4f;
	public bool isUnlocked;
	public int coins;
	public string name;
	public string key;
	public string description;
	public bool isInUse;

	public int guiButtonIndex;
	public string guiTextureName;

	/// <summary>
	/// Only isUnlocked is set; every other field keeps its initializer or type default, so coins
	/// start at 0 and name, key and description at null.
	/// </summary>
	public Equipment ()
	{
		isUnlocked = false;
	}
}

public class PlayerEquipmentInventory
{
	/// <summary>
	/// Keyed by item key. Dictionary.Add throws on a duplicate key, so each key below must stay
	/// unique.
	/// </summary>
	public Dictionary<string, Equipment> dictEquipment;

	public Equipment selectedRocket;
	public Equipment selectedSpring;
	public Equipment selectedChute;
	public Equipment selectedWheels;
	public int countRocketsAvailable;

	public PlayerEquipmentInventory ()
	{
		dictEquipment = new Dictionary<string, Equipment> ();
		// One variable is reused, but each item is a new instance, so no two entries share state.
		Equipment tmp = new Equipment ();

		tmp.parachuteCurrentLift = 0f;
		tmp.parachuteStartingLift = 12.5f; 
		tmp.parachuteDrag = 0.1f;
		tmp.parachuteLiftDelta = 7.5f;
		tmp.parachuteCorrectionFactor = 5f;
		tmp.coins = 250;
		tmp.parachuteSteeringForce = 1000;
		tmp.cooldown = 0.8f;
		tmp.name = "Emergency 'Chute";
		tmp.type = Equipment.EquipmentType.Parachute;
		tmp.guiButtonIndex = 1;
		tmp.guiTextureName = "GUI/Coins/Parachute1Card_Enabled";
		// The key field repeats the dictionary key, so the two must stay in step.
		tmp.key = "Parachute_1";

		// This first parachute sets no description, so it stays null.
		dictEquipment.Add ("Parachute_1", tmp);

		tmp = new Equipment ();
		tmp.parachuteCurrentLift = 0f;
		tmp.parachuteStartingLift = 17.5f; 
		tmp.parachuteDrag = 0.5f;
		tmp.parachuteLiftDelta = 2.5f;
		tmp.parachuteCorrectionFactor = 7.5f;
		tmp.coins = 250;
		tmp.parachuteSteeringForce = 2000;
		tmp.cooldown = 1f;
		tmp.name = "Rain Umbrella";
		tmp.type = Equipment.EquipmentType.Parachute;
		tmp.guiButtonIndex = 5;
		tmp.guiTextureName = "GUI/Coins/Parachute2Card_Enabled";
		tmp.key = "Parachute_2";
		tmp.description = "Quick to slow but manuverable";

		dictEquipment.Add ("Parachute_2", tmp);

		tmp = new Equipment ();
		tmp.parachuteCurrentLift = 0f;
		tmp.parachuteStartingLift = 5f; 
		tmp.parachuteDrag = 0.0075f;
		tmp.parachuteLiftDelta = 0f;
		tmp.parachuteCorrectionFactor = 5f;
		tmp.coins = 250;
		tmp.cooldown = 0.3f;
		tmp.parachuteSteeringForce = 1500;
		tmp.name = "Hang Glider";
		tmp.type = Equipment.EquipmentType.Parachute;
		tmp.guiButtonIndex = 9;
		tmp.guiTextureName = "GUI/Coins/Parachute3Card_Enabled";
		tmp.key = "Parachute_3";
		tmp.description = "Long hang time";

		dictEquipment.Add ("Parachute_3", tmp);

		tmp = new Equipment ();
		tmp.parachuteCurrentLift = 0f;
		tmp.parachuteStartingLift = 35; 
		tmp.parachuteDrag = 0.01f;
		tmp.parachuteLiftDelta = 10;
		tmp.parachuteCorrectionFactor = 10;
		tmp.coins = 250;
		tmp.parachuteSteeringForce = 5000;
		// Sets no cooldown, so it keeps the default of 2, and it reuses the third parachute's
		// button index and card texture.
		tmp.name = "Time Bubble";
		tmp.type = Equipment.EquipmentType.Parachute;
		tmp.guiButtonIndex = 9;
		tmp.guiTextureName = "GUI/Coins/Parachute3Card_Enabled";
		tmp.key = "Parachute_4";
		tmp.description = "Slows down time";

		dictEquipment.Add ("Parachute_4", tmp);

		// spring
		tmp = new Equipment ();
		tmp.springYMax = 1.5f;
		tmp.springDeltaContract = 5f;
		tmp.springDeltaExpand = 6;
		tmp.isSprung = false;
		// Springs differ in force and in contract and expand rates; all of them set springYMax to
		// 1.5.
		tmp.forceSpring = 1e5f;
		tmp.coins = 250;
		tmp.name = "Tiny Spring";
		tmp.type = Equipment.EquipmentType.Spring;
		tmp.guiButtonIndex = 2;
		tmp.guiTextureName = "GUI/Coins/Spring1Card_Enabled";
		tmp.key = "Spring_1";
		
		
		dictEquipment.Add ("Spring_1", tmp);

		tmp = new Equipment ();
		tmp.springYMax = 1.5f;
		tmp.springDeltaContract = 5f;
		tmp.springDeltaExpand = 10;
		tmp.isSprung = false;
		tmp.forceSpring = 1.6e5f;
		tmp.coins = 250;
		tmp.name = "Extendo Arm";
		tmp.type = Equipment.EquipmentType.Spring;
		tmp.guiButtonIndex = 6;
		tmp.guiTextureName = "GUI/Coins/Spring2Card_Enabled";
		tmp.key = "Spring_2";
		tmp.description = "Reach higher elevations with this improved jump";
		
		dictEquipment.Add ("Spring_2", tmp);

		tmp = new Equipment ();
		tmp.springYMax = 1.5f;
		tmp.springDeltaContract = 2f;
		tmp.springDeltaExpand = 4;
		tmp.isSprung = false;
		tmp.forceSpring = 1.2e5f;
		tmp.coins = 250;
		tmp.name = "The Flipper";
		tmp.type = Equipment.EquipmentType.Spring;
		tmp.guiButtonIndex = 10;
		tmp.guiTextureName = "GUI/Coins/Spring3Card_Enabled";
		tmp.key = "Spring_3";
		tmp.description = "Jumps become coin eanring flips";
		
		dictEquipment.Add ("Spring_3", tmp);
		
		tmp = new Equipment ();
		tmp.springYMax = 1.5f;
		tmp.springDeltaContract = 5f;
		tmp.springDeltaExpand = 6;
		tmp.isSprung = false;
		tmp.forceSpring = 1.2e5f;
		tmp.coins = 250;
		tmp.name = "Double Jump";
		tmp.type = Equipment.EquipmentType.Spring;
		tmp.guiButtonIndex = 10;
		tmp.key = "Spring_4";
		tmp.guiTextureName = "GUI/Coins/Spring4Card_Enabled";
		tmp.description = "Get an extra in air jump";
	
		dictEquipment.Add ("Spring_4", tmp);

		// rocket
		tmp = new Equipment ();
		// Rocket_1 and Rocket_4 keep the default maxTimeUse of 1.2, while Rocket_2 and Rocket_3
		// set 2.6; all four set 3 charges.
		tmp.forceRocket = 3.5e5f;
		tmp.cooldown = 0.5f;
		tmp.coins = 250;
		tmp.name = "Rocket Boosters";
		tmp.type = Equipment.EquipmentType.Rocket;
		tmp.guiButtonIndex = 3;
		tmp.guiTextureName = "GUI/Coins/Rocket1Card_Enabled";
		tmp.key = "Rocket_1";
		tmp.countRocketCharges = 3;
		
		dictEquipment.Add ("Rocket_1", tmp);
		
		tmp = new Equipment ();
		tmp.forceRocket = 3.75e5f;
		tmp.maxTimeUse = 2.6f;
		tmp.cooldown = 1.2f;
		tmp.coins = 250;
		tmp.name = "Propeller Fan";
		tmp.type = Equipment.EquipmentType.Rocket;
		tmp.guiButtonIndex = 7;
		tmp.guiTextureName = "GUI/Coins/Rocket2Card_Enabled";
		tmp.key = "Rocket_2";
		tmp.countRocketCharges = 3;
		tmp.description = "A fan that provides a reasonable amount of thrust";
		
		dictEquipment.Add ("Rocket_2", tmp);

		tmp = new Equipment ();
		tmp.forceRocket = 4.5e5f;
		tmp.cooldown = 1.0f;
		tmp.coins = 250;
		tmp.name = "Warp Drive";
		tmp.maxTimeUse = 2.6f;
		tmp.type = Equipment.EquipmentType.Rocket;
		tmp.guiButtonIndex = 11;
		tmp.guiTextureName = "GUI/Coins/Rocket3Card_Enabled";
		tmp.key = "Rocket_3";
		tmp.countRocketCharges = 3;
		tmp.description = "Engage to explore the universe";
		
		dictEquipment.Add ("Rocket_3", tmp);
		
		tmp = new Equipment ();
		tmp.forceRocket = 3.5e5f;
		tmp.cooldown = 1.5f;
		tmp.coins = 250;
		tmp.name = "Unlimited (-2 Coins)";
		tmp.type = Equipment.EquipmentType.Rocket;
		tmp.guiButtonIndex = 11;
		tmp.guiTextureName = "GUI/Coins/Rocket3Card_Enabled";
		tmp.key = "Rocket_4";
		tmp.countRocketCharges = 3;
		tmp.description = "Unlimited rockets for a price";
		
		dictEquipment.Add ("Rocket_4", tmp);

		// wheels
		tmp = new Equipment ();
		tmp.coins = 250;
		// Wheel items vary force, top velocity, steering angle and axle offset, and they keep the
		// default cooldown.
		tmp.forceWheels = 5e4f;
		tmp.wheelsMaxVelocity = 65f;
		tmp.wheelsMaxSteeringAngle = 3;
		tmp.wheelsAxleOffset = 0.1f;
		tmp.name = "Red Wheels";
		tmp.type = Equipment.EquipmentType.Wheels;
		tmp.guiButtonIndex = 0;
		tmp.guiTextureName = "GUI/Coins/Wheels1tCard_Enabled";
		tmp.key = "Wheel_1";
		
		dictEquipment.Add ("Wheel_1", tmp);
		
		tmp = new Equipment ();
		tmp.coins = 250;
		tmp.forceWheels = 7.5e4f;
		tmp.wheelsMaxVelocity = 60;
		tmp.wheelsMaxSteeringAngle = 3.5f;
		tmp.wheelsAxleOffset = 0.52f;
		tmp.name = "Tractor Tires";
		tmp.type = Equipment.EquipmentType.Wheels;
		tmp.guiButtonIndex = 4;
		tmp.guiTextureName = "GUI/Coins/Wheels2Card_Enabled";
		tmp.key = "Wheel_2";
		tmp.description = "Better for those hills";
		
		dictEquipment.Add ("Wheel_2", tmp);

		tmp = new Equipment ();
		tmp.coins = 250;
		tmp.forceWheels = 6e4f;
		tmp.wheelsMaxVelocity = 80f;
		tmp.wheelsMaxSteeringAngle = 2f;
		tmp.wheelsAxleOffset = 0.45f;
		tmp.name = "Speed Racers";
		tmp.type = Equipment.EquipmentType.Wheels;
		tmp.guiButtonIndex = 8;
		tmp.guiTextureName = "GUI/Coins/Wheels3Card_Enabled";
		tmp.key = "Wheel_3";
		tmp.description = "Faster is better";
		
		dictEquipment.Add ("Wheel_3", tmp);
		
		tmp = new Equipment ();
		tmp.coins = 250;
		tmp.forceWheels = 6.5e4f;
		tmp.wheelsMaxVelocity = 70;
		tmp.wheelsMaxSteeringAngle = 2.5f;
		tmp.wheelsAxleOffset = 0.1f;
		tmp.name = "Rubber Zoomers";
		tmp.type = Equipment.EquipmentType.Wheels;
		tmp.guiButtonIndex = 8;
		tmp.guiTextureName = "GUI/Coins/Wheels3Card_Enabled";
		tmp.key = "Wheel_4";
		tmp.description = "So fast so sticky";
		
		dictEquipment.Add ("Wheel_4", tmp);

		// Vehicles
		tmp = new Equipment ();
		// Vehicle and character entries set only name and type, so their price is 0 and their key
		// field stays null, unlike the entries above.
		tmp.name = "Roller Skate";
		tmp.type = Equipment.EquipmentType.Vehicle;
		
		dictEquipment.Add ("Transport_1", tmp);

		
		tmp = new Equipment ();
		tmp.name = "Bumper Car";
		tmp.type = Equipment.EquipmentType.Vehicle;
		
		dictEquipment.Add ("Transport_2", tmp);

		tmp = new Equipment ();
		tmp.name = "Hot Rod";
		tmp.type = Equipment.EquipmentType.Vehicle;
		
		dictEquipment.Add ("Transport_3", tmp);
		
		
		tmp = new Equipment ();
		tmp.name = "Race Kart";
		tmp.type = Equipment.EquipmentType.Vehicle;
		
		dictEquipment.Add ("Transport_4", tmp);

		//Characters
		tmp = new Equipment ();
		tmp.name = "Carlos";
		tmp.type = Equipment.EquipmentType.Character;
		
		// Character keys use the Hero_ prefix rather than the type name.
		dictEquipment.Add ("Hero_1", tmp);

		
		tmp = new Equipment ();
		tmp.name = "Fred";
		tmp.type = Equipment.EquipmentType.Character;
		
		dictEquipment.Add ("Hero_2", tmp);

		
		tmp = new Equipment ();
		tmp.name = "RMT2000";
		tmp.type = Equipment.EquipmentType.Character;
		
		dictEquipment.Add ("Hero_3", tmp);

		
		tmp = new Equipment ();
		tmp.name = "Invader";
		tmp.type = Equipment.EquipmentType.Character;
		
		dictEquipment.Add ("Hero_4", tmp);
	}
}
