/*
 * Holds a staff member's work type and an occupied flag; every set of Occupied raises
 * OnOccupationChanged, even when unchanged.
 */
using System;
using UnityEngine;

public class Staff
{
    public Action<bool> OnOccupationChanged = delegate { };

    public WorkType WorksAs;

    bool _occupied = false;

    public bool Occupied
    {
        get { return _occupied; }
        set
        {
            _occupied = value;
            OnOccupationChanged(value);
        }
    }
}
