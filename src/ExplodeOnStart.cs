using UnityEngine;

/// <summary>
/// Does nothing in Start; it has no effect at runtime.
/// </summary>
public class ExplodeOnStart : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
	}
}
