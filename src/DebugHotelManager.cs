/*
 * Drives a Hotel simulation and mirrors it in a debug UI. Start creates the hotel and subscribes
 * to its events, so rooms and lobby guests get prefab instances when the simulation reports them
 * and lose them when guests leave. Update advances the simulation in fixed steps, runs a display
 * clock, and copies each simulated object's DebugText into its instance. The two lists of pairs
 * are the only link between simulation objects and UI objects, and every lookup searches them by
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugHotelManager : MonoBehaviour
{
	public GameObject DebugRoomPrefab;
	public GameObject DebugGuestPrefab;
	public Text CashText;
	public Text RatingText;
	public Text ClockText;
	public RectTransform RoomsPanel;
	public RectTransform LobbyPanel;
	public Button AddRoomButton;
	public Button TempAddGuestButton;

	/// <summary>
	/// A default value has a null GuestGameObject, which is how a room with no guest is recognised.
	/// </summary>
	private struct DebugGuest
	{
		public GameObject GuestGameObject;
		public Guest GuestSimObject;
	}

	/// <summary>
	/// Because this is a struct stored in a list, changing a room means writing a whole new value
	/// back into _rooms.
	/// </summary>
	private struct DebugRoom
	{
		public GameObject RoomGameObject;
		public Room RoomSimObject;
		public DebugGuest RoomGuest;
	}

	private Hotel _hotel;
	private float _nextHotelUpdateTime;
	private float _currentHotelTime;
	/// <summary>
	/// Steps per real second. Each step advances (1 / _hotelUpdateFreq) * _hotelHoursPerSecond
	/// hotel hours, so 1 and 0.5 give half an hour per step.
	/// </summary>
	private float _hotelUpdateFreq = 1;
	private float _hotelHoursPerSecond = 0.5f;
	private List<DebugGuest> _guestsInLobby = new List<DebugGuest>();
	private List<DebugRoom> _rooms = new List<DebugRoom>();

	// Start is called before the first frame update
	void Start()
	{
		_hotel = new Hotel();

		_hotel.OnCashChanged += (cash, change) =>
		{
			CashText.text = cash + "$";
		};

		_hotel.OnRatingAdded += (int addedRating) =>
		{
			RatingText.text = string.Format("Rating: {0} ({1})", _hotel.CurrentRating, _hotel.NumberOfRatings);
		};
		_hotel.OnGuestLeftLobby += RemoveGuestFromLobby;
		_hotel.OnNewGuestArrivedInLobby += AddNewGuestToLobby;
		_hotel.OnRoomAdded += AddNewRoom;
		_hotel.OnGuestMovedToRoom += MoveGuestFromLobbyToRoom;

		_nextHotelUpdateTime = Time.time + (1.0f / _hotelUpdateFreq);

		AddRoomButton.onClick.AddListener(() =>	// "() =>" <- anonymous method (lambda)
		{
			// An index of 999 is past the end of the room list, so BuyRoom appends. A purchase
			// without enough cash raises no event, and no room appears.
			_hotel.BuyRoom(999, 1);
		});

		TempAddGuestButton.onClick.AddListener(TempAddGuest);
	}

	// Update is called once per frame
	void Update()
	{
		// This is a while, not an if, so a slow frame catches up. If the next step was due at 5 s
		// and Time.time is now 7.5 s, the steps for 5, 6 and 7 all run in this frame.
		while (Time.time > _nextHotelUpdateTime)
		{
			_hotel.Update((1.0f / _hotelUpdateFreq) * _hotelHoursPerSecond);
			_nextHotelUpdateTime = _nextHotelUpdateTime + (1.0f / _hotelUpdateFreq);
		}

		// The clock advances smoothly every frame and is never read back from the hotel. Hours
		// show as the whole part and minutes as the fraction times 60: 7.25 shows 7:15, and 7.05
		// shows 7:3. Hours are not wrapped at 24.
		_currentHotelTime = _currentHotelTime + (Time.deltaTime * _hotelHoursPerSecond);
		ClockText.text = string.Format("{0}:{1}", Mathf.FloorToInt(_currentHotelTime), Mathf.FloorToInt((_currentHotelTime % 1.0f) * 60.0f));

		for (int x = 0; x < _guestsInLobby.Count; x++)
		{
			_guestsInLobby[x].GuestGameObject.GetComponentInChildren<Text>().text = _guestsInLobby[x].GuestSimObject.DebugText;
		}

		for (int x = 0; x < _rooms.Count; x++)
		{
			_rooms[x].RoomGameObject.GetComponentInChildren<Text>().text = _rooms[x].RoomSimObject.DebugText;

			if (_rooms[x].RoomGuest.GuestGameObject != null)
			{
				_rooms[x].RoomGuest.GuestGameObject.GetComponentInChildren<Text>().text = _rooms[x].RoomGuest.GuestSimObject.DebugText;
			}
		}
	}

	private void AddNewRoom(Room room)
	{
		DebugRoom debugRoom = new DebugRoom
		{
			RoomSimObject = room,
			RoomGameObject = Instantiate(DebugRoomPrefab, Vector3.zero, Quaternion.identity, RoomsPanel),
		};

		// The hotel subscribes to these same events in BuyRoom. This handler only tears down the
		// UI instance.
		room.OnGuestCheckOut += RemoveGuestFromRoom;
		room.OnGuestRageQuit += RemoveGuestFromRoom;

		_rooms.Add(debugRoom);
	}

	private void AddNewGuestToLobby(Guest guest)
	{
		DebugGuest debugGuest = new DebugGuest
		{
			GuestSimObject = guest,
			GuestGameObject = Instantiate(DebugGuestPrefab, Vector3.zero, Quaternion.identity, LobbyPanel)
		};

		_guestsInLobby.Add(debugGuest);
	}

	private void RemoveGuestFromLobby(Guest guest)
	{
		for (int x = 0; x < _guestsInLobby.Count; x++)
		{
			if (_guestsInLobby[x].GuestSimObject == guest)
			{
				Destroy(_guestsInLobby[x].GuestGameObject);
				_guestsInLobby.RemoveAt(x);
				break;
			}
		}
	}

	private void MoveGuestFromLobbyToRoom(Guest guest, Room room)
	{
		for (int x = 0; x < _rooms.Count; x++)
		{
			if (_rooms[x].RoomSimObject == room)
			{
				for (int y = 0; y < _guestsInLobby.Count; y++)
				{
					if (_guestsInLobby[y].GuestSimObject == guest)
					{
						// Moves the existing lobby instance under the room's child named
						// GuestPlace instead of creating a new one.
						_guestsInLobby[y].GuestGameObject.transform.SetParent(_rooms[x].RoomGameObject.transform.Find("GuestPlace"));
						// The guest pair is copied into the room before RemoveAt, so its UI object
						// stays referenced.
						_rooms[x] = new DebugRoom
						{
							RoomGameObject = _rooms[x].RoomGameObject,
							RoomSimObject = _rooms[x].RoomSimObject,
							RoomGuest = _guestsInLobby[y],
						};
						_guestsInLobby.RemoveAt(y);
						break;
					}
				}
				// Stops after the matching room whether or not the guest was found in the lobby
				// list.
				break;
			}
		}
	}

	private void RemoveGuestFromRoom(Room room, Guest guest)
	{
		for (int x = 0; x < _rooms.Count; x++)
		{
			if (_rooms[x].RoomSimObject == room)
			{
				if (_rooms[x].RoomGuest.GuestGameObject != null)
				{
					Destroy(_rooms[x].RoomGuest.GuestGameObject);
					// Resets the slot to a default DebugGuest so Update's null check skips it
					// until the next guest moves in.
					_rooms[x] = new DebugRoom
					{
						RoomGameObject = _rooms[x].RoomGameObject,
						RoomSimObject = _rooms[x].RoomSimObject,
						RoomGuest = new DebugGuest()
					};
					break;
				}
			}
		}
	}

	/// <summary>
	/// Moves the oldest lobby guest into the first room whose simulated CurrentGuest is null. It
	/// does nothing when the lobby is empty or no room is free.
	/// </summary>
	private void TempAddGuest()
	{
		if (_guestsInLobby.Count > 0)
		{
			for (int x = 0; x < _rooms.Count; x++)
			{
				if (_rooms[x].RoomSimObject.CurrentGuest == null)
				{
					_hotel.MoveGuestToRoom(_guestsInLobby[0].GuestSimObject, _rooms[x].RoomSimObject);
					break;
				}
			}
		}
	}
}
