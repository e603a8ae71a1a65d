using UnityEngine;

[RequireComponent (typeof(CharacterController))]
public class GravityForCC : MonoBehaviour {
	private CharacterController _cc;

	// Use this for initialization
	void Start () {
		_cc = GetComponent<CharacterController> () ;
	}

	// Update is called once per frame
	void Update () {
		// The ground is taken as y=0. The last step may move the controller below it.
		if (transform.position.y > 0f) {
			_cc.Move (Physics.gravity * Time.deltaTime);
		}
	}
}
