// Stand-in for Unity's UnityEngine.EventSystems EventSystem: plain stand-in that only keeps the
// selected object, which the player sets when it presses a button.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem active;

        /// <summary>
        /// The one event system; it is made on demand, again after a scene load has removed it.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (active == null)
                {
                    active = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return active;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}
