// Stand-in for the Unity engine: UnityEngine.EventSystems (pointer handlers, EventSystem) and SceneManagement.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
    }


    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> _systems = new List<EventSystem>();
        internal static void ResetState() => _systems.Clear();

        /// <summary>The last enabled EventSystem (enabled component on an active object).</summary>
        public static EventSystem current
        {
            get => _systems.LastOrDefault(e => e && e.isActiveAndEnabled);
            set { if (value != null) { _systems.Remove(value); _systems.Add(value); } }
        }
        protected override void OnEnable() { _systems.Remove(this); _systems.Add(this); }
        protected override void OnDestroy() { _systems.Remove(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => "Scene" + buildIndex;
    }

    public static class SceneManager
    {
        internal static int _active;
        public static Scene GetActiveScene() => new Scene { buildIndex = _active };
        /// <summary>Loads at the start of the next Engine.Frame: old objects go (unless kept), then the host builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
