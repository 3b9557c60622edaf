using UnityEngine;

public class EquipmentStock : MonoBehaviour
{
	public EquipmentDefinition EquipDefinition;

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
