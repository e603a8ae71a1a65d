/*
 * Runs a level around the player. LevelSetup, called from GameManager, builds the board parent,
 * finds or spawns the hero, gives it the initial weapons, and resets pause and statistic state.
 * Checkpoints feed SetCheckpointPosition and SaveLastWeaponState, which keep a respawn point and a
 * PlayerState snapshot. RespawnPlayer moves the player back to that point, restores the snapshot,
 * and resets enemies, waves, bonuses and other objects past the checkpoint. It re-targets the
 * camera after a delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bonuses;
using Assets.Scripts.Camera;
using Assets.Scripts.Effects;
using Assets.Scripts.Player;
using Assets.Scripts.Statistic;
using Assets.Scripts.Things;
using Assets.Scripts.Things.EnemyGenerator;
using Assets.Scripts.Things.Level4Bug;
using DG.Tweening;
using Enemy;
using Player;
using PlayerItems;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using Assets.Scripts.Manager;
using UnityEngine.SceneManagement;
using Achievments;

namespace Manager
{
    public class LevelManager : MonoBehaviour
	{
		public GameObject playerItem;
		public List<GameObject> InitialWeapons;
		public Transform PlayerTransform;

		
		public GameObject healthBarHero;

		public float VerticalCameraOffset;
		public float CameraUnstuckOffsetY;
		
		public float CameraRepositionTime;
		
		private Transform _boardHolder;
		/// <summary>
		/// Seeded from the StartPoint in Awake and changed afterwards only by
		/// SetCheckpointPosition; without a StartPoint it stays at (0, 0).
		/// </summary>
		private Vector2 _lastCheckPointPosition;
		private int _lastCheckPointIdx;

		/// <summary>
		/// Restored on respawn; filled by InitializeWeapon and overwritten by each
		/// SaveLastWeaponState.
		/// </summary>
		private PlayerState _lastPlayerState = new PlayerState();

		private void Awake()
		{
			StartPoint startPoint = FindObjectOfType<StartPoint>();
			if (startPoint)
			{
				_lastCheckPointPosition = startPoint.transform.position;
			}
		}
		

		private void Start()
		{
		    ProCamera2DTransitionsFX.Instance.TransitionEnter();
		    gameObject.AddComponent<AchievmentRepository>();
		}

		private void OnDestroy()
		{
            // Records how long the scene ran, taken when the manager is destroyed.
            StatisticInfo.StageTime =  TimeSpan.FromSeconds(Time.timeSinceLevelLoad);
		}

		/// <summary>
		/// Appends identifier to the instance name and parents it under the board; any
		/// CameraPositionChanger in the scene is reset on every spawn.
		/// </summary>
		public GameObject InitializeItem(GameObject enemyType, float x, float y, string identifier)
		{
			GameObject instance = Instantiate(enemyType, new Vector3(x, y), Quaternion.identity);
			instance.name += identifier;
			instance.transform.SetParent(_boardHolder);

		    var changer = FindObjectOfType<CameraPositionChanger>();
		    if (changer)
		    {
		        changer.Reset();
		    }
			return instance;
		} 

		/// <summary>
		/// Called from GameManager.Awake. The current level is saved to Statistic before Statistic
		/// is reset and given the saved difficulty.
		/// </summary>
		public void LevelSetup()
		{
		    // Kills every tween except those with the "tweenable" id.
		    DOTween.KillAll(false, "tweenable");
		    

			_boardHolder = new GameObject("Board").transform;

			var board = new GameObject("Board");
			board.tag = "board";
			_boardHolder = board.transform;

		 
			InitializePlayer();
		    Utils.Pause.ClearState();

            Statistic.Statistic.SaveCurrentLevel();
		    Statistic.Statistic.Reset();
		    Statistic.Statistic.Difficulty = LevelDifficulty.GetCurrent();
		}

	    /// <summary>
	    /// An existing Player-tagged object is reused. Otherwise the StartPoint creates the hero
	    /// while it is unused, and later spawns go to the last checkpoint. With no player and no
	    /// StartPoint it returns early, so weapons and camera target stay unset.
	    /// </summary>
	    private void InitializePlayer()
		{
            FindObjectOfType<CameraScript>().ClearCameraTarget();
			GameObject instance = GameObject.FindGameObjectWithTag("Player");

			if (!instance)
			{
			    Debug.Log("ClearCameraTarget");
				StartPoint startPoint = FindObjectOfType<StartPoint>();
				if (!startPoint)
				{
					return;
				}

				if (!startPoint.Used)
				{
					startPoint.CreateHero(playerItem, _boardHolder);
				}
				else
				{
					InitializeItem(playerItem, _lastCheckPointPosition.x, _lastCheckPointPosition.y, string.Empty);
				}
				
				// Looked up again by tag, so the spawned prefab must carry the Player tag.
				instance = GameObject.FindGameObjectWithTag("Player");
			}

			PlayerTransform = instance.transform;
			
			InitializeWeapon(instance, _lastPlayerState);
			FindObjectOfType<CameraScript>().SetCameraTarget(instance.transform);
		}

		/// <summary>
		/// Works on the InitialWeapons objects themselves. The first becomes active with 300 charge
		/// unless its bullets are infinite, and is recorded as the current weapon. The rest are
		/// emptied and deactivated, each object joins the player's ItemsList, and grenades are set
		/// to 3.
		/// </summary>
		private void InitializeWeapon(GameObject player, PlayerState currentState)
		{
			ItemsList itemsList = player.GetComponent<ItemsList>();

			for (int i = 0; i < InitialWeapons.Count; i++)
			{
				GameObject item = InitialWeapons[i];
				if (i == 0)
				{
					item.GetComponent<BaseWeapon>().IsActive = true;

					if (!item.GetComponent<BaseWeapon>().IsInfiniteBullets)
					{
						item.GetComponent<BaseWeapon>().Charge = 300;
					}
					
					currentState.Add(new WeaponState() { Count =  item.GetComponent<BaseWeapon>().Charge, WeaponType = item.GetComponent<BaseWeapon>().CurrentType });
					currentState.CurrentWeapon = item.GetComponent<BaseWeapon>().CurrentType;
				}
				else
				{
					item.GetComponent<BaseWeapon>().Charge = 0;
					item.GetComponent<BaseWeapon>().IsActive = false;
				}

				itemsList.Add(item);

				currentState.GrenadeCount = 3;
				player.GetComponent<HeroController>().GrenadesLeft = currentState.GrenadeCount;
			}
		}

		public void RespawnPlayer()
		{
            // Stops running tweens, keeping only those with the tweenable id.
            DOTween.KillAll(false, "tweenable");
			GameObject player = GameObject.FindGameObjectWithTag("Player");

			StartPoint startPoint = FindObjectOfType<StartPoint>();

			// Only a positive x counts as a checkpoint; with a stored position of (-4, 1), the
			// player goes to the StartPoint instead.
			if (_lastCheckPointPosition.x > 0)
			{
				player.transform.position = _lastCheckPointPosition;
			}
			else
			{
				player.transform.position = startPoint.transform.position;
			}

			player.transform.rotation = Quaternion.identity;

		    var waveStarts = FindObjectsOfType<WaveStart>();
			foreach (var waveStart in waveStarts)
			{
				// Waves strictly right of the checkpoint are reset; the error below is logged for
				// every WaveStart found, whether it is reset or not.
				if (waveStart.gameObject.transform.position.x > _lastCheckPointPosition.x)
				{
					Debug.Log("Wave Respawn: " + waveStart.gameObject.name);
					waveStart.SetDefaultState();
				}

                Debug.LogError("Используются волны старого образца!!!! Уровень "+ SceneManager.GetActiveScene().name);
			}

			var pointsActivators = FindObjectsOfType<RespawnPointsActivator>();
		    foreach (var pointActivator in pointsActivators)
		    {
		        // Example: with last index 2 at x = 50, an activator at x = 40 with CheckpointIdx
		        // 2 is still reset.
		        if (pointActivator.gameObject.transform.position.x > _lastCheckPointPosition.x || pointActivator.CheckpointIdx  >= _lastCheckPointIdx)
		        {
                    Debug.Log("point Respawn: " + pointActivator.gameObject.name);
                    pointActivator.SetDefaultState();
                }
		    }

            SetLastWeaponState(_lastPlayerState, player);
		    RespawningHoles();
		    DestroyEnemies();
		    DestroyMolotovAndFireballs();
		    ActivateBonuses();
		    RespawnFlyingLevel();
		    RespawnDestroyable();
		    ResetHintDisplay();
		    ResetStatistic();
            RespawnRocketPoint();

		    // An empty sequence used as a timer that calls CameraReposition after
		    // CameraRepositionTime seconds. It has no tweenable id, so a KillAll in a later
		    // RespawnPlayer cancels a pending one.
		    DOTween.Sequence().SetAutoKill(true)
		        .SetDelay(CameraRepositionTime)
		        .OnComplete(() => CameraReposition());
		}  

	    private void CameraReposition()
	    {
	        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
	        // Offsets within ±0.01 skip the instant move, and the player is only re-added as a
	        // target.
	        if (Math.Abs(CameraUnstuckOffsetY) > 0.01)
	        {
	            ProCamera2D.Instance.MoveCameraInstantlyToPosition(new Vector2(player.position.x, player.position.y + CameraUnstuckOffsetY));
	        }
	        ProCamera2D.Instance.AddCameraTarget(player);
	    }

		private void ResetStatistic()
		{
		    TempStatisticInfo.EnemyKills = 0;
		}

	    private void ResetHintDisplay()
		{
			var hints = FindObjectsOfType<HintDisplay>();
			foreach (var hint in hints)
			{
				hint.Reset();
			}
		}

		/// <summary>
		/// Every Destroyable Hat is reset; cars are respawned only when they lie right of the
		/// checkpoint.
		/// </summary>
		private void RespawnDestroyable()
		{			
			GameObject[] destroyables = GameObject.FindGameObjectsWithTag("Destroyable");
			foreach (GameObject destroyable in destroyables)
			{
				if (destroyable.GetComponent<Hat>())
				{
					destroyable.GetComponent<Hat>().Reset();
				}

				CarScript car = destroyable.GetComponent<CarScript>();

				if (car)
				{
					if (car.transform.position.x > _lastCheckPointPosition.x)
					{
						car.Respawn();
					}
				}
			}
		}

	    /// <summary>
	    /// Weapons with a stored count get that charge; weapons without one are emptied and
	    /// deactivated unless their bullets are infinite. The current weapon and the grenade and
	    /// Molotov counts then go to ItemsList, HeroController and the on-screen counters.
	    /// </summary>
	    private void SetLastWeaponState(PlayerState stateList, GameObject player)
	    {
            List<GameObject> playerWeapons = player.GetComponent<ItemsList>().WeaponList;

            foreach (var playerWeapon in playerWeapons)
	        {
	            var weapon = playerWeapon.GetComponent<BaseWeapon>();
	            int count = stateList.CountByType(weapon.CurrentType);
	            if (count > 0)
	            {
	                // Charge is zeroed before AddCharge applies the stored count.
	                weapon.Charge = 0;
	                weapon.AddCharge(count);
	            }
	            else
	            {
	                if (!weapon.IsInfiniteBullets)
	                {
	                    weapon.IsActive = false;
	                    weapon.Charge = 0;
	                }
	            }
	        }

            player.GetComponent<ItemsList>().SetCurrent(_lastPlayerState.CurrentWeapon);
		    player.GetComponent<HeroController>().GrenadesLeft = stateList.GrenadeCount;
		    player.GetComponent<HeroController>().MolotovLeft = stateList.MolotovCount;
            
		    FindObjectOfType<GrenadeCounter>().SetGrenadesLeft(stateList.GrenadeCount);
		    FindObjectOfType<MolotovCounter>().SetMolotovLeft(stateList.MolotovCount);
	    }

	    /// <summary>
	    /// Weapons at 0 charge are not recorded, so on the next respawn they are treated as having
	    /// no stored count.
	    /// </summary>
	    public void SaveLastWeaponState(GameObject player)
	    {
	        List<GameObject> playerWeapons = player.GetComponent<ItemsList>().WeaponList;
	        _lastPlayerState.ClearAll();
	        foreach (var playerWeapon in playerWeapons)
	        {
	            var weapon = playerWeapon.GetComponent<BaseWeapon>();
	            if (weapon.Charge > 0)
	            {
	                _lastPlayerState.Add(new WeaponState() { Count = weapon.Charge, WeaponType = weapon.CurrentType });
	            }
	        }

	        _lastPlayerState.CurrentWeapon = player.GetComponent<ItemsList>().CurrentWeapon.CurrentType;
	        _lastPlayerState.GrenadeCount = player.GetComponent<HeroController>().GrenadesLeft;
	        _lastPlayerState.MolotovCount = player.GetComponent<HeroController>().MolotovLeft;
	    }

		private void RespawnFlyingLevel()
		{
			FlyingLevel flyingLevel = gameObject.GetComponent<FlyingLevel>();
            
			if (flyingLevel)
			{
				flyingLevel.Reset();
			}
		    // FindObjectsOfTypeAll also finds inactive objects, so blasted items that were
		    // switched off are respawned too.
		    var melees = Resources.FindObjectsOfTypeAll<Things.BlastedObjects.TouchAndBlast>().ToList();
            melees.ForEach(item => item.Respawn());
        }

		private void RespawningHoles()
		{
		    var objects = Resources.FindObjectsOfTypeAll(typeof(Things.HoleColliderScript));
			foreach (IRespawning holeColliderScript in objects)
			{
			    holeColliderScript.Respawn();
			}
		}

		private void RespawnRocketPoint()
		{
		    var objects = Resources.FindObjectsOfTypeAll(typeof(Things.RocketPoint.RocketPoint));
			foreach (var rocketPoint in objects)
			{
                ((IRespawning)rocketPoint).Respawn();
            }
        }

        private void ActivateBonuses()
        {
		    // Includes inactive bonuses, which the condition below checks for.
		    var objects = Resources.FindObjectsOfTypeAll(typeof(BonusScript));
		    foreach (BonusScript bonusScript in objects)
		    {
		        Debug.Log("Bonus: " + bonusScript.name);
                // && binds tighter than ||. A bonus respawns if it is right of the checkpoint and
                // inactive, or if its CheckpointIdx is at least the last index; with last index 1,
                // a bonus with index 1 respawns wherever it is.
                if(bonusScript.transform.position.x > _lastCheckPointPosition.x && !bonusScript.gameObject.activeInHierarchy || _lastCheckPointIdx <= bonusScript.CheckpointIdx)
                {
                    Debug.Log("Bonus Respawn: " + bonusScript.name);
                    bonusScript.GetComponent<BonusScript>().Respawn();
                }
            }
        }

		/// <summary>
		/// Objects named boss in any letter case are skipped, and BlastedObject enemies are reset.
		/// Hat enemies are kept, and every other Enemy-tagged object is destroyed.
		/// </summary>
		private void DestroyEnemies()
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach (GameObject enemy in enemies)
			{
				if (enemy.name.ToLower() == "boss")
				{
					continue;
				}

				if (enemy.GetComponent<BlastedObject>())
				{
					enemy.GetComponent<BlastedObject>().Reset();
				}
				else if (enemy.GetComponent<Hat>())
				{
				}
				else
				{
					Destroy(enemy);
				}
			}
		}

		private void DestroyMolotovAndFireballs()
		{
			GameObject[] flames = GameObject.FindGameObjectsWithTag("colliderFireball");
			for (int i = 0; i < flames.Length; i++)
			{
				Destroy(flames[i]);
			}

			GameObject[] molotovBottles = GameObject.FindGameObjectsWithTag("Molotov");
			for (int i = 0; i < molotovBottles.Length; i++)
			{
				Destroy(molotovBottles[i]);
			}
		}

        /// <summary>
        /// Accepts a point further right or with a higher index. Example: with (10, 2) stored at
        /// index 1, (8, 3) at index 2 is taken. (12, 0) at index 0 is taken too and lowers the
        /// stored index to 0.
        /// </summary>
        public void SetCheckpointPosition(float positionX, float positionY, int checkpointIdx)
		{
			if (positionX > _lastCheckPointPosition.x || _lastCheckPointIdx < checkpointIdx)
			{
				_lastCheckPointPosition = new Vector2(positionX, positionY);
			    _lastCheckPointIdx = checkpointIdx;
			}
		}

		public void SaveStatistic()
		{
			Statistic.Statistic.Save();
	    }  
	}
}
