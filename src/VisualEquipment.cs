/*
 * Wraps an Equipment model for a scene object. Init stores it and subscribes OnStateChanged to its
 * state-change event, which checks the broken and dirty flags; the equipment getter returns null
 * until Init runs.
 */
using UnityEngine;

public class VisualEquipment : MonoBehaviour
{
    Equipment _equipment;

    public VisualEquipment()
    {

    }

    public Equipment equipment
    {
        get { return _equipment; }
    }

    public void Init(Equipment equip)
    {
        _equipment = equip;
        _equipment.OnEquipmentStateChanged += OnStateChanged;
    }

    void OnStateChanged(Equipment equip)
    {
        if (_equipment.IsBroken)
        {

        }
        if (_equipment.IsDirty)
        {

        }
    }
}
