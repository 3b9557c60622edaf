/*
 * Holds a room price and its dollar label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RoomPriceTag : MonoBehaviour
{
    public int price = 200;

    public Text text_priceTag;

    public Action<int> OnPriceChanged = delegate { };

    /// <summary>
    /// Changes the price by an offset and raises OnPriceChanged.
    /// </summary>
    public void ChangePrice(int _changeAmount)
    {
        price += _changeAmount;
        text_priceTag.text = "$" + price;
        OnPriceChanged(price);
    }

    /// <summary>
    /// Sets the price without raising OnPriceChanged.
    /// </summary>
    public void SetPrice(int _price)
    {
        price = _price;
        text_priceTag.text = "$" + price;
    }

}
