/*
 * An example that assigns term names to a LocalizedString, logging it and then a string read back
 * from it.
 */
using UnityEngine;

namespace I2.Loc
{
    public class Example_LocalizedString : MonoBehaviour
    {
        public LocalizedString _MyLocalizedString;
        public string _NormalString;

        [TermsPopup("")]
        public string _StringWithTermPopup;

        public void Start()
        {
            _MyLocalizedString = "Term1";
            Debug.Log(_MyLocalizedString);
            _MyLocalizedString = "Term2";
            // Implicit conversion turns the localized string into a plain string.
            string mTranslation = _MyLocalizedString;
            Debug.Log(mTranslation);       
        }
    }
}
