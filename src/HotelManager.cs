/*
 * Connects the Hotel simulation model to the scene. Start creates the Hotel, subscribes to its
 * events, wires drag events from inventory, staff and guest items, and buys the first room. Update
 * advances the model in fixed steps and drives the day and clock labels. Model events come back
 * here to create room and guest objects, seat guests and remove them. Drops on a room, found by
 * raycast, call into the model to buy equipment, check guests in or send staff. LobbyGuests,
 * AllGuests and AllRooms map model objects to their visuals.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HotelManager : MonoBehaviour
{
    public GameObject Inventory;
    public GameObject Lobby;
    public GameObject StaffList;
    public GameObject Roomlist;
    public Button BuyRoomButton;
    public Text CashText;
    public Text DayText;
    public Text TimeText;
    public TrapAdvisorStatus TrapAdvisor;


    public VisualRoom EmptyRoomPrefab;
    public VisualGuest GuestPrefab;

    /// <summary>
    /// Model steps per real second, so one step falls due every 0.2 s of real time.
    /// </summary>
    float _hotelUpdateFreq = 5.0f;
    Hotel _hotel;
    float _nextHotelUpdateTime;
    /// <summary>
    /// Hotel hours per real second: each 0.2 s step advances the model by 0.1 hours, and a hotel
    /// day lasts 48 real seconds.
    /// </summary>
    float _hotelHoursPerSecond = 0.5f;

    /// <summary>
    /// Clock shown in the labels, advanced every frame apart from the fixed model steps.
    /// </summary>
    float _currentHotelTime = 0.0f;
    /// <summary>
    /// Z spacing between consecutive room visuals under Roomlist.
    /// </summary>
    float _visRoomOffset = 5.5f;


    /// <summary>
    /// Guests waiting in the lobby, in queue order; each guest's index sets its place in
    /// PlaceLobbyGuests.
    /// </summary>
    private List<VisualGuest> LobbyGuests = new List<VisualGuest>();
    /// <summary>
    /// Every live guest visual, whether in the lobby, dragged or in a room; searched by model
    /// reference when the hotel reports moves and departures.
    /// </summary>
    private List<VisualGuest> AllGuests = new List<VisualGuest>();
    private List<VisualRoom> AllRooms = new List<VisualRoom>();
    private ui_startbell Bell;

    

    // Use this for initialization
    void Start()
    {
        Bell = GetComponent<ui_startbell>();
        _hotel = new Hotel();

        // Handlers are subscribed before any model call, so the room bought at the end of Start
        // already reaches NewRoomAdded.
        _hotel.OnRoomAdded += NewRoomAdded;
        _hotel.OnNewGuestArrivedInLobby += AddNewGuestToLobby;
        _hotel.OnGuestMovedToRoom += MoveGuestToRoom;
        _hotel.OnGuestLeftLobby += RemoveGuestCompletely;
        _hotel.OnCashChanged += CashChanged;
        _hotel.OnRatingAdded += RatingWasAdded;

        _nextHotelUpdateTime = Time.time + 1.0f / _hotelUpdateFreq;


        // Fills the cash label directly instead of waiting for the first OnCashChanged.
        CashChanged(_hotel.Cash, 0);

        // Starts at five stars and zero ratings until the first rating arrives.
        TrapAdvisor.SetStarsAndUsers(5, 0);

        foreach (InventoryItem item in Inventory.GetComponentsInChildren<InventoryItem>())
        {
            item.OnStartDragItem += InventoryItemStartDrag;
            item.OnDraggingItem += InventoryItemDragging;
            item.OnDroppedItem += InventoryItemStopDrag;
        }

        // Staff items only need the drop event; no price check applies to them.
        foreach(InventoryItem item in StaffList.GetComponentsInChildren<InventoryItem>())
        {
            item.OnDroppedItem += StaffDropped;
        }

        BuyRoomButton.onClick.AddListener(BuyRoomButtonPressed);
        BuyRoomButton.GetComponentInChildren<Text>().text = "$" + _hotel.RoomUnitPrice;
        // Buys the starting room through the same path as the button.
        BuyRoomButtonPressed();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every step that is due, so a long frame catches up with several steps; a 0.5 s
        // frame runs two or three steps of 0.1 hotel hours each.
        while (Time.time > _nextHotelUpdateTime)
        {
            _hotel.Update(1.0f / _hotelUpdateFreq * _hotelHoursPerSecond);
            _nextHotelUpdateTime += 1.0f / _hotelUpdateFreq;
        }
        _currentHotelTime += Time.deltaTime * _hotelHoursPerSecond;
        DayText.text = Mathf.FloorToInt(_currentHotelTime / 24.0f).ToString();
        // Example: 30.25 hours shows day 1 and 06:15, since 30.25 % 24 = 6.25 gives hour 6 and
        // 0.25 * 60 = 15 minutes.
        TimeText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(_currentHotelTime % 24.0f), Mathf.FloorToInt((_currentHotelTime % 1.0f) * 60.0f));
    }

    /// <summary>
    /// The change amount is ignored; only the new total is shown.
    /// </summary>
    void CashChanged(int newCash, int changed)
    {
        CashText.text = "$" + newCash.ToString();
    }

    void RatingWasAdded(int rating)
    {
        // Ignores the single rating passed in and shows the hotel's running average rounded to
        // whole stars (4.4 shows four), plus the rating count.
        TrapAdvisor.SetStarsAndUsers(Mathf.RoundToInt(_hotel.CurrentRating), _hotel.NumberOfRatings);
    }

    VisualRoom GetRoomUnderScreenpos(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hitInfo;
        // Casts up to 10 units, hitting only colliders on the rooms layer; a miss, or a hit
        // without a VisualRoom, returns null.
        if (Physics.Raycast(ray, out hitInfo, 10.0f, 1 << LayerMask.NameToLayer("rooms")))
        {
            VisualRoom room = hitInfo.collider.GetComponent<VisualRoom>();
            if (room != null)
            {
                return room;
            }
        }

        return null;
    }

    void BuyRoomButtonPressed()
    {
        _hotel.BuyRoom(999, 1);
    }
    // Rooms
    void NewRoomAdded(Room room)
    {
        // Spawned under Roomlist, so the new room already counts in childCount below.
        VisualRoom newRoom = Instantiate(EmptyRoomPrefab, Vector3.zero, Quaternion.identity, Roomlist.transform);
        newRoom.Init(room);
        // A normal checkout and a rage quit both remove the guest's visual the same way.
        room.OnGuestCheckOut += GuestCheckedOut;
        room.OnGuestRageQuit += GuestCheckedOut;
        // The first room sits at z 0, the second at 5.5 and the third at 11; every child of
        // Roomlist counts toward the index.
        newRoom.transform.localPosition = new Vector3(0, 0, _visRoomOffset * (Roomlist.transform.childCount - 1));

        AllRooms.Add(newRoom);
    }

    // Inventory 
    #region Inventory
    void InventoryItemStartDrag(InventoryItem item)
    {
        if (item.ItemData.Price <= _hotel.Cash)
        { 
        }

    }

    void InventoryItemDragging(InventoryItem item, Vector2 screenPos)
    {
        if (item.ItemData.Price <= _hotel.Cash)
        {
            VisualRoom room = GetRoomUnderScreenpos(screenPos);
            if(room != null)
            {
                if (!_hotel.CanBuyEquipmentForRoom(room.room, item.ItemData))
                {
                }
            }
        }
    }

    void InventoryItemStopDrag(InventoryItem item, Vector2 screenPos)
    {
        if(item.ItemData.Price <= _hotel.Cash)
        {
            VisualRoom room = GetRoomUnderScreenpos(screenPos);
            // A drop that fails the cash, room or model check does nothing, and InventoryItem has
            // already moved the item back.
            if (room != null && _hotel.CanBuyEquipmentForRoom(room.room, item.ItemData))
            {
                _hotel.BuyEquipmentForRoom(room.room, item.ItemData);
            }
        }
    }
    #endregion

    // Guests
    #region Guests
    void PlaceLobbyGuests()
    {
        float guestOffset = 1.0f;
        for(int i = 0; i < LobbyGuests.Count; i ++)
        {
            // Tweens instead of snapping, so the guests behind a removed one slide forward: with
            // three guests and the first removed, the other two move to z 0 and 1.
            LobbyGuests[i].transform.DOLocalMove(new Vector3(0, 0, i * guestOffset), 0.5f).SetEase(Ease.OutQuint);
        }
    }
    void AddNewGuestToLobby(Guest guest)
    {
        Bell.PlayRingSound();
        // Spawns 10 units down z from the lobby, so the tween in PlaceLobbyGuests brings the guest
        // in to its queue place.
        VisualGuest newGuest = Instantiate(GuestPrefab, Lobby.transform.position + new Vector3(0, 0, 10.0f), Quaternion.identity, Lobby.transform);
        newGuest.Init(guest);
        // The guest prefab must carry an InventoryItem; its drag events go to the guest handlers,
        // not the equipment ones.
        InventoryItem invItem = newGuest.GetComponent<InventoryItem>();
        invItem.OnStartDragItem += GuestStartDragging;
        invItem.OnDraggingItem += GuestDragging;
        invItem.OnDroppedItem += GuestDropped;

        

        AllGuests.Add(newGuest);
        LobbyGuests.Add(newGuest);
        PlaceLobbyGuests();
    }

    void GuestStartDragging(InventoryItem item)
    {        
        // Taken out of the queue while held so the others close the gap; GuestDropped puts it back
        // if the drop fails.
        LobbyGuests.Remove(item.visualGuest);
        item.visualGuest.guest.CurrentPosition = GuestPositions.Dragging;
        PlaceLobbyGuests();
    }

    void GuestDragging(InventoryItem item, Vector2 screenPos)
    {
        VisualRoom room = GetRoomUnderScreenpos(screenPos);
        if (room != null && room.room.State == RoomState.Available)
        {
        }
    }

    void GuestDropped(InventoryItem item, Vector2 screenPos)
    {
        VisualRoom room = GetRoomUnderScreenpos(screenPos);
        if (room != null && room.room.State == RoomState.Available)
        {
            // Only the model is told here; the visual is reparented in MoveGuestToRoom, the
            // handler for OnGuestMovedToRoom.
            _hotel.MoveGuestToRoom(item.visualGuest.guest, room.room);
        }
        else
        {
            // Rejoins at the back of the queue, not at its old place.
            LobbyGuests.Add(item.visualGuest);
            item.visualGuest.guest.CurrentPosition = GuestPositions.InLobby;
            PlaceLobbyGuests();
        }
    }

    void MoveGuestToRoom(Guest guest, Room room)
    {

        for (int i = 0; i < AllRooms.Count; i++)
        {
            if (AllRooms[i].room == room)
            {
                for (int c = 0; c < AllGuests.Count; c++)
                {
                    if (AllGuests[c].guest == guest)
                    {
                        AllGuests[c].transform.SetParent(AllRooms[i].transform);
                        // Removing the InventoryItem means a seated guest can no longer be
                        // dragged.
                        Destroy(AllGuests[c].GetComponent<InventoryItem>());
                        LobbyGuests.Remove(AllGuests[c]);
                        // Fixed spot inside the room visual, in the room's local coordinates.
                        AllGuests[c].transform.localPosition = new Vector3(0, 1.2f, -0.35f);
                    }

                }
            }
        }

    }

    void GuestCheckedOut(Room room, Guest guest)
    {
        RemoveGuestCompletely(guest);
    }

    void RemoveGuestCompletely(Guest guest)
    {
        for (int i = 0; i < AllGuests.Count; i++)
        {
            if (AllGuests[i].guest == guest)
            {
                LobbyGuests.Remove(AllGuests[i]);
                Destroy(AllGuests[i].gameObject);
                AllGuests.RemoveAt(i);
                PlaceLobbyGuests();
                // Stops at the first match, so the entries shifted by RemoveAt are never visited.
                break;
            }
        }
    }
    #endregion

    // Staff
    #region Staffs
    void StaffDropped(InventoryItem item, Vector2 screenPos)
    {
        VisualRoom room = GetRoomUnderScreenpos(screenPos);
        // Staff go only to Available rooms; item types other than cleaning and maintenance staff
        // are ignored.
        if (room != null && room.room.State == RoomState.Available)
        {            
            if (item.Type == InventoryType.CleaningStaff)
            {
                _hotel.SendCleaningToRoom(room.room);
            }
            else if (item.Type == InventoryType.MaintenanceStaff)
            {
                _hotel.SendRepairToRoom(room.room);
            }
        }
    }
    #endregion
}
