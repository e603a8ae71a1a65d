/*
 * Shows a label image, fades its alpha back and forth Loop times with DOTween, hides it when the
 * tween completes or is killed, and plays the go sound here.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class GoStart : MonoBehaviour
{
    public Image Image;
    public float Duration;
    public float Alpha;
    public AudioClip GoSound;
    public int Loop = 4;

    public void ShowLabel()
    {
        Image.enabled = true;

        Image.DOFade(Alpha, Duration).SetLoops(Loop, LoopType.Yoyo).OnComplete(() =>
        {
           Image.enabled = false;


        }).OnKill(() =>
        {
            Image.enabled = false;

        });

        Utils.Sound.PlayClipAt(GoSound, gameObject.transform.position, true);
    }

}
