// Stand-in for Unity's UI, events and scene components (UnityEngine.UI, UnityEngine.Events, Light, Camera, CanvasGroup, SceneManager).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A list of parameterless listeners.</summary>
    public class UnityEvent
    {
        internal List<UnityAction> list = new List<UnityAction>();

        public void AddListener(UnityAction call) => list.Add(call);

        public void Invoke()
        {
            foreach (UnityAction a in list.ToArray())
            {
                a();
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Base of drawn UI elements.</summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    /// <summary>UI label.</summary>
    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>UI picture with a fill amount.</summary>
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public void SetNativeSize()
        {
        }
    }

    /// <summary>UI button; the host clicks it with onClick.Invoke().</summary>
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder; scenes are rebuilt by the host with EngineLoop.UnloadScene.</summary>
    public static class SceneManager
    {
    }
}

namespace UnityEngine
{
    /// <summary>Scene light.</summary>
    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    /// <summary>Scene camera.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    /// <summary>Alpha for a UI subtree.</summary>
    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
