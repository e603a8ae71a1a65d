/*
 * Moves a content window one unit vertically per click, down for BottomToTop and up otherwise,
 * keeping its world y between 0 and MaxDown.
 */
using UnityEngine.UI;
using UnityEngine;


namespace Levels
{
    public class DirectionButton : MonoBehaviour
    {
        public Scrollbar.Direction Direction;
        public RectTransform ContentWindow;
        public float MaxDown = 367.0f;
        public float MinDown = 40.0f;
        
        private void Awake()
        {
            var button = GetComponent<Button>();
            button.onClick.AddListener(TaskOnClick);
        }

        void TaskOnClick()
        {
            // For example, y 10 with BottomToTop gives 9, and y 367 moving up stays clamped at
            // MaxDown 367.
            var newPos = ContentWindow.position.y + (Direction == Scrollbar.Direction.BottomToTop ? -1 : 1);
            if (newPos < 0)
            {
                newPos = 0;
            }
            if (newPos > MaxDown)
            {
                newPos = MaxDown;
            }

            ContentWindow.position = new Vector3(ContentWindow.position.x, newPos);
        }
    }
}
