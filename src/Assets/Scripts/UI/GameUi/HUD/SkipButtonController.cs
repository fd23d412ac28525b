/*
 * Holds references to a skip button's money icon and price label.
 */
using UnityEngine;

public class SkipButtonController : MonoBehaviour
{
    public UISprite MoneyIcon;
    public UILabel SkipPriceLabel;
}
