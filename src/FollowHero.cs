using UnityEngine;

/// <summary>
/// Keeps this object's x at the player's x minus Difference every frame and leaves y alone. For
/// example, a player at 20 with Difference 5 gives 15.
/// </summary>
public class FollowHero : MonoBehaviour
{
    public int Difference;

    void Update()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        var position = player.transform.position.x - Difference;
        transform.position = new Vector2(position, transform.position.y);
    }

}
