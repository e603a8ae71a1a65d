/*
 * Scrolls a set of boundary objects sideways at ScrollSpeed, moving them in steps every
 * flyingPause seconds and passing the first two boundaries' x positions to the camera script as
 * custom bounds. Scrolling waits while a dialog is active or the level is frozen, and the first
 * unblocked frame enables the camera's geometry boundaries component. Start records the initial
 * positions so Reset can restore them, and it subscribes the level to camera transitions.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Player;
using Assets.Scripts.Enemy;

public class FlyingLevel : ActivatingObject, IFreezable
{
    public GameObject[] Boundaries;
    public float ScrollSpeed;

    public float flyingPause = 0.2f;
    private float _timer;
    private bool _started;

    private List<Vector2> _positions = new List<Vector2>();
    private bool _freezed;

    void Start ()
    {
        for (int i = 0; i < Boundaries.Length; i++)
        {
            _positions.Add(Boundaries[i].transform.position);
        }

        Assets.Scripts.Camera.Transitions.Self.Subscribe(this);
    }
	
	void Update () 
    {
        // Returning before the timer update means time spent paused does not build up into a later
        // jump.
        if (Dialogs.Controller.IsActive || _freezed)
        {
            return;
        }

        if (!_started && !Dialogs.Controller.IsActive)
        {
            _started = true;

            Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DGeometryBoundaries>().enabled = true;
        }

        _timer += Time.deltaTime;

        if (_timer >= flyingPause)
        {
            // The step covers the whole accumulated time, so a timer of 0.25 with ScrollSpeed 4
            // moves each boundary 1 unit at once.
            var delta = _timer * ScrollSpeed;

            for (int i = 0; i < Boundaries.Length; i++)
            {
                Boundaries[i].transform.position = new Vector2(Boundaries[i].transform.position.x + delta, Boundaries[i].transform.position.y);
            }

            // Boundaries at index 0 and 1 become the left and right camera limits.
            FindObjectOfType<Assets.Scripts.Camera.CameraScript>().SetCustomBounds(Boundaries[0].transform.position.x, Boundaries[1].transform.position.x);

            _timer = 0;
        }
    }

    public override void Reset()
    {
        for (int i = 0; i < Boundaries.Length; i++)
        {
            // Restores by index, so this relies on Start having filled _positions in the same
            // order.
            Boundaries[i].transform.position = _positions[i];
        }
    }

    public void Freeze()
    {
        _freezed = true;
 
    }

    public void UnFreeze()
    {
        _freezed = false;

    }
}
