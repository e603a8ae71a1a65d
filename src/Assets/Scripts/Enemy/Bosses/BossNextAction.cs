using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

namespace Assets.Scripts.Enemy.Bosses
{
  /// <summary>
  /// Picks actions at random, limiting repeats of the same index.
  /// </summary>
  public class BossNextAction<T> : INextAction
  {
    private readonly Dictionary<T, Action<T>> _actions;
    private const int COUNTER_MAX = 2;
    private int _counter;
    private int _lastTrigger = 1;

    public BossNextAction(Dictionary<T, Action<T>> actions)
    {
      _actions = actions;
    }

    public void ExecuteNextAction()
    {
      // The int overload of Random.Range excludes the upper bound, so every key, the last
      // included, can be drawn. With 3 actions the draw is 0, 1 or 2.
      var random = UnityEngine.Random.Range(0, _actions.Count);
      if (random == _lastTrigger)
      {
        _counter++;
        // On the second repeat the next index is taken instead, wrapping to 0 past the end.
        if (_counter >= COUNTER_MAX)
        {
          // Set to 1, not 0, so after a forced step one repeat of the new index counts toward the
          // limit.
          _counter = 1;
          random = _lastTrigger < _actions.Count - 1
            ? _lastTrigger + 1
            : 0;
        }
      }

      _lastTrigger = random;
      // Relies on the dictionary's enumeration order matching index order.
      var action = _actions.Keys.ElementAt(random);
      _actions[action].Invoke(action);
    }
  }
}
