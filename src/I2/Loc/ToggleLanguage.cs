/*
 * Every three seconds, switches the current localization language to the next enabled one,
 * wrapping around at the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace I2.Loc
{
	public class ToggleLanguage : MonoBehaviour 
	{
        void Start()
        {
           
            Invoke("test", 3);
        }

        void test()
        {
            List<string> mLanguages = LocalizationManager.GetAllLanguages(true);//Enabled Languages
            int mCurrentIndex = mLanguages.IndexOf(LocalizationManager.CurrentLanguage);
            // If the current language is not among the enabled ones, the first is chosen;
            // otherwise, with three languages, index 2 wraps to 0.
            if (mCurrentIndex < 0) mCurrentIndex = 0;
            else mCurrentIndex = (mCurrentIndex + 1) % mLanguages.Count;
            LocalizationManager.CurrentLanguage = mLanguages[mCurrentIndex];

            Invoke("test", 3);
        }

	}
}
