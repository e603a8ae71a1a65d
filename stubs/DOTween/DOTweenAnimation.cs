// Stand-in for DOTween Pro's DOTweenAnimation component (working tween engine): builds its tween from its fields on Start; DOPlay plays it.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType { None, Move, Scale, Fade }

        public AnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public string id;
        public bool autoPlay = true;
        public bool autoKill = true;
        public bool isFrom;
        public float endValueFloat;
        public Vector3 endValueV3;

        Tween _tween;

        void Start()
        {
            if (_tween == null) Create();
        }

        public void DOPlay()
        {
            if (_tween == null) Create();
            _tween?.Play();
        }

        void Create()
        {
            Tweener t = null;
            switch (animationType)
            {
                case AnimationType.Move:
                    var rt = GetComponent<RectTransform>();
                    t = rt ? rt.DOAnchorPos(endValueV3, duration) : transform.DOMove(endValueV3, duration);
                    break;
                case AnimationType.Scale:
                    t = transform.DOScale(endValueFloat, duration);
                    break;
                case AnimationType.Fade:
                    var g = GetComponent<Graphic>();
                    var cg = GetComponent<CanvasGroup>();
                    t = g ? g.DOFade(endValueFloat, duration) : cg ? cg.DOFade(endValueFloat, duration) : null;
                    break;
            }
            if (t == null) return;
            t.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill);
            if (!string.IsNullOrEmpty(id)) t.id = id;
            if (isFrom) t.From();
            if (!autoPlay) t.Pause();
            _tween = t;
        }
    }
}
