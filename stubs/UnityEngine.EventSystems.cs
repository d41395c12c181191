// Stand-in for the engine's UI event system (UnityEngine.EventSystems): only the pointer-over-UI query.
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // The stand-in does no UI raycasting (UI elements have no screen rectangles here), so the pointer is never over UI.
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
