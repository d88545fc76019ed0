// Stand-in for Unity's UI package (UnityEngine.UI: Selectable, Button, Graphic, Image, Text,
// VerticalLayoutGroup) and for UnityEngine.Events (UnityAction, UnityEvent): plain stand-in with
// the members that src/ and the player use. Nothing is drawn; the player reads the fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// A call that the inspector sets on a Button: `{ "method": "LoadScene", "arg": 0 }` in a
    /// prefab. It is sent to the first component, from the button's object up its parents, that
    /// has a public method of that name taking one int (given arg) or nothing.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public string method;
        public int arg;
    }

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>
        /// The inspector's calls of the owner, run after the runtime listeners.
        /// </summary>
        internal Action persistentCalls;

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>
        /// Runs a copy of the listeners, so a listener may add or remove listeners.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
            if (persistentCalls != null)
            {
                persistentCalls();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// The Image on the same object (the usual target graphic), or null.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// The calls set in the prefab; Instantiate copies them, not the runtime listeners.
        /// </summary>
        [SerializeField]
        private List<PersistentCall> calls = new List<PersistentCall>();

        private ButtonClickedEvent clicked;

        public ButtonClickedEvent onClick
        {
            get
            {
                if (clicked == null)
                {
                    clicked = new ButtonClickedEvent();
                    clicked.persistentCalls = SendPersistentCalls;
                }
                return clicked;
            }
        }

        private void SendPersistentCalls()
        {
            if (calls == null)
            {
                return;
            }
            foreach (PersistentCall call in calls)
            {
                SendPersistentCall(call);
            }
        }

        private void SendPersistentCall(PersistentCall call)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component component in t.GetComponents<Component>())
                {
                    MethodInfo method = FindMethod(component.GetType(), call);
                    if (method != null)
                    {
                        object[] args = method.GetParameters().Length == 1 ? new object[] { call.arg } : null;
                        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
                        return;
                    }
                }
            }
            Debug.Log("Button " + name + ": no component has a method " + call.method);
        }

        /// <summary>
        /// A public method of that name taking one int or nothing.
        /// </summary>
        private static MethodInfo FindMethod(Type type, PersistentCall call)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name == call.method
                    && (parameters.Length == 0 || parameters.Length == 1 && parameters[0].ParameterType == typeof(int)))
                {
                    return method;
                }
            }
            return null;
        }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>
        /// The sprites are blank placeholders with no size in pixels, so the size stays.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    /// <summary>
    /// Keeps its padding; it does not move its children.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
    }
}
