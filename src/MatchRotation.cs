using UnityEngine;

/// <summary>
/// Also runs in edit mode, so the rotation follows in the scene view without playing.
/// </summary>
[ExecuteInEditMode]
public class MatchRotation : MonoBehaviour
{

    public Transform toMatch;

    // Use this for initialization
    void Start()
    {
        transform.rotation = toMatch.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = toMatch.rotation;
    }
}
