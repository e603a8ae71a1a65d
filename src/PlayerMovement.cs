/*
 * Moves the character controller each frame by inputVelocity, which other code sets, times speed,
 * and feeds speed and facing to the animator. CanControl(false) stops all of this until it is
 * turned back on.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
  
	private CharacterController _cc;
	public float speed = 4f;
    [System.NonSerialized]
    public Vector3 rawInput = Vector3.zero;
    [System.NonSerialized]
    public Vector3 inputVelocity = Vector3.zero;
	private Animator anim;
	private bool canControl = true;

	// Use this for initialization
	void Start () {
		_cc = GetComponentInChildren<CharacterController> ();
	}

	void OnEnable () {
		GetAnimator(); 
	}

	void GetAnimator () {
		anim = GetComponentInChildren<Animator>();
	}

	// Update is called once per frame
	void Update () {
        if (!canControl){
            return;
        }

		// Looks the animator up again among the children if the cached one is inactive.
		if (!anim.isActiveAndEnabled) {
			GetAnimator ();
		}
        
        anim.SetFloat("Speed", inputVelocity.magnitude * speed);
        _cc.Move(inputVelocity * speed * Time.deltaTime);

        // Facing updates only for input longer than 0.1, so the last direction is kept while idle.
        if (rawInput.sqrMagnitude > 0.01f) {
            anim.SetFloat("DirX", rawInput.x);
            anim.SetFloat("DirY", rawInput.z);
        }
    }

    public void CanControl(bool yes){
        canControl = yes;
    }
}
