/*
 * Base for counters: subclasses call SetTextLeft, which writes the number only once the Text is
 * found and active.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseCounter : MonoBehaviour {
	public GameObject textgameobject;
	private Text text;

	void Start () {
		text = textgameobject.GetComponent<Text>(); 
	}

	protected void SetTextLeft(int left){
		if (text != null && text.isActiveAndEnabled) {
			text.text = left.ToString ();
		}
	}
}
