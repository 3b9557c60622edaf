/*
 * Displays a room's cleanliness and condition as bars scaled along x, and an optional
 * remaining-time label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomStats : MonoBehaviour
{
    public RectTransform[] bars;
    public Text RemainingTimeText;
    // Use this for initialization
    void Start()
    {

    }

    public void HideRemainingTime()
    {
        RemainingTimeText.gameObject.SetActive(false);
    }
    public void SetRemainingTime(float remainingTime)
    {
        RemainingTimeText.gameObject.SetActive(true);
        // Formatted as hours:minutes modulo 24: 2.5 shows 02:30, and 26 shows 02:00.
        RemainingTimeText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(remainingTime % 24.0f), Mathf.FloorToInt((remainingTime % 1.0f) * 60.0f));
    }

    public void SetRoomState(float _cleanliness, float _condition)
    {
        bars[0].localScale = new Vector3(_cleanliness,1,1);
        bars[1].localScale = new Vector3(_condition, 1, 1);
    }
}
