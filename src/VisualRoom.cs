/*
 * Mirrors a Room in the scene: price tag, factor info, cleanliness and condition stats, a cleaning
 * or repair icon, and lights dimmed by state. Awake caches child components and each light's
 * starting intensity. Init then binds a room, wiring its state and equipment events and writing
 * price-tag edits back into the room. Update refreshes stats and the countdown every frame once a
 * room is bound.
 */
using UnityEngine;
using DG.Tweening;

public class VisualRoom : MonoBehaviour {

	public GameObject IconRepair;
	public GameObject IconClean;

	private Room _room;
	public Room room { get { return _room; } }

	private RoomStats _roomStats;
	private RoomPriceTag _roomPriceTag;
	private RoomInfo _roomInfo;

	void Awake () {
		_roomStats = GetComponentInChildren<RoomStats>();
		_roomPriceTag = GetComponentInChildren<RoomPriceTag>();
		_roomInfo = GetComponentInChildren<RoomInfo>();
		Light[] allLights = GetComponentsInChildren<Light>();
		lights = new LightStuff[allLights.Length];
		// LightStuff is a struct, so its fields are written through the array index; copying the
		// element to a local first would lose the writes.
		for (int L = 0; L < allLights.Length; L++) {
			lights[L].light = allLights[L];
			lights[L].StartIntensity = allLights[L].intensity;
			lights[L].StartColor = allLights[L].color;
		}
	}

	struct LightStuff {
		public Light light;
		public float StartIntensity;
		public Color StartColor;
	}
	LightStuff[] lights;

	public void Init (Room room) {

		_room = room;
		_room.OnRoomStateChanged += RoomStateChanged;
		_room.OnEquipmentAdded += EquipmentWasAdded;

		_roomPriceTag.SetPrice(_room.PricePerNight);
		_roomPriceTag.OnPriceChanged += (newPrice) => { _room.PricePerNight = newPrice; };
		_roomInfo.SetData(_room.Factors.Factors[0], _room.Factors.Factors[1], _room.Factors.Factors[2]);

		// Invokes the room's state delegate directly so lights and icons match the current state
		// at once.
		_room.OnRoomStateChanged(_room, _room.State);
	}

	void Update () {
		if (_room != null) {
			_roomStats.SetRoomState(_room.AvgCleanliness, _room.AvgCondition);
			// Available rooms hide the countdown, and the other three states each show a remaining
			// time.
			if (_room.State == RoomState.InMaintenance) {
				_roomStats.SetRemainingTime(_room.RemaningMaintenanceTime);
			} else if (_room.State == RoomState.Cleaning) {
				_roomStats.SetRemainingTime(_room.RemaningMaintenanceTime);
			} else if (_room.State == RoomState.OccupiedByGuest) {
				_roomStats.SetRemainingTime(_room.RemainingGuestTime);
			} else {
				_roomStats.HideRemainingTime();
			}
		}
	}

	void RoomStateChanged (Room room, RoomState newState) {

		// Both icons are cleared first so at most one shows after the switch.
		IconClean.SetActive(false);
		IconRepair.SetActive(false);
		
		switch (newState) {
			case RoomState.Available:
				foreach (var L in lights) {
					L.light.DOIntensity(L.StartIntensity, 0.5f);
				}
				break;
			case RoomState.Cleaning:
				IconClean.SetActive(true);
				foreach (var L in lights) {
					// Each state tweens every light to a fraction of its stored start value over
					// half a second. For example, a start of 2 becomes 0.2 here, 0.5 when occupied
					// and 2 when available.
					L.light.DOIntensity(L.StartIntensity * 0.1f, 0.5f);
				}
				break;
			case RoomState.InMaintenance:
				IconRepair.SetActive(true);
				foreach (var L in lights) {
					L.light.DOIntensity(L.StartIntensity * 0.1f, 0.5f);
				}
				break;
			case RoomState.OccupiedByGuest:
				foreach (var L in lights) {
					L.light.DOIntensity(L.StartIntensity * 0.25f, 0.5f);
				}
				break;
		}
		
		_roomInfo.SetData(_room.Factors.Factors[0], _room.Factors.Factors[1], _room.Factors.Factors[2]);
	}

	void EquipmentWasAdded (Equipment equipment) {
		// The equipment's prefab is spawned as a child at the room's pose, then the factor info is
		// redrawn because equipment changes those factors.
		VisualEquipment vEquip = Instantiate<VisualEquipment>(equipment.Definition.EquipmentPrefab, transform.position, transform.rotation, transform);
		vEquip.Init(equipment);
		_roomInfo.SetData(_room.Factors.Factors[0], _room.Factors.Factors[1], _room.Factors.Factors[2]);
	}

}
