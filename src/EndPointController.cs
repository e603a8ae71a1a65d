/*
 * Reads and moves the EndPoint object in 2D. CurrentPosition drops the transform's z, and
 * UpdatePosition writes z as 0.
 */
using UnityEngine;

public class EndPointController : MonoBehaviour
{
    public GameObject EndPoint;
    public Vector2 CurrentPosition
    {
        get
        {
            return EndPoint.transform.position;
        }
    }

    void Start()
    {

    }
    void Update()
    {

    }

    public void UpdatePosition(Vector2 position)
    {
        EndPoint.transform.position = position;
    }
}
