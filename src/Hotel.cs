/*
 * Holds the central simulation state (rooms, guests, ratings and cash) and raises an event for
 * each change. Update first runs lobby guests, dropping any who reach ExtremelyUnhappy with a
 * zero-star rating, then updates every room, then counts down to the next arrival. Over the first
 * _maxDiffAtGuests arrivals, preference magnitudes shift from 0..0.25 toward 0.75..1 and the wait
 * between arrivals shrinks from 6 to 2 time units. Every purchase or service checks cash first and
 * reports the spend as a negative change, and a checkout pays the room's nightly price.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hotel
{
	public System.Action<Guest> OnNewGuestArrivedInLobby = (Guest x) => { };
	public System.Action<Guest> OnGuestLeftLobby = (Guest x) => { };
	public System.Action<Guest, Room> OnGuestMovedToRoom = (Guest x, Room y) => { };
	public System.Action<Room> OnRoomAdded = (Room x) => { };
	public System.Action<int> OnRatingAdded = (int x) => { };
	/// <summary>
	/// The arguments are the new cash total and the signed change.
	/// </summary>
	public System.Action<int, int> OnCashChanged = (int x, int y) => { };

	private List<Room> _rooms = new List<Room>();
	private List<Guest> _allGuests = new List<Guest>();
	private List<Guest> _lobbyGuests = new List<Guest>();

	private int _cash = 900;

	// Incoming guests
	private float _startMinPreference = 0.0f;
	private float _startMaxPreference = 0.25f;
	private float _endMinPreference = 0.75f;
	private float _endMaxPreference = 1.0f;

	private float _remainingTimeToNewGuest = 2.0f;
	private int _spawnedGuests = 0;

	private float _startTimeToNewGuest = 6.0f;
	private float _endTimeToNewGuest = 2.0f;

	// Ratings
	private List<Rating> _ratings = new List<Rating>();

	// Prices
	private int _pricePerRoomUnit = 500;
	private int _pricePerCleaning = 10;
	private int _pricePerRepair = 50;

	// Time
	private int _maxDiffAtGuests = 50;

	public List<Room> Rooms { get { return _rooms; } }
	public List<Guest> AllGuests { get { return _allGuests; } }
	public List<Guest> GuestsInLobby { get { return _lobbyGuests; } }

	public int Cash { get { return _cash; } }

	public int NumberOfRatings { get { return _ratings.Count; } }

	public float CurrentRating
	{
		get
		{
			float sum = 0;
			for (int x = 0; x < _ratings.Count; x++)
			{
				sum += _ratings[x].Stars;
			}
			// With no ratings yet this is 0f / 0, which yields NaN rather than an error.
			return sum / _ratings.Count;
		}
	}

	public int RoomUnitPrice { get { return _pricePerRoomUnit; } }

	public void Update(float deltatime)
	{
		// Iterates backwards so that removing a guest does not skip the next one.
		for (int x = _lobbyGuests.Count - 1; x >= 0; x--)
		{
			_lobbyGuests[x].UpdateInLobby(deltatime);

			if (_lobbyGuests[x].Happiness == HappinessTypes.ExtremelyUnhappy)
			{
				// The event fires before the guest leaves the lists, so handlers still find it in
				// GuestsInLobby.
				OnGuestLeftLobby(_lobbyGuests[x]);
				_ratings.Add(new Rating
				{
					Stars = 0
				});
				OnRatingAdded(0);
				_allGuests.Remove(_lobbyGuests[x]);
				_lobbyGuests.Remove(_lobbyGuests[x]);
			}
		}

		for (int x = 0; x < _rooms.Count; x++)
		{
			_rooms[x].Update(deltatime);
		}

		_remainingTimeToNewGuest = _remainingTimeToNewGuest - deltatime;

		if (_remainingTimeToNewGuest < 0)
		{
			_spawnedGuests = _spawnedGuests + 1;

			// Progress runs from 0 to 1 by spawn count. The 25th of 50 guests gives 0.5, so
			// preferences fall in 0.375..0.625 and the next wait is 4.
			float guestProgress = Mathf.Min(1.0f, Mathf.InverseLerp(0, _maxDiffAtGuests, _spawnedGuests));
			float minPrefs = Mathf.Lerp(_startMinPreference, _endMinPreference, guestProgress);
			float maxPrefs = Mathf.Lerp(_startMaxPreference, _endMaxPreference, guestProgress);

			var newGuest = new Guest();

			newGuest.CurrentPosition = GuestPositions.InLobby;
			// Each factor gets its own random sign, so its magnitude lies in the range but its
			// value may be negative.
			newGuest.EnvironmentPreferences.Factors[0] = RandomSign * Random.Range(minPrefs, maxPrefs);
			newGuest.EnvironmentPreferences.Factors[1] = RandomSign * Random.Range(minPrefs, maxPrefs);
			newGuest.EnvironmentPreferences.Factors[2] = RandomSign * Random.Range(minPrefs, maxPrefs);
			_allGuests.Add(newGuest);
			_lobbyGuests.Add(newGuest);

			OnNewGuestArrivedInLobby(newGuest);

			_remainingTimeToNewGuest = Mathf.Lerp(_startTimeToNewGuest, _endTimeToNewGuest, guestProgress);
		}
	}

	// Internals
	private float RandomSign { get { return Mathf.Sign(Random.Range(-1.0f, 1.0f)); } }

	// Rooms
	public bool CanBuyRoom(int numberOfUnits)
	{
		int price = _pricePerRoomUnit * numberOfUnits;
		return _cash >= price;
	}

	public bool BuyRoom(int atIndex, int numberOfUnits)
	{
		// Cost scales with the unit count: 2 units at 500 each cost 1000.
		int price = _pricePerRoomUnit * numberOfUnits;
		if (_cash >= price)
		{
			var room = new Room();
			room.NumberOfUnits = numberOfUnits;
			// An index at or past the end appends instead of inserting.
			if (atIndex >= _rooms.Count)
			{
				_rooms.Add(room);
			}
			else
			{
				_rooms.Insert(atIndex, room);
			}

			// The hotel subscribes before OnRoomAdded fires, so its rating and cash handlers run
			// before any handler a listener adds afterwards.
			room.OnGuestCheckOut += GuestCheckOut;
			room.OnGuestRageQuit += GuestRageQuit;
			_cash = _cash - price;
			OnCashChanged(_cash, -price);
			OnRoomAdded(room);
			return true;
		}
		return false;
	}

	public bool CanBuyEquipmentForRoom(Room room, EquipmentDefinition equipmentDef)
	{
		return _cash >= equipmentDef.Price && room.CanAddEquipment(equipmentDef);
	}

	public bool BuyEquipmentForRoom(Room room, EquipmentDefinition equipmentDef)
	{
		if (_cash >= equipmentDef.Price && room.CanAddEquipment(equipmentDef))
		{
			var equipment = new Equipment
			{
				Definition = equipmentDef
			};
			room.AddEquipment(equipment);
			_cash = _cash - equipmentDef.Price;
			OnCashChanged(_cash, -equipmentDef.Price);
			return true;
		}
		return false;
	}

	public bool SendRepairToRoom(Room room)
	{
		// Only a room that is Available can be sent for repair, so repeated requests are rejected.
		if (_cash >= _pricePerRepair && room.State == RoomState.Available)
		{
			room.SendInMaintenance();
			_cash = _cash - _pricePerRepair;
			OnCashChanged(_cash, -_pricePerRepair);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Cleaning follows the same Available-only rule as repair, at _pricePerCleaning.
	/// </summary>
	public bool SendCleaningToRoom(Room room)
	{
		if (_cash >= _pricePerCleaning && room.State == RoomState.Available)
		{
			room.SendInCleaning();
			_cash = _cash - _pricePerCleaning;
			OnCashChanged(_cash, -_pricePerCleaning);
			return true;
		}
		return false;
	}

	public void MoveGuestToRoom(Guest guest, Room room)
	{
		// Removes the guest from the lobby list without raising OnGuestLeftLobby; listeners learn
		// of the move only through OnGuestMovedToRoom.
		_lobbyGuests.Remove(guest);
		room.CheckInGuest(guest, 6.0f);
		guest.CurrentPosition = GuestPositions.InRoom;

		OnGuestMovedToRoom(guest, room);
	}

	private void GuestRageQuit(Room room, Guest guest)
	{
		// A rage quit records a zero-star rating and earns no cash.
		_ratings.Add(new Rating
		{
			Stars = 0
		});
		OnRatingAdded(0);
		_allGuests.Remove(guest);
	}

	private void GuestCheckOut(Room room, Guest guest)
	{
		_ratings.Add(new Rating
		{
			Stars = guest.StarsRating
		});
		OnRatingAdded(guest.StarsRating);
		// Pays the room's PricePerNight once, at checkout, after recording the guest's star
		// rating.
		_cash = _cash + room.PricePerNight;
		OnCashChanged(_cash, room.PricePerNight);
		_allGuests.Remove(guest);
	}
}
