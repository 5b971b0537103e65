// Stand-in for Unity's UI, EventSystems and SceneManagement (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.SceneManagement): components that hold what the scripts
// set; nothing is drawn. Host.cs passes on the touches and clicks.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>1 is the top.</summary>
        public float verticalNormalizedPosition = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        /// <summary>Screen pixels, origin bottom left.</summary>
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the start of the next frame, every root object not kept by DontDestroyOnLoad goes and the scene's builder runs.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
