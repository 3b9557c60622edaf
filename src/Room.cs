/*
 * Models one hotel room: its guest, its installed equipment, its averaged cleanliness and
 * condition, and a state whose every assignment is reported through OnRoomStateChanged. A caller
 * drives it through Update with elapsed time. During cleaning or maintenance the room only counts
 * down. Otherwise it rebuilds its environment from working equipment, wears down and shortens the
 * guest's stay. A guest leaves through OnGuestCheckOut when the stay runs out, or through
 * OnGuestRageQuit when extremely unhappy or replaced.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Room
{
    public Action<Room, Guest> OnGuestRageQuit = delegate { };
    public Action<Room, Guest> OnGuestCheckOut = delegate { };
    public Action<Equipment> OnEquipmentAdded = delegate { };
    public Action<Room, RoomState> OnRoomStateChanged = delegate { };

    public string DebugText { get; private set; }

    public void CheckInGuest(Guest guest, float stayTime)
    {
        // Checking a guest in over an existing one makes the existing guest rage quit first.
        if (_guest != null)
        {
            OnGuestRageQuit(this, _guest);
        }
        _guest = guest;
        _remainingGuestStay = stayTime;
        State = RoomState.OccupiedByGuest;
    }

    public void SendInCleaning()
    {
        State = RoomState.Cleaning;
        foreach (Equipment equip in _equipment)
        {
            equip.Cleanliness = 1.0f;
        }
        // The room stays busy for 3 units of the deltatime passed to Update.
        _remainingMaintenance = 3.0f;
        _averageCleanliness = 1.0f;
    }

    public void SendInMaintenance()
    {
        State = RoomState.InMaintenance;
        foreach (Equipment equip in _equipment)
        {
            equip.Condition = 1.0f;
        }
        _remainingMaintenance = 6.0f;
        _averageCondition = 1.0f;
    }

    /// <summary>
    /// Allowed only in an Available room where no installed equipment uses the same slot.
    /// </summary>
    public bool CanAddEquipment(EquipmentDefinition equipmentDef)
    {
        if (_roomState != RoomState.Available)
        {
            return false;
        }
        foreach (Equipment e in _equipment)
        {
            if (e.Definition.OccupiesSlot == equipmentDef.OccupiesSlot)
            {
                return false;
            }
        }
        return true;
    }

    public void AddEquipment(Equipment equipment)
    {
        _equipment.Add(equipment);
        // Shows only until the next Update outside maintenance, which rebuilds the environment
        // from scratch.
        _resultingEnvironment.Add(equipment.Definition.ChangesToEnvironment);
        OnEquipmentAdded(equipment);

        State = RoomState.InMaintenance;
        _remainingMaintenance = 1.0f;
    }

    private Guest _guest;

    private EnvironmentFactors _resultingEnvironment = new EnvironmentFactors();
    private List<Equipment> _equipment = new List<Equipment>();

    private float _averageCleanliness = 1.0f;
    private float _averageCondition = 1.0f;

    /// <summary>
    /// Wear per time unit: from 1.0, cleanliness reaches 0 after 40 units with a guest and 200
    /// without; condition after 200 and 2000.
    /// </summary>
    private float _changeCleanlinessInUse = -0.025f;
    private float _changeConditionInUse = -0.005f;
    private float _changeCleanlinessNotInUse = -0.005f;
    private float _changeConditionNotInUse = -0.0005f;

    public int PricePerNight = 200;
    public int NumberOfUnits = 1;

    private float _remainingGuestStay;

    private RoomState _roomState = RoomState.Available;

    public Guest CurrentGuest
    {
        get { return _guest; }
    }

    public RoomState State
    {
        get { return _roomState; }
        set
        {
            _roomState = value;
            // Raised on every set, even when the value does not change.
            OnRoomStateChanged(this, value);
        }
    }
    private float _remainingMaintenance = 0.0f;

    public float RemaningMaintenanceTime
    {
        get { return _remainingMaintenance; }
    }

    public EnvironmentFactors Factors
    {
        get { return _resultingEnvironment; }
    }

    public float AvgCleanliness
    {
        get { return _averageCleanliness; }
    }

    public float AvgCondition
    {
        get { return _averageCondition; }
    }

    public float RemainingGuestTime
    {
        get { return _remainingGuestStay; }
    }

    #region update

    public void Update(float deltatime)
    {
        if (_roomState == RoomState.InMaintenance || _roomState == RoomState.Cleaning)
        {
            _remainingMaintenance -= deltatime;
            // Strictly below zero, so after cleaning's 3.0 a single step of exactly 3.0 leaves the
            // room busy for one more call.
            if (_remainingMaintenance < 0.0f)
            {
                State = RoomState.Available;
            }
        }
        else
        {
            // Only working equipment contributes, but broken items are still updated.
            _resultingEnvironment.ResetToZero();
            foreach (Equipment equip in _equipment)
            {
                equip.Update(deltatime, _guest != null);
                if (!equip.IsBroken)
                {
                    _resultingEnvironment.Add(equip.Definition.ChangesToEnvironment);
                }
            }

            if (_guest != null)
            {
                _averageCleanliness += _changeCleanlinessInUse * deltatime;
                _averageCondition += _changeConditionInUse * deltatime;

                _remainingGuestStay -= deltatime;

                // Checkout is tested before the guest is updated for this step.
                if (_remainingGuestStay < 0)
                {
                    OnGuestCheckOut(this, _guest);
                    _guest = null;
                    State = RoomState.Available;
                }
                else
                {
                    _guest.UpdateInRoom(deltatime, _resultingEnvironment, _averageCleanliness, PricePerNight);
                    if (_guest.Happiness == HappinessTypes.ExtremelyUnhappy)
                    {
                        OnGuestRageQuit(this, _guest);
                        _guest = null;
                        State = RoomState.Available;
                    }
                }
            }
            else
            {
                _averageCleanliness += _changeCleanlinessNotInUse * deltatime;
                _averageCondition += _changeConditionNotInUse * deltatime;
            }

            _averageCleanliness = Mathf.Clamp(_averageCleanliness, 0.0f, 1.0f);
            _averageCondition = Mathf.Clamp(_averageCondition, 0.0f, 1.0f);


        }
        // Reads Factors[0] to [2], so the environment must hold at least three factors.
        DebugText = "Room" + "\n" + "P1: " + _resultingEnvironment.Factors[0] + "\n" + "P2: " + _resultingEnvironment.Factors[1] + "\n" + "P3: " + _resultingEnvironment.Factors[2] + "\n" + "Cl: " + _averageCleanliness + "\n" + "Con: " + _averageCondition + "\n" + "Rem: " + _remainingGuestStay;
    }
    #endregion
}
