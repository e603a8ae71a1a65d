using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    // The hero's health bar: an Image filled by the share of health left.
    [RequireComponent(typeof(Image))]
    public class heathbar : MonoBehaviour
    {
        public float fillAmmount
        {
            get { return GetComponent<Image>().fillAmount; }
            set { GetComponent<Image>().fillAmount = value; }
        }
    }
}
