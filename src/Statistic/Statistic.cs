/*
 * Static game-wide state for the current level and difficulty. It scales amounts by difficulty,
 * rates a finished stage with a letter from its kill counts, folds pending kills into the totals,
 * and records the level to resume through SaveDataRepository. _levelId is set by InitLevel,
 * SaveCurrentLevel or SaveNextLevel, and SaveNextLevel reads it to find the following scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Statistic;
using Statistic.DataStorage;
using UnityEngine.SceneManagement;
using Utils.LoadingScreen;

namespace Statistic
{
	public static class Statistic
	{
		private static string _levelId;

		public static Manager.DifficultyLevel Difficulty { get; set; }

		public static float GetAmountFactor()
		{
			switch (Difficulty)
			{
			case Manager.DifficultyLevel.Easy:
				return 1.5f;
			case Manager.DifficultyLevel.Normal:
				return 1f;
			case Manager.DifficultyLevel.Hard:
				return 0.5f;
			default:
				throw new ArgumentException();
			}
		}

		public static string CurrentLevel
		{
			get { return _levelId; }
		}

		public static bool FreezeStat { get; set; }

		public static void InitLevel(string levelId)
		{
			_levelId = levelId;
		}

		internal static string GetRank()
		{
			// Both counts get 1 added, so zero Flint kills cannot divide by zero. The division is
			// integer: 29 enemy kills and 1 Flint kill give 30 / 2 = 15, which is a C.
			int mark = (StatisticInfo.EnemyKills + 1) / (StatisticInfo.FlintKills + 1);
			var intervals = new List<PointInterval>()
			{
				new PointInterval(){Litera = "A", Maximum = 990000, Minimum = 50},
				new PointInterval(){Litera = "B", Maximum = 49, Minimum = 29},
				new PointInterval(){Litera = "C", Maximum = 28, Minimum = 14},
				new PointInterval(){Litera = "D", Maximum = 13, Minimum = 0}
			};

			// Any enemy kill with no Flint kills ranks S before the intervals are checked.
			if (StatisticInfo.FlintKills == 0 && StatisticInfo.EnemyKills > 0)
			{
				return "S";
			}

			foreach (var interval in intervals)
			{
				// Minimum and Maximum are both inclusive, so the intervals meet with no gap.
				if (interval.Minimum <= mark && interval.Maximum >= mark)
				{
					return interval.Litera;
				}
			}

			// A mark that matches no interval gets the first letter, A.
			return intervals.First().Litera;
		}

		public static void Save()
		{
			// Pending enemy kills move into the totals and are zeroed, so a second Save does not
			// count them again.
			StatisticInfo.EnemyKills += TempStatisticInfo.EnemyKills;
			TempStatisticInfo.EnemyKills = 0;
			Achievments.AchievmentRepository.SaveStat();
		}

		public static void SaveNextLevel(string nextLevel = null)
		{
			ISaveDataRepository repository = new SaveDataRepository();
			if (_levelId == "level-flying" && StatisticInfo.FlintKills == 0)
			{
				Achievments.Achievment.Complete(Achievments.AchievmentType.FlyWithoutDead);
			}

			// With no name given, the next scene is the one after the current level's index in
			// LoadingScreen.GetScenes(). Otherwise the named level's index is stored. Either way,
			// _levelId then becomes the saved level.
			if (string.IsNullOrEmpty(nextLevel))
			{
				var index = LoadingScreen.FindLevelByName(_levelId);
				int nextLvlIndex = index + 1;
				nextLevel = LoadingScreen.GetScenes()[nextLvlIndex];
				repository.Save(new LevelInfo
				{
					Id = nextLevel,
					Index = nextLvlIndex
				});
			}
			else
			{
				var index = LoadingScreen.FindLevelByName(nextLevel);
				repository.Save(new LevelInfo
				{
					Id = nextLevel,
					Index = index
				});
			}

            _levelId = nextLevel;
		}

		public static void SaveCurrentLevel()
		{
			var currentSceneName = SceneManager.GetActiveScene().name;
			ISaveDataRepository repository = new SaveDataRepository();
			var index = LoadingScreen.FindLevelByName(currentSceneName);
			_levelId = currentSceneName;

			repository.Save(new LevelInfo
			{
				Id = _levelId,
				Index = index
			});
		}

		public static void Reset()
		{
            if (!FreezeStat)
            {
                StatisticInfo.Reset();
                TempStatisticInfo.Reset();
            }

            // A frozen stat survives only one Reset, because the flag is cleared whether or not
            // the totals were kept.
            FreezeStat = false;
		}
	}

	internal class PointInterval
	{
		internal string Litera { get; set; }

		internal int Minimum { get; set; }

		internal int Maximum { get; set; }
	}
}
