// Stand-in for Unity UI (UnityEngine.UI), UnityEvents (UnityEngine.Events), pointer events (UnityEngine.EventSystems) and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        internal UnityEvent Copy() { return new UnityEvent { calls = new List<UnityAction>(calls) }; }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    // each new text of an active scene object is shown on stdout as "name: text"
    public class Text : Graphic {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public string text {
            get { return m_Text; }
            set {
                if (value == m_Text) return;
                m_Text = value;
                if (go.activeInHierarchy && !go.IsPrefab) Console.WriteLine(name + ": " + value);
            }
        }
    }

    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour, EventSystems.IPointerClickHandler {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Invokes onClick with no check, unlike Unity's Button, which ignores clicks while it is
        /// disabled or not interactable.
        /// </summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData) { onClick.Invoke(); }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager { }
}
