/*
 * Fills the sky object with cloudsNumber clouds once, in Start. Each cloud is a new child
 * GameObject with a randomly chosen sprite, a random position within the size of the sky's
 * BoxCollider2D, and a random speed. It also gets a Cloud component holding that collider and
 * speed, which it uses to drift and wrap.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudsController : MonoBehaviour
{
    
    public uint cloudsNumber = 10;
    public string sortingLayerName;
    public GameObject sky;
    public Sprite[] cloudImages;
    List<Cloud> clouds;
    BoxCollider2D boxCollider;

    // Start is called before the first frame update
    void Start()
    {
        boxCollider = sky.GetComponent<BoxCollider2D> ();
        Bounds bounds = boxCollider.bounds;

        for(int i = 0; i < cloudsNumber; i++)
        {
            // Positions are local to sky and centred on it: for a sky 20 units wide, x falls in
            // -10..10.
            float xRnd = Random.Range(-bounds.size.x / 2, bounds.size.x / 2);
            float yRnd = Random.Range(-bounds.size.y / 2, bounds.size.y / 2);

            float speed = Random.Range(0.0008f, 0.01f);
            AddCloudToSky(sky, xRnd, yRnd, speed);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void AddCloudToSky(GameObject sky, float x, float y, float speed)
    {
        GameObject go = new GameObject();
        go.transform.parent = sky.transform;
        go.layer = sky.layer;
        SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
        // Integer Random.Range excludes its upper bound, so the index stays in 0..Length-1. An
        // empty cloudImages array makes this indexing throw.
        spriteRenderer.sprite = cloudImages[Random.Range(0, cloudImages.Length)];
        spriteRenderer.transform.localPosition = new Vector3(x, y, 0);
        spriteRenderer.transform.localScale = new Vector3(1, 1, 1);
        spriteRenderer.sortingLayerName = sortingLayerName;
        Cloud cloud = go.AddComponent<Cloud>();
        cloud.parentColider = boxCollider;
        cloud.speed = speed;
    }
}
