using UnityEngine;

public class CheckPlayerHit : StateMachineBehaviour
{
    public AudioClip WhenPlayerGotAssKicked;

    GameObject _boss;

    PolygonCollider2D _bossButt;

    private bool _hasCollidedWithPlayer;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _boss = animator.gameObject;
        _hasCollidedWithPlayer = false;
        // Found by object name on every state entry; renaming that object breaks the lookup.
        _bossButt = GameObject.Find("[BoundingBox]hit_butt").GetComponent<PolygonCollider2D>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The butt collider turns on for the last fifth of the state; touching the player then
        // counts as a hit.
        if (stateInfo.normalizedTime >= 0.8f)
        {
            if (_bossButt != null)
            {
                _bossButt.enabled = true;
                _hasCollidedWithPlayer |= _bossButt.IsTouchingLayers(1 << LayerMask.NameToLayer("player"));
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_hasCollidedWithPlayer)
        {
            AudioSource.PlayClipAtPoint(WhenPlayerGotAssKicked, _boss.transform.position);
        }

        // Turned off on exit, so the hitbox is live only inside this state.
        _bossButt.enabled = false;
    }
}
