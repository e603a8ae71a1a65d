/*
 * When the rocket touches an object tagged Bulletproof, Destroyable, Player, Enemy or floor, it
 * plays its sound and spawns an explosion. Floor hits use the floor variant. It then passes
 * IgnoreHero, MaxDamage and DamageRadius to the explosion and destroys itself. Triggers with any
 * other tag are ignored.
 */
using UnityEngine;
using Utils;

namespace Enemy.Bombs
{
  public class Rocket: MonoBehaviour
  {
    public Explosion ExplosionPrefab;
    public Explosion ExplosionFloorPrefab;
    public AudioClip ExplSound;
    public int MaxDamage = 100;
    public float DamageRadius = 7;

    public bool IgnoreHero
    {
      get; set;
    }
    void Start()
    {
      // Without a floor prefab, floor hits fall back to the ordinary explosion.
      if (ExplosionFloorPrefab == null)
      {
        ExplosionFloorPrefab = ExplosionPrefab;
      }
    }
    
    void OnTriggerEnter2D(Collider2D obj)
    {
      bool dmgable = obj.gameObject.CompareTag("Bulletproof")
             || obj.gameObject.CompareTag("Destroyable")
             || obj.gameObject.CompareTag("Player")
             || obj.gameObject.CompareTag("Enemy")
             || obj.gameObject.CompareTag("floor");

      if (dmgable)
      {
        if (ExplSound)
        {
          Sound.PlayClipAt(ExplSound, transform.position);
        }

        var explosion = IsFloor(obj.gameObject.tag) ? ExplosionFloorPrefab : ExplosionPrefab;
        var expl = Instantiate(explosion, transform.position, new Quaternion(0, 0, 0, 0));

        expl.IgnoreHero = IgnoreHero;
        expl.MaxDamage = MaxDamage;
        
        expl.Execute(gameObject, gameObject.transform.position, DamageRadius);
        Destroy(gameObject);         
        
      }
    }

    private static bool IsFloor(string tag)
    {
      return tag == "floor";
    }

    void OnBecameInvisible()
    {
      // The delayed destroy cannot be cancelled, so the rocket is removed one second later even if
      // it comes back into view.
      Destroy(gameObject, 1);
    }
  }
}
