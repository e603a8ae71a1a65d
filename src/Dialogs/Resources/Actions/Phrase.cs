/*
 * Represents one line of dialog. Start resolves the text and font through LocalizationManager, and
 * Create, which relies on Start having run, builds a paused sequence that types the line into the
 * panel. When played, the sequence clears the panel over 0.1 s, then types Text over DelayText
 * while the phrase sound plays. The sequence itself spans DelayText + 0.2 s.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Dialogs.Resources.Actions
{
    public class Phrase : TweenAction
    {
        public string LocalizationKey;
        public AudioClip PhraseSound;
        private Font PanelFont;

        [TextArea(3, 10)]
        public string Text;

        public string LocalizeFontKey = "font_regular";

        private void Start()
        {
            if (!string.IsNullOrEmpty(LocalizationKey))
            {
                // A localization key replaces whatever was typed into Text.
                Text = LocalizationManager.GetTranslation(LocalizationKey);
            }
            var fontName = LocalizationManager.GetTranslation(LocalizeFontKey);
            // The translated value of LocalizeFontKey is used as the Resources path of the font.
            PanelFont = (Font) UnityEngine.Resources.Load(fontName);
        }

        public Sequence Create(Text panel, AudioSource PrintingSound)
        {
            panel.font = PanelFont;
            if (PrintingSound)
            {
                PrintingSound.Stop();
            }
            // The clear and typing tweens are built paused and chained: when clearing completes,
            // the typing starts.
            var tweener = panel.DOText(string.Empty, 0.1f).Pause();
            var tweenerInner = panel.DOText(Text, DelayText).Pause();
            tweener.OnComplete(() =>
            {
                tweenerInner.Play();
                if (PhraseSound)
                {
                    Utils.Sound.PlayClipAt(PhraseSound, this.gameObject.transform.position);
                }
            }).Pause();

            // в эту секвенцию отправятся текст и задержка
            var result = DOTween.Sequence().SetAutoKill().Pause().SetDelay((DelayText + 0.2f)).OnPlay(() =>
            {
                tweener.Play();
                if (PrintingSound)
                {
                    PrintingSound.Play();
                }
            });
            // Killing the sequence, whether from ShowNext or Deactivate, stops both text tweens
            // and the printing sound partway through the line.
            result.OnKill(() =>
            {
                tweener.Pause().Kill();
                tweenerInner.Pause().Kill();
                if (PrintingSound)
                {
                    PrintingSound.Stop();
                }
            });
            // This id lets Controller count the remaining phrase steps.
            result.id = "phrase";
            return result;
        }
    }
}
