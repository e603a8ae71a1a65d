/*
 * OnStop destroys the object that holds the nearest Destroyable, found on this object or one of
 * its parents.
 */
using Things.Effects;
using UnityEngine;

namespace Assets.Scripts.Things.Effects
{
	public class Events : MonoBehaviour
	{
		public void OnStop()
		{
			GetComponentInParent<Destroyable>().DestroyObject();
		}
	}
}
