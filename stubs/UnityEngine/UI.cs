// Part of a plain stand-in for the Unity engine: UnityEvents and the uGUI components.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                try { call(); }
                catch (Exception e) { Engine.Fail(e, Engine.Describe(call.Method)); }
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
                try { call(arg0); }
                catch (Exception e) { Engine.Fail(e, Engine.Describe(call.Method)); }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public float canvasAlpha = 1f;
        public RectTransform rectTransform => (RectTransform)transform;
        /// <summary>
        /// The alpha is set at once, and duration and ignoreTimeScale are ignored, while Unity
        /// fades it over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasAlpha = alpha;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        [NonSerialized] public SubmitEvent onEndEdit = new SubmitEvent();
    }

    /// <summary>
    /// These layout components are empty and arrange or resize nothing, unlike Unity's.
    /// </summary>
    [RequireComponent(typeof(RectTransform))] public class VerticalLayoutGroup : MonoBehaviour { }
    [RequireComponent(typeof(RectTransform))] public class ContentSizeFitter : MonoBehaviour { }
    [RequireComponent(typeof(RectTransform))] public class ToggleGroup : MonoBehaviour { }
}
