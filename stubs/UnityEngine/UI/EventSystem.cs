// Stand-in for UnityEngine.EventSystems' EventSystem (plain engine stand-in): the current one and its selected object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() => EngineLoop.Resetting += () => current = null;
    }
}
