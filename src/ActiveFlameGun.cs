using UnityEngine;

/// <summary>
/// Empty Start and Update are still called by Unity every frame.
/// </summary>
public class ActiveFlameGun : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
