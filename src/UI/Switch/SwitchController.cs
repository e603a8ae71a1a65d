using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Switch
{
    // A settings switch: the Previous and Next buttons step through Items (wrapping around), the
    // label shows the current item's Value, and every choice is reported through onValueChanged.
    public class SwitchController : MonoBehaviour
    {
        [Serializable]
        public class SwitchEvent : UnityEvent<DictionaryItem>
        {
        }

        public List<DictionaryItem> Items = new List<DictionaryItem>();
        public Text Label;
        public Button Previous;
        public Button Next;
        public SwitchEvent onValueChanged = new SwitchEvent();

        private int _current;

        private void Start()
        {
            if (Previous)
            {
                Previous.onClick.AddListener(() => Select(_current - 1));
            }
            if (Next)
            {
                Next.onClick.AddListener(() => Select(_current + 1));
            }
        }

        // An unknown key selects the first item.
        public void SetCurrentKey(string key)
        {
            Select(Math.Max(0, Items.FindIndex(c => c.Key == key)));
        }

        private void Select(int index)
        {
            if (Items.Count == 0)
            {
                return;
            }
            _current = (index + Items.Count) % Items.Count;
            var item = Items[_current];
            if (Label)
            {
                Label.text = item.Value;
            }
            onValueChanged.Invoke(item);
        }
    }
}
