/*
 * Runs a timed boss action with a separate bullet pattern. Execute only holds InAction true for 3
 * s. ShootStart, when called, spawns Bullet copies at PointAttack[0], then PointAttack[1], then
 * both, 0.5 s apart.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.diablo.Plugins
{
    public class SoundHeroPlugin : BasePlugin
    {
        public static string ExtensionName = "SoundHeroPlugin Plugin";
        public GameObject[] PointAttack;
        public GameObject Bullet;

        public override void Execute()
        {
            // There is no InAction guard, so a repeat call starts another 3 s timer, and whichever
            // timer finishes first clears the flag.
            InAction = true;
            DOTween.Sequence().SetAutoKill(true)
                .SetDelay(3)
                .OnComplete(() =>
                {
                   InAction = false;
                });
        }

        public void ShootStart()
        {
                // Needs at least two PointAttack entries. The last volley comes 1.5 s after the
                // call, for four bullets in all.
                DOTween.Sequence().SetAutoKill(true).SetDelay(0.5f).OnComplete(() =>
                {
                    Instantiate(Bullet, PointAttack[0].transform.position, Quaternion.identity);
                    DOTween.Sequence().SetAutoKill(true).SetDelay(0.5f).OnComplete(() =>
                    {
                        Instantiate(Bullet, PointAttack[1].transform.position, Quaternion.identity);
                        DOTween.Sequence().SetAutoKill(true).SetDelay(0.5f).OnComplete(() =>
                        {
                            Instantiate(Bullet, PointAttack[0].transform.position, Quaternion.identity);
                            Instantiate(Bullet, PointAttack[1].transform.position, Quaternion.identity);
                        });

                    });
                });
        }
    }
}
