using DG.Tweening;
using UnityEngine;
using Player;

/// <summary>
///  Класс для управления активными зонами урона.
/// </summary>
public class ActivateDamage : MonoBehaviour
{
    private bool _active;
    private Sequence _window;

    /// <summary>
    /// Damage stays on for a window of about 0.1 seconds after the call; calling again during that
    /// window starts a fresh sequence and kills the earlier one.
    /// </summary>
    internal void Shot()
    {
        _active = true;
        if (_window != null) _window.Kill();
        _window = DOTween.Sequence()
            .SetAutoKill(true)
            .OnPlay(() =>
            {
                _active = true;
            })
            .SetDelay(0.1f)
            .OnComplete(Stop);
    }

    private void Stop()
    {
        _active = false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Both Enter and Stay check the flag, so a player who is already inside the zone when it
        // turns on also gets hit.
        if (!_active) return;
        if (collision.gameObject.tag == "Player")
        {
            PlayerHealth hp = collision.gameObject.GetComponent<PlayerHealth>();
            hp.Falling();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!_active) return;
        if (collision.gameObject.tag == "Player")
        {
            PlayerHealth hp = collision.gameObject.GetComponent<PlayerHealth>();
            hp.Falling();
        }
    }
}
