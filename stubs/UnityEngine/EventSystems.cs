// Stand-in for the Unity engine: UnityEngine.EventSystems (pointer handlers, EventSystem) and SceneManagement.

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    // the game's handlers only receive it: the stand-in's pointer carries nothing
    public class PointerEventData { }

    // taps reach the UI only while an EventSystem is enabled (Engine.Click)
    public class EventSystem : UIBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int _active;
        public static Scene GetActiveScene() => new Scene { buildIndex = _active };
        /// <summary>Loads at the start of the next Engine.Frame: old objects go (unless kept), then the host builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
