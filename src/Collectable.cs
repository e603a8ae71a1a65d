/*
 * Pickup that, spawned at or above y=0, is launched once with a random upward force, then fades
 * out and destroys itself after fadeTime seconds. Below y=0 it stays still without gravity and
 * never expires. Touching a Player-tagged collider raises OnCollection and removes it.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Collectable : MonoBehaviour
{
    public delegate void Collect();

    public AudioClip collectSound;
    private bool useForce;

    public float fadeTime = 5f;
    public float initForce = 250f;
    private SpriteRenderer _sr;

    public event Collect OnCollection;

    private void Start()
    {
        if (transform.position.y < 0f)
        {
            GetComponent<Rigidbody>().useGravity = false;
        }
        else
        {
            GetComponent<Rigidbody>().useGravity = true;
            useForce = true;
        }
        _sr = GetComponent<SpriteRenderer>();
    }


    private void Update()
    {
        if (GetComponent<Rigidbody>().useGravity)
        {
            // Once expired, counting stops so Destroy is not requested again before the object is
            // gone.
            if (fadeTime < 0f)
            {
                return;
            }

            fadeTime -= Time.deltaTime;
            if (fadeTime < 0f)
            {
                Destroy(gameObject);
            }
            if (fadeTime < 0.5f)
            {
                // In the last half second alpha becomes fadeTime*2; with 0.25 s left, alpha is
                // 0.5.
                _sr.color = new Color(_sr.color.r, _sr.color.g, _sr.color.b, fadeTime * 2f);
            }

        }

    }

    private void FixedUpdate()
    {
        if (useForce)
        {
            Vector3 rollocity = Random.onUnitSphere;
            // Forcing y to 2 before normalising keeps the push mostly upward whatever the random
            // direction.
            rollocity.y = 2;
            rollocity.Normalize();
            GetComponent<Rigidbody>().AddForce(rollocity * initForce);

            useForce = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (OnCollection != null) OnCollection();

            Destroy(gameObject);
        }
    }
}
