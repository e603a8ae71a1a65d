/*
 * Defines two dialog steps that slide a portrait horizontally: SetFocusAction moves it to anchored
 * X ±95, and UnfocusAction to ±190. Person1 gets the negative value and the other person the
 * positive one. Each Create returns a paused, auto-killing sequence with a 0.15 s delay. The
 * sequence also holds a 0.15 s move when the portrait has a RectTransform.
 */
using Assets.Scripts.Dialogs.Resources;
using DG.Tweening;
using UnityEngine;

namespace Dialogs.Resources.Actions
{
    public class SetFocusAction : TweenAction
    {
        public PersonType Person;

        private float animationDuration = 0.15f;

        public Sequence Create(GameObject person1, GameObject person2, RectTransform thisrect)
        {
            var obj = (Person == PersonType.Person1) ? person1 : person2;
            // Person1 moves toward negative X and the other person toward positive X.
            var dir = (Person == PersonType.Person1) ? -95f : 95f;
            var result = DOTween.Sequence().SetAutoKill().Pause();
            result.SetDelay(animationDuration);
            // Without a RectTransform, the returned sequence contains only the delay.
            if (obj.GetComponent<RectTransform>())
            {
                var tween1 = obj.GetComponent<RectTransform>().DOAnchorPosX(dir, animationDuration).Pause();
                result.Append(tween1);
                result.OnPlay(() =>
                {
                    tween1.Play();
                });
            }
            return result;
        }
    }
}

namespace Assets.Scripts.Dialogs.Resources
{
    public class UnfocusAction : global::Dialogs.Resources.Actions.TweenAction
    {
        public PersonType Person;

        private float animationDuration = 0.15f;

        public Sequence Create(GameObject person1, GameObject person2, RectTransform thisrect)
        {
            var obj = (Person == PersonType.Person1) ? person1 : person2;
            // Unfocus moves twice as far as focus; for example, Person1 goes to -190 instead of
            // -95.
            var dir = (Person == PersonType.Person1) ? -190f : 190f;
            var result = DOTween.Sequence().SetAutoKill().Pause();
            result.SetDelay(animationDuration);
            if (obj.GetComponent<RectTransform>())
            {
                var tween1 = obj.GetComponent<RectTransform>().DOAnchorPosX(dir, animationDuration).Pause();
                result.Append(tween1);
                result.OnPlay(() =>
                {
                    tween1.Play();
                });
            }
            return result;
        }
    }
}
