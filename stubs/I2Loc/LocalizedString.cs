// Stand-in for I2 Localization's LocalizedString and [TermsPopup] (working lookup): a term that reads as its translation.
using System;

namespace I2.Loc
{
    public struct LocalizedString
    {
        public string mTerm;

        public static implicit operator string(LocalizedString s) => s.ToString();

        public static implicit operator LocalizedString(string term) => new LocalizedString { mTerm = term };

        public override string ToString() => LocalizationManager.GetTranslation(mTerm);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TermsPopupAttribute : Attribute
    {
        public TermsPopupAttribute(string filter = null)
        {
        }
    }
}
