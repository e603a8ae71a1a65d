/*
 * Moves a fireball up and down between two turning points 3.2 units above and below its spawn
 * height while HasVerticalDimension is on. Start fixes the points and adds a random whole number
 * from 0 to 2 to MoveSpeed. Update moves it, and ChangeVerticalDirection swaps the target both on
 * passing a point and on hitting the main layer.
 */
using DG.Tweening;
using UnityEngine;
using Utils;

namespace Assets.Scripts.Enemy.Bosses.panda.Fireball
{
/// <summary>
/// Класс управления полетом файрболла.
/// </summary>
public class FireballDimension : MonoBehaviour
{
    const float DIMENSION = 0.1f;
    float VerticalDim = 3.2f;
    private float _nextVertical;
    private float[] _points;
    private int _index;
    public bool HasVerticalDimension;
    public float MoveSpeed = 12;
    void Start ()
    {
	    // Index 0 is the upper point and index 1 the lower one; with a spawn y of 1 they are 4.2
	    // and -2.2.
	    _points = new float[]
	    {
	        transform.position.y + VerticalDim,
	        transform.position.y - VerticalDim,
            };
        _nextVertical = _points[_index];
	    MoveSpeed = MoveSpeed + UnityEngine.Random.Range(0, 3);
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("main"))
        {
            ChangeVerticalDirection();
        }
    }

    void Update ()
    {
        if (HasVerticalDimension)
        {
            MoveWithDimension();
        }
        else
        {
            Move();
        }
    }

    private void Move()
    {
        transform.position = Vector2.MoveTowards(transform.position,
            new Vector2(transform.position.x, transform.position.y), MoveSpeed * Time.deltaTime);
    }
    private void MoveWithDimension()
    {
        // The far target of plus or minus 100 only sets the direction of travel; the check below
        // decides when to turn.
        transform.position = Vector2.MoveTowards(transform.position,
            new Vector2(transform.position.x, transform.position.y + (_index == 0 ? 100 : -100)), MoveSpeed * Time.deltaTime);
        if (_index == 0 && _nextVertical < transform.position.y || 
            _index == 1 && _nextVertical > transform.position.y)
        {
            ChangeVerticalDirection();
        }
    }

    public void ChangeVerticalDirection()
    {
        _index = _index == 0 ? 1 : 0;
        _nextVertical = _points[_index];
    }
}
}
