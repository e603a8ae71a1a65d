using Assets.Scripts.Enemy;
using UnityEngine;

// Old-style wave: the hero entering the trigger activates its points once; SetDefaultState
// rewinds it for a retry.
public class WaveStart : MonoBehaviour
{
    public ActivatingObject[] Points;

    private bool _started;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (_started || !col.gameObject.CompareTag("Player"))
        {
            return;
        }

        _started = true;
        foreach (var point in Points)
        {
            point.Activate();
        }
    }

    public void SetDefaultState()
    {
        _started = false;
        foreach (var point in Points)
        {
            point.Reset();
        }
    }
}
