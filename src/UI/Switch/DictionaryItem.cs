using System;

namespace UI.Switch
{
    // One choice of a switch: Key is what is saved, Value what is shown.
    [Serializable]
    public class DictionaryItem
    {
        public string Key;
        public string Value;
    }
}
