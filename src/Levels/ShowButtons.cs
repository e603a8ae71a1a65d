/*
 * Loads the saved game file from streaming assets and reads its Levels entry as a LevelInfo list.
 */
using System.Collections.Generic;
using Statistic;
using UnityEngine;

namespace Levels
{
	public class ShowButtons
	{
		private string fileName = "game";
		// Use this for initialization
		private void Start () {
			var data = SaveData.Load(Application.streamingAssetsPath + @"\" + fileName + ".uml");
			var levels = data["Levels"] as List<LevelInfo>;
		}
	}
}
