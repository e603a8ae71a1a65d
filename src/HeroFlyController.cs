/*
 * Moves the flying hero by setting the rigidbody velocity each frame from the vertical and
 * horizontal action values. While shoot is held, it fires the current weapon no more often than
 * that weapon's pause allows, and releasing shoot stops the weapon. Gravity is switched on half a
 * second after Start by the completion of an empty, delayed DOTween sequence.
 */
using UnityEngine;
using Assets.Scripts.Interfaces;
using Controller;
using Assets.Scripts.Enemy;
using DG.Tweening;
using PlayerItems;

public class HeroFlyController : MonoBehaviour, IMovement
{
    private const float MAX_SPEED = 10f;
    private const float MIN_SPEED = 4;
    public float heroSpeed = 10f;

    private float nextFire;

    private ItemsList itemsList;



    public Animator animator;

    /// <summary>
    /// Always reports facing right to IMovement users.
    /// </summary>
    public bool FacingLeft { get { return false; } }

    private CharacterActions _actions;

    private void Start()
    {
        itemsList = GetComponent<ItemsList>();
        _actions = new DefaultActions().GetActions();


        DOTween.Sequence().SetAutoKill(true).SetDelay(0.5f).OnComplete(() =>
        {
            GetComponent<Rigidbody2D>().gravityScale = 1;
        });
    }



    public CharacterActions GetActions()
    {

        return _actions;
    }

    void Update()
    {
        float moveY = _actions.Vertical.Value;
        float moveX = _actions.Horizontal.Value;

        // Each axis is scaled separately, so with heroSpeed 10 an input of 0.5 gives 5 units per
        // second along that axis.
        GetComponent<Rigidbody2D>().velocity = new Vector2(moveX * heroSpeed, moveY * heroSpeed);

        var isShootPressed = _actions.Shoot.IsPressed;

        if (isShootPressed)
        {
            if (Time.time > nextFire)
            {
                // The next shot is allowed only once Time.time passes the current time plus the
                // weapon's pause.
                nextFire = Time.time + itemsList.CurrentWeapon.Pause;
                this.Shoot();
            }

           
        }
        else
        {
            StopShoot();

        }
    }

    private void StopShoot()
    {
        var weapon = GetComponent<ItemsList>().CurrentWeapon;
        weapon.StopShooting();
    }

    private void Shoot()
    {
        animator.SetTrigger("Shoot");

        itemsList.CurrentWeapon.IgnoreHero = true;
        itemsList.CurrentWeapon.StartShooting(1);


    }
}
