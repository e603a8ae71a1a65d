/*
 * Hurts any IHealth that enters or stays in its trigger while the volcano is active. A shape
 * volcano toggles its child particle system every volcanoPause seconds and counts as active only
 * while that system is playing; any other volcano is always active.
 */
using Assets.Scripts.Interfaces;
using UnityEngine;

public class Volcano : MonoBehaviour
{
    public bool isShapeVolcano;                                       
    public float demage = 0.01f;
    public int volcanoPause = 2;
    public float demagePause = 0.5f;  

    private float _timer;
    private float _damageTimer;
    private ParticleSystem _volcanoShape;

    void Start()
    {
        if (isShapeVolcano)
        {
            _volcanoShape = gameObject.GetComponentInChildren<ParticleSystem>();
        }
    }

    void Update()
    {
        if (!isShapeVolcano)
        {
            return;
        }
        
        _timer += Time.deltaTime;

        if (_timer >= volcanoPause)
        {
            if (IsVolcanoActive())
            {
                _volcanoShape.Stop(true);
            }
            else
            {
                _volcanoShape.Play(true);
            }

            _timer = 0;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var health = other.GetComponent<IHealth>();
        if (health != null && IsVolcanoActive())
        {
            health.TakeDamage(demage, DeathType.Fire);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // _damageTimer is shared by all colliders in the trigger and advances once per collider
        // per physics step, so two bodies inside fill it twice as fast.
        _damageTimer += Time.deltaTime;
        var health = other.GetComponent<IHealth>();
        
        if (health != null && _damageTimer >= demagePause && IsVolcanoActive())
        {
            _damageTimer = 0;
            health.TakeDamage(demage, DeathType.NotSet);
        }
    }

    private bool IsVolcanoActive()
    {
        // A shape volcano without a child ParticleSystem is never active.
        return !isShapeVolcano || (_volcanoShape != null && !_volcanoShape.isStopped);
    }
}
