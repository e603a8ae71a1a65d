/*
 * Opens a level through the loading screen: the first level, or, when IsNew is false and save data
 * holds levels, the level named by the last saved entry whose Id is non-null.
 */
using System.Linq;
using Statistic.DataStorage;
using UnityEngine;
using UnityEngine.UI;
using Utils.LoadingScreen;

namespace Levels.Actions
{
	public class StartNew : MonoBehaviour
	{
		public Button CurrentButton;
		public bool IsNew;

		// Use this for initialization
		void Start ()
		{
			var button = CurrentButton.GetComponent<Button>();
			button.onClick.AddListener(TaskOnClick);
		}

		public void TaskOnClick()
		{
			var no = LoadingScreen.FindLevelByName("level-1");
			if (!IsNew)
			{
				ISaveDataRepository repository = new SaveDataRepository();
				var data = repository.GetAll();
			    if (data.Levels.Any())
			    {
			        // Last with a predicate throws if no saved entry has a non-null Id.
			        no = LoadingScreen.FindLevelByName(data.Levels.Last(c => c.Id != null).Id);
				
			    }
			}
			LoadingScreen.Show(no);
		}
	}
}
