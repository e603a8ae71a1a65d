/*
 * A grenade that spawns explosionPrefab at its position and destroys itself pitchTime seconds
 * after it starts. It is destroyed earlier, without an explosion, if it leaves every camera's
 * view.
 */
using UnityEngine;
using Enemy.Bombs;

public class EnemyGrenade : MonoBehaviour
{
  public Transform explosionPrefab;
  public float forward = 6.0f;
  public float up = 6.0f;	
  public float direction = 1.0f;
  public float pitchTime = 2.0f;

  void  Start (){
    // Disabling the component stops the spin in Update, but the Invoke scheduled by Pitch still
    // fires.
    enabled = false;	
    Pitch();
  }	

  void  Update (){
    transform.Rotate(new Vector3 (0.0f,0.0f,7.0f));
  }

  void Pitch (){				
    Invoke ("Explode", pitchTime);
  }

  void Explode (){						
    Instantiate (explosionPrefab, transform.position, new Quaternion(0.0f,0.0f,0.0f,0.0f));
    Destroy (gameObject);	
  }

  void OnBecameInvisible (){
    Destroy (gameObject);
  }

}
