/*
 * On mouse release, sends OnClick to this object's components, and nothing fails if none handle
 * it.
 */
using UnityEngine;

namespace I2.Loc
{
    public class SimpleButton : MonoBehaviour
    {
        public void OnMouseUp()
        {
            gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
