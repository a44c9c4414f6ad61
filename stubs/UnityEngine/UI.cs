// Stand-in for Unity's UnityEngine.UI: the widgets as state the game sets and the host reads
// (text, colour, active, enabled, interactable) and the events a click or typing fires. Nothing is
// drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public int fontSize = 24;

        /// <summary>No layout engine here: a line of fontSize per text line, plus line spacing.</summary>
        public float preferredHeight
        {
            get { return string.IsNullOrEmpty(text) ? 0 : (text.Split('\n').Length) * fontSize * 1.2f; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public Image image
        {
            get { return GetComponent<Image>() ?? gameObject.AddComponent<Image>(); }
        }

        /// <summary>What a pointer can use: active, enabled, interactable, and no CanvasGroup above that blocks it.</summary>
        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && (!group.interactable || !group.blocksRaycasts))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return mOnClick; }
            set { mOnClick = value; }
        }

        /// <summary>What a pointer click does; refused on a button a player could not press.</summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return false;
            }
            mOnClick.Invoke();
            return true;
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string mText = string.Empty;

        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        /// <summary>Setting the text from code fires onValueChanged when it changes, as in Unity.</summary>
        public string text
        {
            get { return mText; }
            set
            {
                string newText = value ?? string.Empty;
                if (newText == mText)
                {
                    return;
                }
                mText = newText;
                onValueChanged.Invoke(mText);
            }
        }

        /// <summary>What typing and leaving the field does; refused on a field a player could not use.</summary>
        public bool Type(string value)
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return false;
            }
            text = value;
            onEndEdit.Invoke(mText);
            return true;
        }
    }

    public class Scrollbar : Selectable
    {
        public float size;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;

        /// <summary>Nothing moves by itself here, so there is no movement to stop.</summary>
        public void StopMovement() { }
    }

}
