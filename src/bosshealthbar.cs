using UnityEngine;
using UnityEngine.UI;

// The boss's health bar: an Image filled by the share of health left.
[RequireComponent(typeof(Image))]
public class bosshealthbar : MonoBehaviour
{
    public float fillAmmount
    {
        get { return GetComponent<Image>().fillAmount; }
        set { GetComponent<Image>().fillAmount = value; }
    }
}
