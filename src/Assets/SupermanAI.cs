/*
 * Drives the Superman boss by running attack plugins in a set order. Start maps each attack to a
 * call that stores the matching plugin component as the current action and executes it. That map
 * and the order JustGo, Lazer, Kamikaze, StayAndShoot go to a BossSequenceAction. IsVulnerable
 * holds only while the current action is a StayAndShootPlugin that reports itself vulnerable.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Enemy;
using Enemy.Bosses;
using Assets.Scripts.Enemy.Bosses;
using Enemy.Bosses.superman.Plugins;
using Assets.Scripts.Interfaces;
using Zenject;
using UnityEngine;

namespace Assets
{
[RequireComponent(typeof(IHealth))]
public class SupermanAI : MonoBehaviour, IBossAI
{

	public string BossName
	{
		get
		{
			return "Superman";
		}
	}

	/// <summary>
	/// Says current state is vulnerable or not
	/// if it's vulnerable - enemy can take damage
	/// </summary>
	public bool IsVulnerable
	{
		get
		{
			return _currentAction is StayAndShootPlugin && ((StayAndShootPlugin)_currentAction).IsVulnerable;
		}
	}

	
	float _lastTime;
	int _counter;
	IHealth _bossHealth;
	INextAction _actions;
	[Inject] IDistanceMeter _distanceMeter;
	BasePlugin _currentAction;
	int _lastTrigger = 1;
	

	void Start()
	{
		_lastTime = Time.time;
		_bossHealth = GetComponent<IHealth>();
		_actions = new BossSequenceAction<SupermanAttack>(new Dictionary<SupermanAttack, Action<SupermanAttack>>{{ SupermanAttack.JustGo, type =>
			{ 
				Execute(GetComponent<JustGoPlugin>());
			}}, 
		{SupermanAttack.Lazer, type => 
			{
				Execute(GetComponent<LazerPlugin>());
			}},
		{SupermanAttack.Kamikaze, type => 
			{
				Execute(GetComponent<KamikazePlugin>());
			}},
		{SupermanAttack.StayAndShoot, type => 
			{
				Execute(GetComponent<StayAndShootPlugin>());
			}}}, 
		new List<SupermanAttack> {SupermanAttack.JustGo, SupermanAttack.Lazer, SupermanAttack.Kamikaze, SupermanAttack.StayAndShoot});
	}


	private void Update()
	{
		if(Dialogs.Controller.IsActive)
			return;
		
		var isExecuting = _currentAction && _currentAction.InAction;
		// Random.Range with int arguments excludes the upper bound, so this interval is always 2
		// seconds. _lastTime resets only when an action starts, so after 2 seconds the check
		// repeats each frame until the running action ends.
		if(Time.time - _lastTime >= UnityEngine.Random.Range(2, 3))
		{ 
			if(_bossHealth.IsDead || isExecuting)
				return;
			_actions.ExecuteNextAction();
			_lastTime = Time.time;
		}
	}

	private float GetDistance()
	{
		return _distanceMeter.GetDistance(transform);
	}

	public void Execute(BasePlugin plugin)
	{
		_currentAction = plugin;
		plugin.Execute();
	}

	public void SetDefaultAnimatorValue()
	{
	}
}
}
