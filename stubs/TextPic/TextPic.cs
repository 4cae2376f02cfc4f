// Stand-in for the UI Extensions TextPic component (text with clickable links): only the link-click event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        [Serializable]
        public class HrefClickEvent : UnityEvent<string> { }

        public HrefClickEvent onHrefClick = new HrefClickEvent();
    }
}
