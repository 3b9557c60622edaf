using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks a staff item in the list with the kind of work it does.
/// </summary>
public class StaffInventory : MonoBehaviour
{
    public InventoryType Type;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
