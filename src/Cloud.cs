using UnityEngine;

/// <summary>
/// Scrolls a cloud to the left and wraps it to the right edge of the sky collider once it has fully
/// left the collider.
/// </summary>
public class Cloud : MonoBehaviour
{
    public float speed = 0.001f;
    public BoxCollider2D parentColider;
    Renderer renderer;

    // Start is called before the first frame update
    void Start()
    {
        renderer = gameObject.GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is applied per frame, not scaled by deltaTime, so drift depends on the frame rate.
        transform.Translate(Vector3.left * speed);
        Vector3 objectSize = renderer.bounds.size;
        // Wraps once the cloud's x position plus its width is past the left half-width. For
        // example, with a 20-wide sky and a 3-wide cloud, it wraps when x < -13.
        if(transform.localPosition.x + objectSize.x < -(parentColider.size.x / 2))
        {
            transform.localPosition = new Vector3(parentColider.size.x / 2, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
