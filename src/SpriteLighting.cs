/*
 * Tints a sprite by the light reaching testPosition: ambient light plus each light that is in
 * range and not blocked by ShadowCastingLayers. All instances share one static list of lights,
 * filled at the first Start and extended with AddLight. CollectAllLightColor sums every light at
 * once. While visible and not static, Update adds one light per frame, and after index 0 it
 * commits the total as the new target that the colour lerps toward.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(SpriteRenderer))]
public class SpriteLighting : MonoBehaviour {

	public Transform testPosition;
	public LayerMask ShadowCastingLayers;
	public float lightAdjustSpeed = 60f;
	public bool staticLighting = false;

	private Color baseColor;
	private Color baseTarget;
	private Color baseCollection;
	private static List<Light> lightList;
	private int workCount;
	private SpriteRenderer spriteRend;

	// Use this for initialization
	void Start () {
		if (lightList == null){
			lightList = new List<Light>(FindObjectsOfType<Light>());	
		}
		
		// workCount counts down through lightList. When it reaches Count (or lies above it, after
		// another instance removed a destroyed light), the next step restarts from ambient.
		workCount = lightList.Count;

		if (testPosition == null){
			testPosition = transform;
		}

		spriteRend = GetComponent<SpriteRenderer>();
		baseColor = spriteRend.color;
		CollectAllLightColor();
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<Renderer>().isVisible && !staticLighting){
			if (workCount == 0){
				CollectLightColor();
				// Index 0 closes the cycle, so the summed light becomes the new target multiplied
				// by the sprite's own colour.
				baseTarget = baseCollection * baseColor;
				workCount = lightList.Count;
			}else if (workCount > 0){
				CollectLightColor();
				workCount --;
			}

			Color prevColor = spriteRend.color;
			// The step is divided by the light count; at 60 per second, 60 fps and 3 lights it
			// moves a third of the way each frame.
			spriteRend.color = Color.Lerp(prevColor, baseTarget, lightAdjustSpeed * Time.deltaTime / lightList.Count);
		}
	}

	void OnApplicationQuit(){
		spriteRend.color = baseColor;
	}

	/// <summary>
	/// Makes every instance recompute at once so a new light shows immediately; lightList must
	/// already exist, so some instance's Start must have run.
	/// </summary>
	public static void AddLight(Light newLight){
		lightList.Add(newLight);
		SpriteLighting[] lightScripts = FindObjectsOfType<SpriteLighting>();
		foreach (SpriteLighting script in lightScripts){
			script.CollectAllLightColor();
		}
	}

	void CollectAllLightColor(){
		workCount = lightList.Count;
		while (workCount > 0){
			CollectLightColor();
			workCount --;
		}
		// The loop stops before index 0, so this call adds the last light.
		CollectLightColor();
		baseTarget = baseCollection * baseColor;
		workCount = lightList.Count;
		spriteRend.color = baseTarget;
	}

	void CollectLightColor(){
		if (workCount >= lightList.Count){
			baseCollection = RenderSettings.ambientLight;
			return;
		}
		// Destroyed lights are removed where they are found; the walk goes downward, so lower
		// indices still point at the same lights.
		if (lightList[workCount] == null){
			lightList.RemoveAt(workCount);
			return;
		}
		
		Vector3 dir = Vector3.zero;
		float distance = 128f;
		float lightMod = 1f;
		float temp = 0f;

		switch(lightList[workCount].type){
			case LightType.Directional:
				// Negating the forward vector points from the sprite toward a directional light,
				// and the default distance of 128 limits the shadow ray.
				dir = lightList[workCount].transform.rotation * Vector3.forward;
				dir.x = -1 * dir.x;
				dir.y = -1 * dir.y;
				dir.z = -1 * dir.z;
			break;
			case LightType.Point:
				dir = lightList[workCount].transform.position - testPosition.position;
				distance = dir.magnitude;
				dir.Normalize();
				if (distance > lightList[workCount].range){
					// An out-of-range light above index 2 hands the call straight to the next
					// lower index; lower indices are simply skipped.
					if (workCount > 2){
						workCount--;
						CollectLightColor();
					}
					return;
				}
				temp = distance / lightList[workCount].range;
				// Falloff is 1/(1+25t²) with t = distance/range: half range gives about 0.14, and
				// the edge of range about 0.04.
				lightMod = 1f / (1f + 25f * temp * temp);
			break;
			case LightType.Spot:
				dir = lightList[workCount].transform.position - testPosition.position;
				distance = dir.magnitude;
				dir.Normalize();
				float angle = Vector3.Angle(testPosition.position - lightList[workCount].transform.position, lightList[workCount].transform.forward);
				if (distance > lightList[workCount].range || angle > lightList[workCount].spotAngle/2f){
					if (workCount > 2){
						workCount--;
						CollectLightColor();
					}
					return;
				}
				temp = distance / lightList[workCount].range;
				lightMod = 1f / (1f + 25f * temp * temp);
			break;
			case LightType.Area:
				if (workCount > 2){
					workCount--;
					CollectLightColor();
				}
				return;
		}

		RaycastHit hit;
		// Anything on ShadowCastingLayers between the sprite and the light puts it in shadow, so
		// that light adds nothing.
		if (Physics.Raycast(testPosition.position, dir, out hit, distance, ShadowCastingLayers)) return;
			baseCollection = baseCollection + lightList[workCount].color * lightList[workCount].intensity * lightMod;
	}
}
