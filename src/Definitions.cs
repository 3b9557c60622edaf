using System;
using UnityEngine;

public enum GuestPositions {
	InLobby,
	Dragging,
	InRoom,
	LeftHotel
}

/////
// Happiness
/////

///<summary>
/// Information about the the happiness and rating related data
/// of the current game state. 
/// </summary>
public struct Rating { public float Stars; }

/// <summary>
/// Ordered from worst to best, so the numeric order follows mood.
/// </summary>
public enum HappinessTypes {
	ExtremelyUnhappy,
	VeryUnhappy,
	Unhappy,
	Neutral,
	Happy,
	VeryHappy,
	ExtremelyHappy
}

/////
// Environment
/////

///<summary>
/// Enum defining the different Environment Factors.
/// Environment Factors describe a set of properties of
/// objects and characters in the game.
/// (Rooms/Equipment, Guests/Staff)
/// They are used to calculate happiness of guests and
/// influence the suitability of a room for a guest.
/// </summary>
public enum EnvironmentFactorTypes {
	LuxuryPragmatism,
	ModernClassic,
	TechnicNature,
	/// <summary>
	/// Counts the factors above rather than naming one; it stays last so its value equals that
	/// count, here 3.
	/// </summary>
	NumberOfFactors
}

/////
// Staff
/////

///<summary>
/// The types of staff in the game.
/// </summary>
public enum WorkType {
	Cleaning,
	Maintenance
}

/////
// Rooms
/////

public enum RoomState {
	Available,
	OccupiedByGuest,
	InMaintenance,
	Cleaning,
}

/// <summary>
/// Notes give how many people an area seats.
/// </summary>
public enum RoomEquipmentSlots {
	Bed,
	BedSide,
	BathShower,
	BathToilet,
	BathSink,
	Window,
	SittingArea,	// 2 people
	SittingAreaOnTable,
	TVArea,			// 2 people
	TVAreaOnTable,
	WardrobeArea,	// 4 People
	Minibar
}

/////
// Equipment
/////

[System.Serializable]
public struct EquipmentDefinition {
	public RoomEquipmentSlots OccupiesSlot;
	public int Price;

	public EnvironmentFactors ChangesToEnvironment;
	public float ChangeCleanlinessInUse;
	public float ChangeCleanlinessNotInUse;
	public float ChangeConditionInUse;
	public float ChangeConditionNotInUse;

	/// <summary>
	/// Prefab that VisualRoom instantiates under the room when this equipment is added.
	/// </summary>
	public VisualEquipment EquipmentPrefab;
}


// Inventory

public enum InventoryType {
	Equipment,
	Guest,
	CleaningStaff,
	MaintenanceStaff
}

[System.Serializable]
public struct TabAndButton {
	public UnityEngine.UI.Button Btn;
	public RectTransform Tab;
}
