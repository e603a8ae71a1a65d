/*
 * Danger indicator that reports whether its trigger has touched a collider on the "main" or
 * "blastedobjects" layer, ignoring objects tagged PlayerBullet. Entering such a collider sets the
 * flag and raises OnDanger on the change from safe to danger. Update clears the flag every 0.1 s,
 * so danger lasts only briefly after the last contact event. Decision makers poll IsInDanger.
 */
using System;
using UnityEngine;

public class WallIndicator: MonoBehaviour, IDangerIndicator
{
    public LayerMask WhatIsFloor;

    private bool _isInDanger;
    public bool IsInDanger
    {
        get { return _isInDanger; }
    }

    public event System.EventHandler OnDanger;
    
    private void OnTriggerEnter2D(Collider2D obj)
    {
        RefreshDangerous(obj);
    }

    private void RefreshDangerous(Collider2D obj)
    {
        if (obj.CompareTag("PlayerBullet"))
            return;

        // Any other layer entering the trigger clears the flag.
        var currentDangerous = obj.gameObject.layer == LayerMask.NameToLayer("main") ||
                               obj.gameObject.layer == LayerMask.NameToLayer("blastedobjects");

        if (_isInDanger != currentDangerous && currentDangerous)
        {
            if (OnDanger!=null) 
                OnDanger.Invoke(this, EventArgs.Empty);
        }
            

        _isInDanger = currentDangerous;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Stays true only if it was already true and the leaving object is on neither danger
        // layer.
        var currentDangerous = _isInDanger && !(other.gameObject.layer == LayerMask.NameToLayer("main") ||
                               other.gameObject.layer == LayerMask.NameToLayer("blastedobjects"));

        if (_isInDanger != currentDangerous && currentDangerous)
        {
            if (OnDanger != null)
                OnDanger.Invoke(this, EventArgs.Empty);
        }

        _isInDanger = currentDangerous;
    }

    private float _timer;
    private void Update()
    {
        _timer += Time.deltaTime;

        // OnTriggerEnter2D fires only on entry, so an object that stays in contact counts as
        // danger for at most 0.1 s.
        if (_timer >= 0.1f)
        {
            _timer = 0.0f;
            _isInDanger = false;
        }
    }
}
