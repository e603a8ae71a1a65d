using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireballScript : MonoBehaviour {

    private Dictionary<int, PolygonCollider2D> spriteColliders = new Dictionary<int, PolygonCollider2D>();

    /// <summary>
    /// Called per animation frame. The first call for a frame adds a trigger collider for it; later
    /// calls enable it and disable lower frame numbers.
    /// </summary>
    public void AddCollider(int frame)
    {
        if (this.spriteColliders.ContainsKey(frame))
        {
            for (int i = 0; i < frame; i++)
            {
                this.spriteColliders[i].enabled = false;
            }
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
