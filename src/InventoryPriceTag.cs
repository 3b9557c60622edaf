/*
 * Shows the linked equipment's price as a dollar label, set once at start.
 */
using UnityEngine;

using UnityEngine.UI;

public class InventoryPriceTag : MonoBehaviour
{
    public EquipmentStock EquipmentData;

    public Text PriceTagLabel;

    // Use this for initialization
    void Start()
    {
        PriceTagLabel.text = "$" + EquipmentData.EquipDefinition.Price.ToString();
    }
}
