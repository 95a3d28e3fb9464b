// Stand-in for the engine's UI types: they hold their state; there is no rendering.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public partial class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Unlike Unity, where reading material with none set gives the default UI material, this
        /// field stays null until code assigns one.
        /// </summary>
        public Material material;
    }

    public partial class Text : Graphic
    {
        public string text = "";
    }

    public partial class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public partial class RawImage : Graphic
    {
        public Texture texture;
    }

    public partial class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public partial class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }

        /// <summary>For buttons that code wires at run time (list items); Invoke is what a click does.</summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public partial class Dropdown : Selectable
    {
        public partial class OptionData
        {
            public string text;
            public Sprite image;
        }

        public int value;
        public List<OptionData> options = new List<OptionData>();
    }

    public partial class Outline : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}
