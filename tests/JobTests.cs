/*
 * Drives the example end to end: each test starts a named scene with Commands.Start, feeds it text
 * commands such as wait, click, drag, hover and scroll through Run, then reads positions, texts,
 * sprites, sounds and lights off objects found by name. Where single frames matter, a test steps
 * Engine.Frame and Input.SetMouse itself or calls a drag handler directly. Time, input and the
 * loaded objects live in the engine's static state, and every test begins with Commands.Start
 * before anything else.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scenes as the example builds them and the input as it delivers it.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Runs each command in turn and throws away whatever it prints; only the debug test reads
	/// output, through its own writer.
	/// </summary>
	static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Run(line, TextWriter.Null);
		}
	}

	static GameObject Find(string name)
	{
		return Commands.Find(name);
	}

	/// <summary>
	/// Reads the first Text found under the named object.
	/// </summary>
	static string Text(string name)
	{
		return Find(name).GetComponentInChildren<Text>().text;
	}

	/// <summary>
	/// Relies on Find throwing KeyNotFoundException when no object has the name; any other
	/// exception still fails the test.
	/// </summary>
	static bool Exists(string name)
	{
		try
		{
			Find(name);
			return true;
		}
		catch (KeyNotFoundException)
		{
			return false;
		}
	}

	/// <summary>
	/// The room lamp's intensity doubles as a reading of the room's state: 1.5 when free, 0.375
	/// with a guest and 0.15 while cleaning.
	/// </summary>
	static float Lamp()
	{
		return Find("Lamp").GetComponent<Light>().intensity;
	}

	[Fact]
	public void TitleFadesInRingsTheBellAndLoadsTheGameWithTheMusicOn()
	{
		Commands.Start("title");
		// The fader starts nearly opaque and is fully clear 1.2 seconds later.
		Image fader = Find("Fader").GetComponent<Image>();
		Assert.True(fader.color.a > 0.9f);
		Run("wait 1.2");
		Assert.Equal(0, fader.color.a);

		Transform ringer = Find("Ringer").transform;
		float restingY = ringer.localPosition.y;
		AudioSource[] sounds = Find("StartBell").GetComponents<AudioSource>();
		// The bell's two sounds are staggered: the first plays within 0.2 seconds of the click,
		// the second only by 0.5.
		Run("click Bell", "wait 0.2");
		Assert.NotEqual(restingY, ringer.localPosition.y);
		Assert.True(sounds[0].isPlaying);
		Assert.False(sounds[1].isPlaying);
		Run("wait 0.3");
		Assert.True(sounds[1].isPlaying);
		// About 2.1 seconds after the click the ringer is back at rest and the fader is closing
		// again, yet the game has not loaded; one more second loads it.
		Run("wait 1.6");
		Assert.Equal(restingY, ringer.localPosition.y, 3);
		Assert.True(fader.color.a > 0);
		Assert.False(Exists("HotelManager"));

		Run("wait 1");
		Assert.False(Exists("StartBell"));
		Assert.Equal("$400", Text("Cash"));
		Assert.True(Find("Music").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void GameStartsWithTheFirstRoomBoughtFiveStarsAndTheClockRunning()
	{
		Commands.Start("game");
		Run("wait 1");
		// A fresh game has $400 and the next room asks $500, while one room is already in the
		// list.
		Assert.Equal("$400", Text("Cash"));
		Assert.Equal("$500", Text("BuyRoom"));
		Assert.Equal("(0)", Text("Users"));
		Assert.Equal(5, Find("TrapAdvisor").GetComponentsInChildren<Image>().Length);
		Assert.Equal(1, Find("Roomlist").transform.childCount);
		Assert.Equal("0", Text("Day"));
		string time = Text("Time");
		Run("wait 1");
		Assert.NotEqual(time, Text("Time"));
	}

	[Fact]
	public void GuestsQueueInTheLobbyShowTheirMoodAndLeaveWhenKeptWaiting()
	{
		Commands.Start("game");
		Run("wait 5");
		// After 5 seconds the first guest stands in the lobby with a happy face and the manager's
		// sound playing.
		Assert.Same(Find("Lobby").transform, Find("Guest(Clone)").transform.parent);
		Assert.True(Find("HotelManager").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("ExtremelyHappy", Find("Face").GetComponent<SpriteRenderer>().sprite.name);

		Assert.False(Exists("Bubble"));
		// Hovering shows a bubble with three of its bars filled; leaving removes it.
		Run("hover Guest(Clone)");
		RoomInfo bubble = Find("Bubble").GetComponent<RoomInfo>();
		Assert.Equal(3, System.Array.FindAll(bubble.bars, bar => bar.sizeDelta.x > 0).Length);
		Run("leave Guest(Clone)");
		Assert.False(Exists("Bubble"));

		// After 18 seconds in all a second guest queues at z -5; 30 seconds on, Users reads 1 and
		// no Star exists.
		Run("wait 13");
		Assert.Equal(-5, Find("Guest(Clone)#2").transform.position.z, 2);
		Run("wait 30");
		Assert.Equal("(1)", Text("Users"));
		Assert.False(Exists("Star"));
	}

	[Fact]
	public void ARoomIsBoughtFurtherAlongOnlyWithTheCash()
	{
		Commands.Start("game");
		// $400 is short of the $500 price, so the click changes nothing.
		Run("wait 5", "click BuyRoom");
		Assert.Equal("$400", Text("Cash"));
		Assert.Equal(1, Find("Roomlist").transform.childCount);

		// The guest's stay raises cash to $600; the room then costs $500, leaving $100, and the
		// new room sits 5.5 units further along z.
		Run("drag Guest(Clone) Room(Clone)", "wait 13", "click BuyRoom");
		Assert.Equal("$100", Text("Cash"));
		Assert.Equal(5.5f, Find("Room(Clone)#2").transform.position.z - Find("Room(Clone)").transform.position.z, 3);
	}

	[Fact]
	public void EquipmentIsBoughtByDroppingItOnAFreeRoom()
	{
		Commands.Start("game");
		// The bed costs $100 and is parented to the room; its setup shows the repair icon and a
		// time under a minute.
		Run("drag Bed Room(Clone)", "wait 0.5");
		Assert.Equal("$300", Text("Cash"));
		GameObject bed = Find("Bed(Clone)");
		Assert.Same(Find("Room(Clone)").transform, bed.transform.parent);
		Assert.NotNull(bed.GetComponent<VisualEquipment>().equipment);
		Assert.True(Exists("RepairIcon"));
		Assert.StartsWith("00:", Text("RemainingTime"));
		Assert.Equal(0.4f, Find("Info").GetComponent<RoomInfo>().bars[1].sizeDelta.x, 3);

		// None of these drops is charged, and after the wait the repair icon is gone.
		Run("drag Wardrobe Room(Clone)", "wait 2", "drag Bed Room(Clone)", "drag Wardrobe 640 700");
		Assert.Equal("$300", Text("Cash"));
		Assert.False(Exists("RepairIcon"));

		// The TV and wardrobe take cash from $300 to $90, and the shower drop leaves no shower.
		Run("drag TV Room(Clone)", "wait 2.5", "drag Wardrobe Room(Clone)", "wait 2.5", "click BathroomBar", "drag Shower Room(Clone)");
		Assert.Equal("$90", Text("Cash"));
		Assert.False(Exists("Shower(Clone)"));
	}

	[Fact]
	public void AGuestStaysPaysAndRatesOrGoesBackToTheQueueOrRageQuits()
	{
		Commands.Start("game");
		// Dropped away from any room, the guest goes back to the queue at z -6.
		Run("wait 5", "drag Guest(Clone) 640 700", "wait 1");
		Assert.Equal(-6, Find("Guest(Clone)").transform.position.z, 2);

		// In the room the guest loses its InventoryItem and the stay shows five minutes.
		Run("drag Guest(Clone) Room(Clone)", "wait 1");
		GameObject guest = Find("Guest(Clone)");
		Assert.Same(Find("Room(Clone)").transform, guest.transform.parent);
		Assert.Null(guest.GetComponent<InventoryItem>());
		Assert.StartsWith("05:", Text("RemainingTime"));

		// The stay pays $200, Users counts it and the room empties.
		Run("wait 13");
		Assert.Equal("$600", Text("Cash"));
		Assert.Equal("(1)", Text("Users"));
		Assert.Empty(Find("Room(Clone)").GetComponentsInChildren<VisualGuest>());

		// Fifty Plus clicks put the price far above the $200 just paid; the next guest leaves the
		// room at once, Users rises to 2 and cash stays $600.
		for (int click = 0; click < 50; click++)
		{
			Run("click Plus");
		}
		Run("drag Guest(Clone) Room(Clone)", "wait 0.5");
		Assert.Empty(Find("Room(Clone)").GetComponentsInChildren<VisualGuest>());
		Assert.Equal("(2)", Text("Users"));
		Assert.Equal("$600", Text("Cash"));
	}

	[Fact]
	public void StaffCleanOrRepairAFreeRoomForTheirPriceAndTime()
	{
		Commands.Start("game");
		Run("wait 10");
		Assert.True(Find("Cleanliness").transform.localScale.x < 1);
		// After 10 seconds the room is dirty; the cleaner costs $10, dims the lamp to 0.15, shows
		// two minutes and resets cleanliness to 1 straight away.
		Run("click StaffButton", "drag Cleaner Room(Clone)", "wait 0.5");
		Assert.Equal("$390", Text("Cash"));
		Assert.True(Exists("CleanIcon"));
		Assert.Equal(0.15f, Lamp(), 2);
		Assert.StartsWith("02:", Text("RemainingTime"));
		Assert.Equal(1, Find("Cleanliness").transform.localScale.x);

		// A repairman dropped while cleaning runs is not charged; once cleaning ends the lamp is
		// back at 1.5 and a repairman then costs $50 for five minutes.
		Run("drag Repairman Room(Clone)");
		Assert.Equal("$390", Text("Cash"));
		Run("wait 6");
		Assert.False(Exists("CleanIcon"));
		Assert.Equal(1.5f, Lamp(), 2);
		Run("drag Repairman Room(Clone)", "wait 0.5");
		Assert.Equal("$340", Text("Cash"));
		Assert.True(Exists("RepairIcon"));
		Assert.StartsWith("05:", Text("RemainingTime"));
	}

	[Fact]
	public void ThePriceButtonsChangeTheLabelAndTheRoomsPrice()
	{
		Commands.Start("game");
		// Two Plus and one Minus give $210, both on the label and in the room's own price.
		Run("click Plus", "click Plus", "click Minus");
		Assert.Equal("$210", Text("PriceTag"));
		Assert.Equal(210, Find("Room(Clone)").GetComponent<VisualRoom>().room.PricePerNight);
	}

	[Fact]
	public void TheRoomShowsItsBarsRemainingTimeAndLightsByState()
	{
		Commands.Start("game");
		// With nobody in the room, each bar's scale matches the room's average, no remaining time
		// shows and the lamp is at 1.5.
		Run("wait 20");
		Room room = Find("Room(Clone)").GetComponent<VisualRoom>().room;
		Assert.Equal(room.AvgCleanliness, Find("Cleanliness").transform.localScale.x, 4);
		Assert.Equal(room.AvgCondition, Find("Condition").transform.localScale.x, 4);
		Assert.False(Exists("RemainingTime"));
		Assert.Equal(1.5f, Lamp(), 2);

		Run("drag Guest(Clone) Room(Clone)", "wait 1");
		Assert.StartsWith("05:", Text("RemainingTime"));
		Assert.Equal(0.375f, Lamp(), 2);
	}

	[Fact]
	public void TabsAndBarsShowOnePanelAtATime()
	{
		Commands.Start("game");
		Assert.True(Exists("Bed"));
		Assert.False(Exists("Cleaner"));
		Assert.False(Exists("Shower"));
		// Only the chosen panel's items exist, and the chosen tab slides to x 20 while the other
		// rests at 0.
		Run("click StaffButton", "wait 0.5");
		Assert.True(Exists("Cleaner"));
		Assert.False(Exists("Bed"));
		Assert.Equal(20, ((RectTransform)Find("StaffButton").transform).anchoredPosition.x, 2);
		Assert.Equal(0, ((RectTransform)Find("EquipmentButton").transform).anchoredPosition.x, 2);

		Run("click EquipmentButton", "click BathroomBar");
		Assert.True(Exists("Shower"));
		Assert.False(Exists("Bed"));
		// The chosen bar is tinted, its red at 0.91.
		Assert.Equal(0.91f, Find("BathroomBar").GetComponent<Image>().color.r, 2);
	}

	[Fact]
	public void DraggingSidewaysScrollsTheRoomListWithInertiaUpToItsStart()
	{
		Commands.Start("game");
		Transform list = Find("Roomlist").transform;
		// Scrolling left pushes the list below -6.5; a large scroll back stops at its start, -3.
		Run("scroll -300");
		Assert.True(list.position.z < -6.5f);
		Run("scroll 1000");
		Assert.Equal(-3, list.position.z, 3);

		// The same flick at 120 frames a second, its last held frame paused, glides as far.
		var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		// Steps 0 to 20 move the pointer 15 pixels left each, 300 pixels over 20 frames; step 21
		// holds it at 300 in a zero-length frame, and the release is followed by a full second of
		// frames.
		for (int step = 0; step <= 21; step++)
		{
			Input.SetMouse(middle - new Vector3(15 * Mathf.Min(step, 20), 0, 0), true);
			Engine.Frame(step == 21 ? 0 : 1 / 120f);
		}
		Input.SetMouse(middle, false);
		for (int step = 0; step < 120; step++)
		{
			Engine.Frame(1 / 120f);
		}
		// The glide ends between -7.5 and -6.5, past the -6.5 that scroll -300 had to reach.
		Assert.InRange(list.position.z, -7.5f, -6.5f);
	}

	[Fact]
	public void SceneryMovesAndADraggedGuestWobbles()
	{
		Commands.Start("game");
		Transform car = Find("CarRight").transform;
		float fan = Find("Ventilator").transform.rotation.eulerAngles.z;
		bool respawned = false;
		// 160 waits of 0.1 seconds make 16 seconds; a jump of more than one unit up in the car's z
		// marks it starting over.
		for (int step = 0; step < 160; step++)
		{
			float before = car.position.z;
			Run("wait 0.1");
			respawned |= car.position.z > before + 1;
		}
		Assert.True(respawned);
		Assert.NotEqual(fan, Find("Ventilator").transform.rotation.eulerAngles.z);
		Transform billboard = Find("Billboard").transform;
		Vector3 toCamera = (Camera.main.transform.position - billboard.position).normalized;
		// The billboard's z axis points at the camera, so its dot product with the direction to
		// the camera is 1.
		Assert.Equal(1, Dot(billboard.rotation * new Vector3(0, 0, 1), toCamera), 3);

		GameObject guest = Find("Guest(Clone)");
		var item = guest.GetComponent<InventoryItem>();
		SpriteRenderer face = Find("Face").GetComponent<SpriteRenderer>();
		Vector3 start = Commands.ScreenPoint(guest);
		item.OnBeginDrag(new PointerEventData { position = start });
		// Steps of 40 pixels a frame keep the tilt within a degree either way, which adding 1
		// modulo 360 turns into the range 0 to 2, and keep the wobble face away.
		for (int step = 0; step < 4; step++)
		{
			Engine.Frame(1 / 30f);
			Assert.InRange((guest.transform.rotation.eulerAngles.x + 1) % 360, 0, 2);
			Assert.NotEqual("Wobble", face.sprite.name);
			item.OnDrag(new PointerEventData { position = start + new Vector3(0, 40 * step, 0) });
		}
		// A sudden jump to (900, 300) brings the wobble face and a tilt of more than a degree.
		item.OnDrag(new PointerEventData { position = new Vector2(900, 300) });
		Engine.Frame(1 / 30f);
		Engine.Frame(0);
		Assert.Equal("Wobble", face.sprite.name);
		Assert.InRange(guest.transform.rotation.eulerAngles.x, 1, 359);
		// Releasing away from any room ends the wobble within one frame.
		item.OnEndDrag(new PointerEventData { position = new Vector2(640, 700) });
		Engine.Frame(1 / 30f);
		Assert.NotEqual("Wobble", face.sprite.name);
	}

	static float Dot(Vector3 a, Vector3 b)
	{
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}

	[Fact]
	public void TheDebugViewShowsCashRatingClockRoomsAndGuests()
	{
		Commands.Start("debug");
		Run("click AddRoom", "wait 5");
		var shown = new StringWriter();
		Commands.Run("show", shown);
		// The listing gives each object's position, rotation and text, and the guest's line comes
		// right before AddRoom.
		Assert.Contains("    DebugGuest(Clone) (0, 0, 0) rot (0, 0, 0) text \"\"\n  AddRoom", shown.ToString());
		Run("click AddGuest", "wait 1");
		// The debug view writes the dollar after the number; the stay again adds $200 and the
		// rating reads 4 (1).
		Assert.Equal("400$", Text("Cash"));
		Assert.StartsWith("Room\n", Text("DebugRoom(Clone)"));
		Assert.StartsWith("Guest\nH:", Text("GuestPlace"));
		Assert.Matches(@"^\d+:\d+$", Text("Clock"));
		Run("wait 13");
		Assert.Equal("600$", Text("Cash"));
		Assert.Equal("Rating: 4 (1)", Text("Rating"));
	}
}
