/*
 * Inspector-set bullet and flash offsets for up, down and horizontal aim, held as plain
 * MonoBehaviour fields.
 */
using UnityEngine;

public class GenericOffset : MonoBehaviour
{
    public Vector2 TopDimension;

    public Vector2 BottomDimension;

    public Vector2 HorizontalDimension;


    public Vector2 FlashTopDimension;

    public Vector2 FlashBottomDimension;

    public Vector2 FlashHorizontalDimension;
}
