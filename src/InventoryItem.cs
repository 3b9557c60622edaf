/*
 * Makes a scene object draggable through the event system's drag interfaces and turns each drag
 * into three events that HotelManager subscribes to. Start works out what the item is from the
 * components on the same object. OnBeginDrag saves the local position so OnEndDrag can put
 * non-guest items back.
 */
using System;
using UnityEngine;

public class InventoryItem : MonoBehaviour, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler
{
    /// <summary>
    /// Each event starts as an empty delegate, so raising it with no subscribers needs no null
    /// check.
    /// </summary>
    public Action<InventoryItem, Vector2> OnDroppedItem = delegate { };
    public Action<InventoryItem> OnStartDragItem = delegate { };
    public Action<InventoryItem, Vector2> OnDraggingItem = delegate { };

    [HideInInspector]
    public EquipmentDefinition ItemData;
    [HideInInspector]
    public VisualGuest visualGuest;
    [HideInInspector]
    public StaffInventory visualStaff;
    [HideInInspector]
    public InventoryType Type;

    private Vector3 itemStartPos;

    private void Start()
    {
        // Checked in order: an EquipmentStock marks equipment, then a VisualGuest marks a guest,
        // and any other item must carry a StaffInventory whose Type is copied.
        EquipmentStock equipmentStock = GetComponent<EquipmentStock>();
        if(equipmentStock != null)
        {
            Type = InventoryType.Equipment;
            ItemData = equipmentStock.EquipDefinition;
        }
        else
        {
            visualGuest = GetComponent<VisualGuest>();
            if(visualGuest != null)
            {
                Type = InventoryType.Guest;
            }
            else
            {
                visualStaff = GetComponent<StaffInventory>();
                Type = visualStaff.Type;
            }
        }
    }

    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        itemStartPos = transform.localPosition;
        OnStartDragItem(this);
        Wobbler wobbler = GetComponent<Wobbler>();
        if(wobbler != null)
        {
            wobbler.EnableWobble();
        }
    }

    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
            // Adding 3.8 to z makes ScreenToWorldPoint place the item 3.8 units in front of the
            // camera, under the pointer.
            Vector3 offset = new Vector3(0, 0, 3.8f);

            transform.position = Camera.main.ScreenToWorldPoint((Vector3)eventData.position + offset);

            OnDraggingItem(this, eventData.position);
    }

    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {            
            // Non-guest items snap back before the drop event; guests stay where dropped, so the
            // drop handler can seat or requeue them.
            if(Type != InventoryType.Guest)
            {
                transform.localPosition = itemStartPos;
            }
            OnDroppedItem(this, eventData.position);
            Wobbler wobbler = GetComponent<Wobbler>();
            if (wobbler != null)
            {
                wobbler.DisableWobble();
            }
    }
}
