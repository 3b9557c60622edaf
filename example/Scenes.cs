// The engine's part, in place of the Unity scenes: builds the title, game and debug scenes from the
// game's own classes, with the objects, prefabs, inspector values and button wiring that the scripts
// look up or are handed. Sprites and sounds are blank placeholders with names.
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Start calls this before loading, so these three names are the choices for the program's
	/// scene argument.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("title", Title);
		Engine.RegisterScene("game", Game);
		Engine.RegisterScene("debug", DebugView);
	}

	static void Title()
	{
		MakeCamera(new Vector3(0, 0, -10), Quaternion.identity);
		// The music object is made before the bell so it can be handed over as the bell's
		// AmbientMusic; it loops a 180-second clip, and Play is called while the scene is being
		// built.
		AudioSource music = Make("Music", null, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
		music.clip = new AudioClip { name = "AmbientMusic", length = 180 };
		music.loop = true;
		music.Play();

		Transform canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform)).transform;
		// The bell component and its two audio sources live on the StartBell object, and the
		// Ringer image is its child 80 units above.
		ui_startbell bell = BellWithSounds(Make("StartBell", canvas, new Vector3(0, 100, 0), typeof(RectTransform)));
		bell.ringer = Make("Ringer", bell.transform, new Vector3(0, 80, 0), typeof(RectTransform), typeof(Image));
		bell.AmbientMusic = music;
		// The Bell button's only listener is the bell's Ring, so "click Bell" rings it.
		MakeButton("Bell", canvas, new Vector3(0, -150, 0)).onClick.AddListener(bell.Ring);
		// The fader starts as fully opaque black, with alpha 1.
		bell.fader = MakeImage("Fader", canvas, Vector3.zero, new Color(0, 0, 0, 1));
	}

	/// <summary>
	/// The camera looks along -x, so that screen x follows world z, along which rooms and guests
	/// queue and the room list scrolls.
	/// </summary>
	static void Game()
	{
		// At x 8 the camera sits eight units from the x 0 plane, where the room list, lobby,
		// inventory and staff list are placed.
		MakeCamera(new Vector3(8, 0, 0), Quaternion.Euler(0, -90, 0));
		// Everything made under this holder sits below an inactive object, so Find and Show skip
		// it.
		Transform prefabs = PrefabHolder();
		HotelManager hotel = Make("HotelManager", null, Vector3.zero, typeof(HotelManager)).GetComponent<HotelManager>();
		// The hotel object gets its own bell component and two audio sources, beside HotelManager.
		BellWithSounds(hotel.gameObject);
		// The prefab fields hold components, VisualRoom and VisualGuest, rather than objects;
		// Instantiate copies the whole object a component sits on and returns the matching
		// component of the copy.
		hotel.EmptyRoomPrefab = RoomPrefab(prefabs);
		hotel.GuestPrefab = GuestPrefab(prefabs);
		// Roomlist and Lobby differ mainly in z, the axis that screen x follows.
		hotel.Roomlist = Make("Roomlist", null, new Vector3(0, -0.5f, -3), typeof(RoomlistScrolling));
		hotel.Lobby = Make("Lobby", null, new Vector3(0, -2.8f, -6));

		// Inventory and StaffList share one position; the tabs below pair each of them with its
		// own button.
		hotel.Inventory = Make("Inventory", null, new Vector3(0, 2.8f, -5), typeof(RectTransform));
		// Bedroom and Bathroom sit at the inventory's origin. Their order matters, because the bar
		// buttons below refer to the panels by index.
		GameObject bedroom = Make("Bedroom", hotel.Inventory.transform, Vector3.zero, typeof(RectTransform));
		GameObject bathroom = Make("Bathroom", hotel.Inventory.transform, Vector3.zero, typeof(RectTransform));
		// Items in a panel are 1.5 apart along z. For the Bed, wear 0.01 gives cleanliness -0.02
		// an hour in use and -0.002 out of use, and condition -0.01 and -0.001.
		EquipmentItem("Bed", bedroom, 0, RoomEquipmentSlots.Bed, 100, new[] { 0.4f, 0.2f, -0.1f }, 0.01f, prefabs);
		EquipmentItem("Wardrobe", bedroom, 1.5f, RoomEquipmentSlots.WardrobeArea, 60, new[] { -0.2f, 0.3f, 0.1f }, 0.005f, prefabs);
		EquipmentItem("TV", bedroom, 3, RoomEquipmentSlots.TVArea, 150, new[] { 0.1f, -0.4f, 0.3f }, 0.02f, prefabs);
		EquipmentItem("Shower", bathroom, 0, RoomEquipmentSlots.BathShower, 120, new[] { 0.2f, 0, -0.3f }, 0.03f, prefabs);
		hotel.StaffList = Make("StaffList", null, new Vector3(0, 2.8f, -5), typeof(RectTransform));
		// Staff entries have no sprite or price tag; only their Type tells them apart.
		StaffItem("Cleaner", hotel.StaffList, 0, InventoryType.CleaningStaff);
		StaffItem("Repairman", hotel.StaffList, 1.5f, InventoryType.MaintenanceStaff);

		Transform canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform)).transform;
		// The top bar's texts are placed in canvas units, all at y 320 and left of centre, while
		// BuyRoom and TrapAdvisor sit to the right.
		hotel.CashText = MakeText("Cash", canvas, new Vector3(-500, 320, 0));
		hotel.DayText = MakeText("Day", canvas, new Vector3(-350, 320, 0));
		hotel.TimeText = MakeText("Time", canvas, new Vector3(-250, 320, 0));
		hotel.BuyRoomButton = MakeButton("BuyRoom", canvas, new Vector3(500, 320, 0));
		// The label is a Text child of the button; the hotel is handed only the button.
		MakeText("Label", hotel.BuyRoomButton.transform, Vector3.zero);
		hotel.TrapAdvisor = Make("TrapAdvisor", canvas, new Vector3(200, 320, 0), typeof(RectTransform), typeof(TrapAdvisorStatus)).GetComponent<TrapAdvisorStatus>();
		// Five stars are laid 30 apart, from x 0 to 120, and the user count sits at 160, just past
		// the last star.
		hotel.TrapAdvisor.stars = new Image[5];
		for (int i = 0; i < 5; i++)
		{
			hotel.TrapAdvisor.stars[i] = MakeImage("Star", hotel.TrapAdvisor.transform, new Vector3(i * 30, 0, 0), new Color(1, 0.8f, 0));
		}
		hotel.TrapAdvisor.users = MakeText("Users", hotel.TrapAdvisor.transform, new Vector3(160, 0, 0));

		BottomTabs tabs = Make("BottomTabs", canvas, new Vector3(-600, -300, 0), typeof(RectTransform), typeof(BottomTabs)).GetComponent<BottomTabs>();
		tabs.BtnOutX = 20;
		// The casts to RectTransform hold because Inventory and StaffList were made with a
		// RectTransform listed, which Make turns into their transform.
		tabs.Tabs = new[]
		{
			new TabAndButton { Btn = MakeButton("EquipmentButton", tabs.transform, new Vector3(0, 40, 0)), Tab = (RectTransform)hotel.Inventory.transform },
			new TabAndButton { Btn = MakeButton("StaffButton", tabs.transform, Vector3.zero), Tab = (RectTransform)hotel.StaffList.transform }
		};
		BarSwitcher bars = Make("BarSwitcher", canvas, new Vector3(-400, -300, 0), typeof(RectTransform), typeof(BarSwitcher)).GetComponent<BarSwitcher>();
		bars.myButtons = new[] { MakeButton("BedroomBar", bars.transform, Vector3.zero), MakeButton("BathroomBar", bars.transform, new Vector3(100, 0, 0)) };
		bars.panels = new[] { bedroom, bathroom };
		// Each button is bound to OnButtonPress with its own index stored as the argument, so
		// button 0 passes 0, matching panels[0], the bedroom, and button 1 passes 1, the bathroom.
		// The stored value does not follow the loop variable afterwards.
		for (int i = 0; i < bars.myButtons.Length; i++)
		{
			UnityEventTools.AddIntPersistentListener(bars.myButtons[i].onClick, bars.OnButtonPress, i);
		}

		Traffic traffic = Make("Traffic", null, new Vector3(-4, 3.4f, 0), typeof(Traffic)).GetComponent<Traffic>();
		// The traffic object gets the same turn as the camera, so the cars' local x offsets of +8
		// and -8 lie toward the camera's right and left; the left car rides 0.4 lower.
		traffic.transform.localRotation = Quaternion.Euler(0, -90, 0);
		traffic.carFromRight = Make("CarRight", traffic.transform, new Vector3(8, 0, 0));
		traffic.carFromLeft = Make("CarLeft", traffic.transform, new Vector3(-8, -0.4f, 0));
		// The ventilator, windmill and billboard get no inspector values here except the
		// windmill's rotateZ of 45.
		Make("Ventilator", null, new Vector3(-1, 2.4f, 5.5f), typeof(Ventilator));
		Make("Windmill", null, new Vector3(-3, 2.6f, 3), typeof(Rotate)).GetComponent<Rotate>().rotateZ = 45;
		Make("Billboard", null, new Vector3(-2, 2.2f, -2), typeof(Billboard));
	}

	static void DebugView()
	{
		MakeCamera(new Vector3(0, 0, -10), Quaternion.identity);
		Transform prefabs = PrefabHolder();
		DebugHotelManager hotel = Make("DebugHotelManager", null, Vector3.zero, typeof(DebugHotelManager)).GetComponent<DebugHotelManager>();
		// The debug room prefab carries a Text and a GuestPlace child 60 units below it; the debug
		// guest is a lone Text.
		hotel.DebugRoomPrefab = Make("DebugRoom", prefabs, Vector3.zero, typeof(RectTransform), typeof(Text));
		Make("GuestPlace", hotel.DebugRoomPrefab.transform, new Vector3(0, -60, 0), typeof(RectTransform));
		hotel.DebugGuestPrefab = Make("DebugGuest", prefabs, Vector3.zero, typeof(RectTransform), typeof(Text));

		Transform canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform)).transform;
		hotel.CashText = MakeText("Cash", canvas, new Vector3(-500, 320, 0));
		hotel.RatingText = MakeText("Rating", canvas, new Vector3(-300, 320, 0));
		hotel.ClockText = MakeText("Clock", canvas, new Vector3(-100, 320, 0));
		// These casts hold for the same reason as in the game scene: the panels were made with a
		// RectTransform.
		hotel.RoomsPanel = (RectTransform)Make("Rooms", canvas, new Vector3(0, 100, 0), typeof(RectTransform)).transform;
		hotel.LobbyPanel = (RectTransform)Make("Lobby", canvas, new Vector3(0, -200, 0), typeof(RectTransform)).transform;
		hotel.AddRoomButton = MakeButton("AddRoom", canvas, new Vector3(300, 320, 0));
		hotel.TempAddGuestButton = MakeButton("AddGuest", canvas, new Vector3(450, 320, 0));
	}

	static VisualRoom RoomPrefab(Transform prefabs)
	{
		// The collider is 2 by 3 by 5 and centred one unit up, so it spans from half a unit below
		// the room's origin to 2.5 above it.
		GameObject room = Make("Room", prefabs, Vector3.zero, typeof(BoxCollider));
		room.layer = LayerMask.NameToLayer("rooms");
		room.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		room.GetComponent<BoxCollider>().size = new Vector3(2, 3, 5);

		RoomStats stats = Make("Stats", room.transform, new Vector3(0, 2.8f, 0), typeof(RectTransform), typeof(RoomStats)).GetComponent<RoomStats>();
		// There are two stat bars, each 1 long and 0.1 high, with Condition 0.15 below
		// Cleanliness; the remaining-time text sits 0.2 above them.
		stats.bars = new[] { Bar("Cleanliness", stats.transform, 0, 1), Bar("Condition", stats.transform, -0.15f, 1) };
		stats.RemainingTimeText = MakeText("RemainingTime", stats.transform, new Vector3(0, 0.2f, 0));

		RoomPriceTag priceTag = Make("PriceTag", room.transform, new Vector3(0, -0.3f, 1.5f), typeof(RectTransform), typeof(RoomPriceTag)).GetComponent<RoomPriceTag>();
		priceTag.text_priceTag = MakeText("Price", priceTag.transform, Vector3.zero);
		// Plus and Minus pass 10 and -10 to ChangePrice as stored arguments, and they sit 0.6 to
		// either side of the tag along z.
		UnityEventTools.AddIntPersistentListener(MakeButton("Plus", priceTag.transform, new Vector3(0, 0, 0.6f)).onClick, priceTag.ChangePrice, 10);
		UnityEventTools.AddIntPersistentListener(MakeButton("Minus", priceTag.transform, new Vector3(0, 0, -0.6f)).onClick, priceTag.ChangePrice, -10);

		RoomInfoBars("Info", room.transform, new Vector3(0, 2.4f, 1.5f));
		// There are two warm lamps of intensity 1.5, at z -1.5 and 1.5.
		foreach (float z in new[] { -1.5f, 1.5f })
		{
			Light lamp = Make("Lamp", room.transform, new Vector3(0, 2.2f, z), typeof(Light)).GetComponent<Light>();
			lamp.intensity = 1.5f;
			lamp.color = new Color(1, 0.9f, 0.7f);
		}

		// VisualRoom is added last, after every child exists, and this component is what the
		// hotel's EmptyRoomPrefab holds. Both icons share one spot 1.5 up.
		VisualRoom visual = room.AddComponent<VisualRoom>();
		visual.IconRepair = Make("RepairIcon", room.transform, new Vector3(0, 1.5f, 0), typeof(SpriteRenderer));
		visual.IconRepair.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "Repair" };
		visual.IconClean = Make("CleanIcon", room.transform, new Vector3(0, 1.5f, 0), typeof(SpriteRenderer));
		visual.IconClean.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "Clean" };
		return visual;
	}

	static VisualGuest GuestPrefab(Transform prefabs)
	{
		// The guest's root carries its behaviours; its face sits 0.5 up, and its stats bubble,
		// built like a room's info bars, 1.3 up.
		GameObject guest = Make("Guest", prefabs, Vector3.zero, typeof(Wobbler), typeof(InventoryItem), typeof(VisualGuest));
		VisualGuest visual = guest.GetComponent<VisualGuest>();
		visual.SmileyRenderer = Make("Face", guest.transform, new Vector3(0, 0.5f, 0), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		visual.StatsBubble = RoomInfoBars("Bubble", guest.transform, new Vector3(0, 1.3f, 0));
		// Each mood gets its own named sprite, so the sprite names that Show prints tell them
		// apart.
		visual.ExtremelyHappy = new Sprite { name = "ExtremelyHappy" };
		visual.VeryHappy = new Sprite { name = "VeryHappy" };
		visual.Happy = new Sprite { name = "Happy" };
		visual.Neutral = new Sprite { name = "Neutral" };
		visual.Unhappy = new Sprite { name = "Unhappy" };
		visual.VeryUnhappy = new Sprite { name = "VeryUnhappy" };
		visual.WobbelSprite = new Sprite { name = "Wobble" };
		return visual;
	}

	/// <summary>
	/// An item of the inventory and, under the prefab holder, the model that a room gets when it is
	/// bought. Wear is the condition lost an hour in use; cleanliness goes twice as fast.
	/// </summary>
	static void EquipmentItem(string name, GameObject panel, float z, RoomEquipmentSlots slot, int price, float[] factors, float wear, Transform prefabs)
	{
		// The model under the inactive holder becomes the definition's EquipmentPrefab, while the
		// item under the panel is the one listed in the inventory; both carry the same Sprite
		// instance and name.
		GameObject model = Make(name, prefabs, Vector3.zero, typeof(SpriteRenderer), typeof(VisualEquipment));
		model.GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		GameObject item = Make(name, panel.transform, new Vector3(0, 0, z), typeof(SpriteRenderer), typeof(EquipmentStock), typeof(InventoryItem), typeof(Wobbler), typeof(InventoryPriceTag));
		item.GetComponent<SpriteRenderer>().sprite = model.GetComponent<SpriteRenderer>().sprite;
		EquipmentStock stock = item.GetComponent<EquipmentStock>();
		// Out of use, cleanliness falls by a fifth of the wear and condition by a tenth.
		stock.EquipDefinition = new EquipmentDefinition
		{
			OccupiesSlot = slot,
			Price = price,
			ChangesToEnvironment = new EnvironmentFactors { Factors = factors },
			ChangeCleanlinessInUse = -2 * wear,
			ChangeCleanlinessNotInUse = -wear / 5,
			ChangeConditionInUse = -wear,
			ChangeConditionNotInUse = -wear / 10,
			EquipmentPrefab = model.GetComponent<VisualEquipment>()
		};
		InventoryPriceTag priceTag = item.GetComponent<InventoryPriceTag>();
		// The price tag is linked to this item's stock, and its label sits 0.6 below the item.
		priceTag.EquipmentData = stock;
		priceTag.PriceTagLabel = MakeText("Price", item.transform, new Vector3(0, -0.6f, 0));
	}

	static void StaffItem(string name, GameObject list, float z, InventoryType type)
	{
		Make(name, list.transform, new Vector3(0, 0, z), typeof(InventoryItem), typeof(StaffInventory)).GetComponent<StaffInventory>().Type = type;
	}

	static ui_startbell BellWithSounds(GameObject holder)
	{
		// The two AudioSources on one object are told apart only by the field that holds each;
		// GetComponent<AudioSource> there would give mySound, the first one added.
		ui_startbell bell = holder.AddComponent<ui_startbell>();
		bell.mySound = holder.AddComponent<AudioSource>();
		bell.myVoiceSound = holder.AddComponent<AudioSource>();
		// The clips carry only a name and a length in seconds: the bells 1.5 each, the voices 1.2
		// and 1.
		bell.bellsounds = new[] { new AudioClip { name = "Bell1", length = 1.5f }, new AudioClip { name = "Bell2", length = 1.5f } };
		bell.voices = new[] { new AudioClip { name = "Welcome", length = 1.2f }, new AudioClip { name = "Hello", length = 1 } };
		return bell;
	}

	static RoomInfo RoomInfoBars(string name, Transform parent, Vector3 position)
	{
		RoomInfo info = Make(name, parent, position, typeof(RectTransform), typeof(RoomInfo)).GetComponent<RoomInfo>();
		// The six bars form three rows of two, since i / 2 is integer division: bars 0 and 1 are
		// at y 0, 2 and 3 at -0.2, and 4 and 5 at -0.4.
		info.bars = new RectTransform[6];
		for (int i = 0; i < 6; i++)
		{
			info.bars[i] = (RectTransform)Make("Bar", info.transform, new Vector3(0, -0.2f * (i / 2), 0), typeof(RectTransform)).transform;
		}
		return info;
	}

	static RectTransform Bar(string name, Transform parent, float y, float length)
	{
		var bar = (RectTransform)Make(name, parent, new Vector3(0, y, 0), typeof(RectTransform), typeof(Image)).transform;
		// The size is set to the length by 0.1, which Show prints for the bar.
		bar.sizeDelta = new Vector2(length, 0.1f);
		return bar;
	}

	static void MakeCamera(Vector3 position, Quaternion rotation)
	{
		// The camera is a root, so setting its world rotation sets its local one too.
		Transform camera = Make("Main Camera", null, position, typeof(Camera)).transform;
		camera.rotation = rotation;
	}

	/// <summary>
	/// Prefabs are kept under an inactive object, so they never start.
	/// </summary>
	static Transform PrefabHolder()
	{
		// Objects made under this holder keep their own active flag, so copies made of them with
		// Instantiate are active even though Find and Show skip the originals.
		GameObject holder = Make("Prefabs", null, Vector3.zero);
		holder.SetActive(false);
		return holder.transform;
	}

	static Text MakeText(string name, Transform parent, Vector3 position)
	{
		return Make(name, parent, position, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
	}

	static Image MakeImage(string name, Transform parent, Vector3 position, Color color)
	{
		Image image = Make(name, parent, position, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		image.color = color;
		return image;
	}

	static Button MakeButton(string name, Transform parent, Vector3 position)
	{
		return Make(name, parent, position, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		// The new object starts as a root, and its transform is a RectTransform when one is
		// listed.
		var go = new GameObject(name, components);
		// Reparenting without keeping the world position, and then setting the local position,
		// places the object relative to its parent; a null parent leaves it a root.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}
}
