// Stand-in for DOTween Pro's DOTweenAnimation component (working tween engine): builds its tween from its fields on Start; DOPlay plays it.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Only Move is built here; DOTween Pro's component offers many more types, such as
        /// rotation, scale and fade.
        /// </summary>
        public enum AnimationType { None, Move }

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
