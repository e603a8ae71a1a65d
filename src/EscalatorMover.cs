using UnityEngine;

/// <summary>
/// Only draws a cyan line between the two points for editor debugging; both points must be
/// assigned.
/// </summary>
public class EscalatorMover : MonoBehaviour
{
	public GameObject pointStart;
	public GameObject pointFinish;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		Debug.DrawLine(pointStart.transform.position, pointFinish.transform.position, Color.cyan);
	}
}
