/*
 * Plays a destroy sound on start. After MassPause seconds it makes the body dynamic under gravity.
 * Half a second after that it plays the ground sound and, every frame, reports whether the
 * GroundCheck circle of radius 0.2 touches ground to the Animator's groundtouch flag.
 */
using UnityEngine;
using Utils;

public class ShitDeath:MonoBehaviour
{
  public Animator Animator;
  public AudioClip DestroyAudio;
  public AudioClip reachGroundSound;

  public Transform GroundCheck;
  public LayerMask WhatIsGround;
  private float groundRadius = 0.2f;
  private bool _withMass;
  public float MassPause = 1f;

  void Start()
  {
    // This overwrites any Animator set in the inspector. The parent search also includes this
    // object itself.
    Animator = GetComponentInParent<Animator>();
    Invoke("SetMass", MassPause);

    if (DestroyAudio != null)
    {
      Sound.PlayClipAt(DestroyAudio, transform.position);
    }
  }

  void Update()
  {
    // Ground checks wait for SetReadyToDestroy, so the flag stays untouched until 0.5 seconds
    // after the body gets mass.
    if (!_withMass)
    {
      return;
    }
    
    var  isGrounded = Physics2D.OverlapCircle(GroundCheck.position, groundRadius, WhatIsGround);    
    Animator.SetBool("groundtouch", isGrounded);
    
  }

  private void SetMass()
  {
    GetComponent<Rigidbody2D>().gravityScale = 1f;
    GetComponent<Rigidbody2D>().isKinematic = false;
    this.Invoke("SetReadyToDestroy", 0.5f);
  }

  private void SetReadyToDestroy()
  {
    _withMass = true;
    if (reachGroundSound != null)
    {
      Sound.PlayClipAt(reachGroundSound, transform.position);
    }
  }
}
