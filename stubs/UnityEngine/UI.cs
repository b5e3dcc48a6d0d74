// Stand-in for Unity's UI (UnityEngine.UI), UnityEvent (UnityEngine.Events) and scene loading
// (UnityEngine.SceneManagement): state only; nothing is drawn. A button's listeners run when the
// host clicks it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        public List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}

namespace UnityEngine.UI
{
    public class CanvasRenderer
    {
        float from = 1, to = 1, start, duration;
        public void SetAlpha(float alpha) { from = to = alpha; duration = 0; }

        /// <summary>The alpha of a fade at this moment of game time.</summary>
        public float GetAlpha() => duration <= 0 ? to : from + (to - from) * Mathf.Clamp01((Time.time - start) / duration);

        internal void Fade(float alpha, float seconds)
        {
            from = GetAlpha();
            to = alpha;
            start = Time.time;
            duration = seconds;
        }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public CanvasRenderer canvasRenderer = new CanvasRenderer();
        /// <summary>
        /// ignoreTimeScale is ignored: the fade always follows Time.time, whereas Unity fades on
        /// unscaled time when the flag is true.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
        };
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        public float size = 1;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }
}
