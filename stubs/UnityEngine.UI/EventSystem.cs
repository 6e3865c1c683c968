// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the selected UI object. The host's mouse moves
// over the 3D view, while the UI is reached by the host's commands, so the pointer is never over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
