/*
 * Scrolls the object along z as the mouse drags horizontally, then lets it coast with
 * exponentially damped speed after release. The starting z is an upper limit, so scrolling only
 * goes toward lower z.
 */
using UnityEngine;

public class RoomlistScrolling : MonoBehaviour
{
    bool _currentlyDragging;
    Vector2 _startDragScreenPos;
    float _startDragZPos;

    float _currentZSpeed;
    float _maxZPos;

    public float Damping = 20.0f;

    public float StartHeightPercent = 0.1f;
    public float EndHeightPercent = 0.8f;

    // Use this for initialization
    void Awake()
    {
        _maxZPos = transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_currentlyDragging)
        {
            // Speed decays at the Damping rate per second, the same on short and long frames.
            _currentZSpeed = _currentZSpeed * Mathf.Exp(-Damping * Time.deltaTime);
            // Below 0.01 the speed snaps to zero so the coasting stops.
            if(Mathf.Abs(_currentZSpeed) < 0.01f)
            {
                _currentZSpeed = 0.0f;
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Min(_maxZPos,transform.position.z + (_currentZSpeed * Time.deltaTime)));
            }

            if (Input.GetMouseButtonDown(0))
            {
                // A drag starts only inside the band from 10% to 80% of the screen height,
                // measured from the bottom.
                if (Input.mousePosition.y > Screen.height * StartHeightPercent)
                {
                    if (Input.mousePosition.y < Screen.height * EndHeightPercent)
                    {
                        _currentlyDragging = true;

                        _startDragScreenPos = Input.mousePosition;
                        _startDragZPos = transform.position.z;
                        _currentZSpeed = 0.0f;
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                Vector2 deltaPos = (Vector2)Input.mousePosition - _startDragScreenPos;
                float prevZ = transform.position.z;


                // The position is absolute from the drag start: moving 100 pixels right moves z by
                // 1 unit, capped at the start z.
                transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Min(_maxZPos,_startDragZPos + deltaPos.x * 0.01f));

                // Per-frame velocity is kept for coasting after release; a zero-length frame keeps
                // the previous speed instead of dividing by zero.
                _currentZSpeed = Time.deltaTime > 0 ? (transform.position.z - prevZ) / Time.deltaTime : _currentZSpeed;
            }
            else
            {
                _currentlyDragging = false;
            }
        }

    }
}
