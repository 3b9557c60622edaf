using UnityEngine;

/// <summary>
/// Spins the object by set amounts; only the z rate is scaled by frame time.
/// </summary>
public class Rotate : MonoBehaviour
{
    public float rotateX;
    public float rotateY;
    public float rotateZ;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Rotate(rotateX, rotateY, rotateZ * Time.deltaTime);
    }
}
