/*
 * Unit tests that drive the hotel simulation through its public API and check the resulting cash,
 * room states, guest movement, happiness and ratings. Most tests start from a hotel holding
 * exactly one room, built by the helpers below, and advance time only through Hotel.Update, so the
 * sequence of Update calls and their lengths sets every timer. Counts and order of changes are
 * read from subscribed event handlers.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The simulation's rules, through Hotel, Room, Guest, Equipment and EnvironmentFactors.
/// </summary>
public class RulesTests
{
	/// <summary>
	/// Builds an equipment definition for a slot and price; the factors are used only when exactly
	/// three values are given, otherwise the environment change is all zeros.
	/// </summary>
	static EquipmentDefinition Item(RoomEquipmentSlots slot, int price, params float[] factors)
	{
		return new EquipmentDefinition
		{
			OccupiesSlot = slot,
			Price = price,
			ChangesToEnvironment = new EnvironmentFactors { Factors = factors.Length == 3 ? factors : new float[3] },
			ChangeConditionNotInUse = -0.2f
		};
	}

	static Hotel HotelWithRoom(out Room room)
	{
		var hotel = new Hotel();
		// Buying the room costs 500 of the starting cash, leaving 400 for each test that uses this
		// helper.
		Assert.True(hotel.BuyRoom(999, 1));
		room = hotel.Rooms[0];
		return hotel;
	}

	/// <summary>
	/// Lets the first guest arrive and checks it into the room at the given price.
	/// </summary>
	static Guest CheckInFirstGuest(Hotel hotel, Room room, int price)
	{
		// No guest has arrived after 1.9 hours but one has after 2.1, so 2.1 is the shortest step
		// that puts a guest in the lobby.
		hotel.Update(2.1f);
		Guest guest = hotel.GuestsInLobby[0];
		// The price is set before the move, so the guest is checked in at this price.
		room.PricePerNight = price;
		hotel.MoveGuestToRoom(guest, room);
		return guest;
	}

	[Fact]
	public void RoomsAndEquipmentAreBoughtOnlyWithTheCashAndAFreeSlot()
	{
		var changes = new List<int>();
		var hotel = new Hotel();
		// Records the signed change of each purchase, in order, to confirm that failed purchases
		// emit nothing.
		hotel.OnCashChanged += (cash, change) => changes.Add(change);
		Assert.True(hotel.BuyRoom(999, 1));
		Assert.Equal(400, hotel.Cash);
		Assert.False(hotel.CanBuyRoom(1));
		Assert.False(hotel.BuyRoom(999, 1));
		Assert.Single(hotel.Rooms);

		Room room = hotel.Rooms[0];
		Assert.True(hotel.BuyEquipmentForRoom(room, Item(RoomEquipmentSlots.Bed, 300)));
		Assert.Equal(100, hotel.Cash);
		Assert.Equal(RoomState.InMaintenance, room.State);
		Assert.Equal(1.0f, room.RemaningMaintenanceTime);
		Assert.False(hotel.CanBuyEquipmentForRoom(room, Item(RoomEquipmentSlots.Window, 10)));

		// The bed purchase put the room into maintenance for 1 hour, and equipment cannot be
		// bought meanwhile; 1.1 hours ends it.
		hotel.Update(1.1f);
		Assert.Equal(RoomState.Available, room.State);
		Assert.False(hotel.BuyEquipmentForRoom(room, Item(RoomEquipmentSlots.Bed, 10)));
		// With 100 cash left, a 101 item is refused and a 100 item leaves exactly 0, so a purchase
		// may use all the cash.
		Assert.False(hotel.BuyEquipmentForRoom(room, Item(RoomEquipmentSlots.Window, 101)));
		Assert.True(hotel.BuyEquipmentForRoom(room, Item(RoomEquipmentSlots.Window, 100)));
		Assert.Equal(0, hotel.Cash);
		Assert.Equal(new[] { -500, -300, -100 }, changes);
	}

	[Fact]
	public void RoomFactorsComeFromEquipmentThatIsNotBroken()
	{
		Hotel hotel = HotelWithRoom(out Room room);
		var added = new List<Equipment>();
		room.OnEquipmentAdded += added.Add;
		hotel.BuyEquipmentForRoom(room, Item(RoomEquipmentSlots.Bed, 100, 0.5f, -0.25f, 0));
		Equipment bed = added[0];
		Assert.Equal(new[] { 0.5f, -0.25f, 0 }, room.Factors.Factors);
		int flips = 0;
		bed.OnEquipmentStateChanged += e => flips++;

		hotel.Update(1.1f);
		hotel.Update(1.0f);
		Assert.Equal(new[] { 0.5f, -0.25f, 0 }, room.Factors.Factors);
		Assert.Equal(0, flips);

		// The bed wears down while the room is unused until it breaks; from then on its factors
		// drop out of the room's sum, and the state-changed event fires only once, even as its
		// condition keeps falling to zero.
		hotel.Update(2.0f);
		Assert.True(bed.IsBroken);
		Assert.Equal(1, flips);
		Assert.Equal(new float[3], room.Factors.Factors);
		hotel.Update(10.0f);
		Assert.Equal(0, bed.Condition);
		Assert.Equal(1, flips);
	}

	[Fact]
	public void GuestsArriveWithRisingPreferencesAndLeaveTheLobbyUnhappy()
	{
		var hotel = new Hotel();
		var arrived = new List<Guest>();
		var ratings = new List<int>();
		hotel.OnNewGuestArrivedInLobby += arrived.Add;
		hotel.OnRatingAdded += ratings.Add;
		hotel.Update(1.9f);
		Assert.Empty(arrived);
		hotel.Update(0.2f);
		Guest first = Assert.Single(hotel.GuestsInLobby);
		Assert.Equal(GuestPositions.InLobby, first.CurrentPosition);
		foreach (float preference in first.EnvironmentPreferences.Factors)
		{
			Assert.InRange(System.Math.Abs(preference), 0.0f, 0.27f);
		}

		// A guest left in the lobby for 21 more hours leaves the hotel and rates it 0.
		for (int hour = 0; hour < 21; hour++)
		{
			hotel.Update(1.0f);
		}
		Assert.DoesNotContain(first, hotel.GuestsInLobby);
		Assert.DoesNotContain(first, hotel.AllGuests);
		Assert.Equal(0, ratings[0]);
		Assert.Equal(0, hotel.CurrentRating);

		// Seven-hour steps bring in guests until 55 have arrived; the 55th must have preferences
		// of size 0.75 to 1, against at most 0.27 for the first.
		while (arrived.Count < 55)
		{
			hotel.Update(7.0f);
		}
		foreach (float preference in arrived[54].EnvironmentPreferences.Factors)
		{
			Assert.InRange(System.Math.Abs(preference), 0.75f, 1.0f);
		}
	}

	[Fact]
	public void AGuestStaysSixHoursThenPaysTheRoomPriceAndRates()
	{
		Hotel hotel = HotelWithRoom(out Room room);
		var ratings = new List<int>();
		hotel.OnRatingAdded += ratings.Add;
		Guest guest = CheckInFirstGuest(hotel, room, 300);
		Assert.Empty(hotel.GuestsInLobby);
		Assert.Contains(guest, hotel.AllGuests);
		Assert.Equal(GuestPositions.InRoom, guest.CurrentPosition);
		Assert.Equal(RoomState.OccupiedByGuest, room.State);
		Assert.Equal(6.0f, room.RemainingGuestTime);

		// After 5 of the 6 hours the guest is still in the room and has not yet paid.
		for (int hour = 0; hour < 5; hour++)
		{
			hotel.Update(1.0f);
		}
		Assert.Same(guest, room.CurrentGuest);
		Assert.True(room.AvgCleanliness < 1.0f);
		Assert.Equal(400, hotel.Cash);

		// Once the stay ends the guest pays the 300 price (400 becomes 700) and rates 4.
		hotel.Update(1.5f);
		Assert.Null(room.CurrentGuest);
		Assert.Equal(RoomState.Available, room.State);
		Assert.Equal(700, hotel.Cash);
		Assert.Equal(new[] { 4 }, ratings);
		Assert.DoesNotContain(guest, hotel.AllGuests);
	}

	[Fact]
	public void AGuestRageQuitsWhenThePriceMakesItExtremelyUnhappy()
	{
		Hotel hotel = HotelWithRoom(out Room room);
		var ratings = new List<int>();
		hotel.OnRatingAdded += ratings.Add;
		Guest guest = CheckInFirstGuest(hotel, room, 650);
		hotel.Update(0.1f);
		Assert.Same(guest, room.CurrentGuest);
		Assert.Equal(HappinessTypes.VeryUnhappy, guest.Happiness);

		// Raising the price to 700 makes the guest leave at once, paying nothing and rating 0.
		room.PricePerNight = 700;
		hotel.Update(0.1f);
		Assert.Null(room.CurrentGuest);
		Assert.Equal(RoomState.Available, room.State);
		Assert.Equal(new[] { 0 }, ratings);
		Assert.Equal(400, hotel.Cash);
		Assert.DoesNotContain(guest, hotel.AllGuests);
	}

	[Fact]
	public void CleaningAndRepairCostTakeTheirTimeAndNeedAFreeRoom()
	{
		Hotel hotel = HotelWithRoom(out Room room);
		// Twenty hours of wear lower the room's cleanliness.
		hotel.Update(20.0f);
		Assert.True(room.AvgCleanliness < 1.0f);
		// Cleaning costs 10 and lasts 3 hours, while repair costs 50 and lasts 6; each restores
		// its average at once and blocks further cleaning or repair until it ends.
		Assert.True(hotel.SendCleaningToRoom(room));
		Assert.Equal(390, hotel.Cash);
		Assert.Equal(RoomState.Cleaning, room.State);
		Assert.Equal(3.0f, room.RemaningMaintenanceTime);
		Assert.Equal(1.0f, room.AvgCleanliness);
		Assert.False(hotel.SendRepairToRoom(room));
		Assert.False(hotel.SendCleaningToRoom(room));

		hotel.Update(3.1f);
		Assert.Equal(RoomState.Available, room.State);
		Assert.True(room.AvgCondition < 1.0f);
		Assert.True(hotel.SendRepairToRoom(room));
		Assert.Equal(340, hotel.Cash);
		Assert.Equal(RoomState.InMaintenance, room.State);
		Assert.Equal(6.0f, room.RemaningMaintenanceTime);
		Assert.Equal(1.0f, room.AvgCondition);

		hotel.Update(6.1f);
		// The 335 bed leaves 5 cash, too little for either service.
		hotel.BuyEquipmentForRoom(room, Item(RoomEquipmentSlots.Bed, 335));
		hotel.Update(1.1f);
		Assert.False(hotel.SendRepairToRoom(room));
		Assert.False(hotel.SendCleaningToRoom(room));
		Assert.Equal(5, hotel.Cash);
	}

	[Fact]
	public void HappinessBandsAreCorrectedByThePriceButStarsAreNot()
	{
		var guest = new Guest();
		int changes = 0;
		guest.OnHappinessStateChanged += () => changes++;
		var empty = new EnvironmentFactors();
		Assert.Equal(HappinessTypes.ExtremelyHappy, guest.Happiness);

		// The price moves the happiness band from ExtremelyHappy to Neutral without lowering the
		// 5-star rating.
		guest.UpdateInRoom(0, empty, 1.0f, 450);
		Assert.Equal(HappinessTypes.Neutral, guest.Happiness);
		Assert.Equal(5, guest.StarsRating);
		Assert.Equal(1, changes);

		guest.UpdateInRoom(1.0f, empty, 0.25f, 200);
		Assert.Equal(4, guest.StarsRating);
		Assert.Equal(HappinessTypes.ExtremelyHappy, guest.Happiness);

		// Time waiting in the lobby sets the price paid to 0 and lowers both happiness and stars,
		// which is the third happiness change.
		guest.UpdateInLobby(14.0f);
		Assert.Equal(0, guest.PaysPricePerNight);
		Assert.Equal(HappinessTypes.Unhappy, guest.Happiness);
		Assert.Equal(1, guest.StarsRating);
		Assert.Equal(3, changes);
	}

	[Fact]
	public void EnvironmentDifferenceIsWeightedByTheOwnFactors()
	{
		var own = new EnvironmentFactors { Factors = new[] { 0.5f, 0, -0.5f } };
		var other = new EnvironmentFactors { Factors = new[] { 0.1f, 1, -0.5f } };
		// The expected 0.2 matches weighting each gap by the size of the own factor: 0.5 times the
		// 0.4 gap in the first factor, while the second adds nothing because its own value is 0
		// and the third has no gap.
		Assert.Equal(0.2f, own.GetDifference(other), 5);
		// Add sums each pair of factors: 0.5+0.1, 0+1 and -0.5-0.5.
		own.Add(other);
		Assert.Equal(new[] { 0.6f, 1, -1 }, own.Factors);
	}
}
