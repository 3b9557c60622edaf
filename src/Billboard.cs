using UnityEngine;

public class Billboard : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// Turns this object to face the main camera every frame; the scene needs a camera tagged
		// MainCamera.
		transform.LookAt(Camera.main.transform.position, Vector3.up);
    }
}
