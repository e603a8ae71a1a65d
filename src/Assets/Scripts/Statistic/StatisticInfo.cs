/*
 * Keeps kill counts and stage time as static totals shared by the whole game. TempStatisticInfo
 * holds pending enemy kills, which Statistic.Save adds into StatisticInfo.EnemyKills before
 * zeroing them.
 */
using System;

namespace Assets.Scripts.Statistic
{
	public static class StatisticInfo
	{
        public static int EnemyKills { get; set; }

        public static int FlintKills { get; set; }

        public static TimeSpan StageTime { get; set; }

		public static void Reset()
        {
            EnemyKills = 0;
            FlintKills = 0;
            StageTime = TimeSpan.Zero;
        }
	}

    public static class TempStatisticInfo
    {
        public static int EnemyKills { get; set; }

        public static void Reset()
        {
            EnemyKills = 0;
        }
    }
}
