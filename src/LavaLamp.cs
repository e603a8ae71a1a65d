/*
 * Passes lamptype to the animator's "LampType" integer once at start.
 */
using UnityEngine;

public class LavaLamp : MonoBehaviour {
    public Animator animator;
    public int lamptype;

	// Use this for initialization
	void Start () {
        animator.SetInteger("LampType", lamptype);
    }
}
