// Stand-in for Unity UI (Image, Slider, Button), UnityEvent and TextMeshPro's texts: they hold
// what the scripts set; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToList())
            {
                listener();
            }
        }

        /// <summary>
        /// A copy whose listeners on mapped objects call the objects they map to.
        /// </summary>
        internal UnityEvent Copy(Func<Object, Object> map)
        {
            UnityEvent copy = new UnityEvent();
            foreach (UnityAction listener in listeners)
            {
                copy.listeners.Add(listener.Target is Object target
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map(target), listener.Method)
                    : listener);
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        public float maxValue = 1f;
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
