/*
 * A shotgun pellet that destroys itself once it is more than 15 units from the startPosition that
 * EnemyShoot recorded in Start.
 */
using Things;
using UnityEngine;

namespace Assets.Scripts.Things
{
	public class EnemyShotgunShoot : EnemyShoot
	{
		#region MonoBehaviour
		
		private void Update()
		{
			if (Vector2.Distance(gameObject.transform.position, startPosition) > 15f)
			{
				Destroy(gameObject);
			}
		}
		
		#endregion
	}
}
