using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Effects
{
  /// <summary>
  /// Shows a hint the first time the player enters the trigger and fades it out on exit.
  /// </summary>
  public class HintDisplay : MonoBehaviour {
    public GameObject Hint;
    
    private CanvasGroup canvas;
    private bool _wasActivated;
    private float duration=0.4f;

    /// <summary>
    /// Reset lets the hint show again on the next entry.
    /// </summary>
    public void Reset()
    {
      _wasActivated = false;
    }
    
    void Start () {
      canvas = Hint.GetComponent<CanvasGroup>();
    }
    
    void OnTriggerEnter2D(Collider2D triggered) {
      // Only the first entry fades in; exits still fade out every time.
      if (_wasActivated)
      {
        return;
      }
      
      if (triggered.gameObject.CompareTag("Player")) {
        _wasActivated = true;
        Hint.SetActive(true);
        // From() starts at alpha 0 and tweens to the group's current alpha, so the hint fades in.
        canvas.DOFade(0, duration).From();
      }
    }
    
    void OnTriggerExit2D(Collider2D triggered) {
        if (triggered.gameObject.CompareTag("Player")) {
          // The hint is deactivated only after the fade finishes, so it stays visible for the
          // whole fade; its alpha is then restored, since the next fade-in (after Reset) runs
          // From 0 up to the group's current alpha.
          canvas.DOFade(0,duration).OnComplete(() => { 
            Hint.SetActive(false);
            canvas.alpha = 1;
          });
        }
      }
    }
}
