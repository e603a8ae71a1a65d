/*
 * Level-select button that shows its sprite in a shared preview and shows lock and overlay images
 * only when IsActive is false. When IsActive is true, it also shows the scene's LevelStart and
 * passes it this level's number.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils.LoadingScreen;

namespace Levels
{
    public class LevelButton : MonoBehaviour
    {
        public Button CurrentButton;
        public string LevelName;

        public int LevelNo;

        public Sprite SourceImage;
        public GameObject LockImage;
        public GameObject PlaceToInsertImage;
        public GameObject OverlayImage;

        public bool IsActive;

        private LevelStart _levelStart;

        // Use this for initialization
        void Awake()
        {
            var button = CurrentButton.GetComponent<Button>();
            button.onClick.AddListener(TaskOnClick);
            // FindObjectOfType skips inactive objects, so LevelStart must be active when this
            // Awake runs.
            _levelStart = FindObjectOfType<LevelStart>();
            // Replaces any inspector value, so LevelName decides the number.
            LevelNo = LoadingScreen.FindLevelByName(LevelName);
        }

        public void TaskOnClick()
        {
            PlaceToInsertImage.GetComponent<Image>().sprite = SourceImage;

            LockImage.SetActive(!IsActive);
            OverlayImage.SetActive(!IsActive);

            _levelStart.gameObject.SetActive(IsActive);
            if (IsActive)
            {
                _levelStart.SetLevel(LevelNo);
            }
        }
    }
}
