/*
 * Runs boss actions in the fixed order of the sequence list, looking each key up in the action
 * dictionary, and starts over after the last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses
{
  public class BossSequenceAction<T> : INextAction
  {
    private readonly Dictionary<T, Action<T>> _actions;
    private readonly List<T> _sequence;
    private const int COUNTER_MAX = 2;
    private int _counter;
    private int _lastTrigger = 1;

    public BossSequenceAction(Dictionary<T, Action<T>> actions, List<T> sequence)
    {
      _actions = actions;
      _sequence = sequence;
    }

    public void ExecuteNextAction()
    {
      // The wrap check comes before indexing, so the counter returns to 0 on the call after the
      // last element. An empty sequence makes the indexing throw.
      if (_counter >= _sequence.Count)
      {
        _counter = 0;
      }

      var action = _sequence[_counter];
      _actions[action].Invoke(action);
      _counter++;
    }
  }
}
