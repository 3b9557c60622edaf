/*
 * Shows three signed values as three pairs of bars, so bars needs six entries. All widths reset to
 * zero first; a negative value widens the first bar of its pair and a positive one the second.
 * Example: SetData(-0.5, 0, 2) sets bars[0] to 0.5 and bars[5] to 2, leaving the rest at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomInfo : MonoBehaviour
{

    public RectTransform[] bars;

    public void SetData(float _data1,float _data2,float _data3)
    {
        foreach (RectTransform r in bars)
        {
            r.sizeDelta = new Vector2(0, 0.2f);
        }
        if (_data1 < 0)
        {
            bars[0].sizeDelta = new Vector2(-_data1, 0.2f);
        }
        if (_data1 > 0)
        {
            bars[1].sizeDelta = new Vector2(_data1, 0.2f);
        }
        if (_data2 < 0)
        {
            bars[2].sizeDelta = new Vector2(-_data2, 0.2f);
        }
        if (_data2 > 0)
        {
            bars[3].sizeDelta = new Vector2(_data2, 0.2f);
        }
        if (_data3 < 0)
        {
            bars[4].sizeDelta = new Vector2(-_data3, 0.2f);
        }
        if (_data3 > 0)
        {
            bars[5].sizeDelta = new Vector2(_data3, 0.2f);
        }

    }

}
