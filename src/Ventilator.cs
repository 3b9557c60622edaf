using UnityEngine;

public class Ventilator : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns 120 degrees per second, one revolution every three seconds.
        this.transform.Rotate(0, 0, 120 * Time.deltaTime);
    }
}
