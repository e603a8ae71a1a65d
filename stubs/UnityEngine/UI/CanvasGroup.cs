// Stand-in for UnityEngine's CanvasGroup (plain engine stand-in): alpha is kept, nothing is drawn.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        float _alpha = 1f;
    }
}
