using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireballScript : MonoBehaviour {

    private Dictionary<int, PolygonCollider2D> spriteColliders = new Dictionary<int, PolygonCollider2D>();

    /// <summary>
    /// Called per animation frame. The first call for a frame adds a trigger collider for it; later
    /// calls enable it. The colliders of all other frames are disabled.
    /// </summary>
    public void AddCollider(int frame)
    {
        foreach (var frameCollider in this.spriteColliders.Values)
        {
            frameCollider.enabled = false;
        }
        if (this.spriteColliders.ContainsKey(frame))
        {
            this.spriteColliders[frame].enabled = true;
        }
        else
        {
            var spriteCollider = gameObject.AddComponent<PolygonCollider2D>();
            spriteCollider.isTrigger = true;
            spriteColliders.Add(frame, spriteCollider);
        }
    }

    IEnumerator AddSpriteCollider(int frame)
    {
        var spriteCollider = gameObject.AddComponent<PolygonCollider2D>();
        spriteCollider.isTrigger = true;
        spriteColliders.Add(frame, spriteCollider);

        yield return new WaitForEndOfFrame();
    }
}
