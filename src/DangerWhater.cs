/*
 * A trigger zone that damages any collider carrying an IHealth component. It deals demage once on
 * entry, then again while the collider stays, at most once every demagePause seconds.
 */
using Assets.Scripts.Interfaces;
using UnityEngine;

public class DangerWhater : MonoBehaviour
{
    private float _timer;
    private float _damageTimer;

    public float demage = 10f;
    public float demagePause = 0.5f;

    private void Start()
    {
    }

    private void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var health = other.GetComponent<IHealth>();
        if (health != null)
        {
            health.TakeDamage(demage, DeathType.NotSet);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // A single timer serves every collider inside the zone and advances on each stay call, so
        // two bodies inside make it fill faster.
        _damageTimer += Time.deltaTime;
        var health = other.GetComponent<IHealth>();

        if (health != null && _damageTimer >= demagePause)
        {
            _damageTimer = 0f;
            health.TakeDamage(demage, DeathType.NotSet);
        }
    }
}
