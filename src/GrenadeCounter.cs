/*
 * Counter display for remaining grenades that delegates the text update to BaseCounter.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrenadeCounter : BaseCounter
{
    public void SetGrenadesLeft(int left)
    {
        SetTextLeft(left);
    }
}
