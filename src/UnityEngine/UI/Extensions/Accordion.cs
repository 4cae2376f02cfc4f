/*
 * Stores an accordion group's transition style, instant or tweened, and its duration as serialized
 * settings exposed through properties.
 */
namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Adding this component makes Unity add the layout group, size fitter and toggle group it
    /// requires.
    /// </summary>
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    [RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]

    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween,
        }

        [SerializeField]
        private Transition m_Transition;

        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
