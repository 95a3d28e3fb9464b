// Added for the runs' tests (helper tu): an animator plays its default state each time it is
// enabled, as the engine's Animator does with its controller's entry state.
namespace UnityEngine
{
    public partial class Animator
    {
        /// <summary>The state the controller enters; none when the animator only plays what code asks.</summary>
        public string defaultState;

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(defaultState)) Play(defaultState);
        }
    }
}
