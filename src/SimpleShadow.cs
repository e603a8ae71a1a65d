/*
 * Each LateUpdate casts a ray down from just above the parent. On a hit within shadowDistance it
 * shows the child renderers and lays this object on the hit surface; otherwise it hides them.
 */
using UnityEngine;

public class SimpleShadow : MonoBehaviour {
	
	public LayerMask shadowLayer;
	public float shadowDistance = 4f;
	public float shadowOffset = 0.01f;

	// Use this for initialization
	void Start () {
		
	}
	
	void LateUpdate () {
		RaycastHit hit;
		// The shadowOffset lift keeps the ray from starting below ground the parent stands on.
		if( Physics.Raycast(transform.parent.position + Vector3.up * shadowOffset, Vector3.down, out hit, shadowDistance, shadowLayer)){
			Renderer[] renderers = transform.GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in renderers){
				rend.enabled = true;
			}

			transform.position = hit.point + Vector3.up * shadowOffset;
			transform.rotation = Quaternion.LookRotation(hit.normal);

			Transform[] childTransforms = transform.GetComponentsInChildren<Transform>();
			foreach (Transform tr in childTransforms){
				if (tr != transform){
					Vector3 rotVec = transform.parent.rotation.eulerAngles;
					float temp = rotVec.y;
					rotVec.y = rotVec.z;
					rotVec.z = temp;
								
					// Children get the parent's Euler angles with y and z swapped, so (0, 90, 0)
					// becomes (0, 0, 90).
					tr.localRotation = Quaternion.Euler(rotVec);
				}
			}
		}else{
			Renderer[] renderers = transform.GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in renderers){
				rend.enabled = false;
			}
		}
	}
}
