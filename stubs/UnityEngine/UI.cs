// Stand-in for Unity's UnityEngine.UI: the widgets as state the game sets and the host reads
// (text, colour, active, enabled, interactable) and the events a click or typing fires. A Text is
// drawn as glyph quads when it changes (PlayerLoop), through its mesh effects; nothing is shown.
using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField]
        private Color mColor = Color.white;
        private bool mVerticesDirty = true;
        private UIVertex[] mDrawnVertices = new UIVertex[0];

        public bool raycastTarget = true;

        public Color color
        {
            get { return mColor; }
            set { mColor = value; SetVerticesDirty(); }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The vertices of the last draw, after the mesh effects (Unity hands them to the CanvasRenderer).</summary>
        public UIVertex[] DrawnVertices { get { return mDrawnVertices; } }

        public void SetVerticesDirty() { mVerticesDirty = true; }

        internal override void CallEnable() { SetVerticesDirty(); }

        /// <summary>What the canvas does before rendering: a changed graphic builds its mesh, then each mesh effect on it changes it.</summary>
        internal void Draw()
        {
            if (!mVerticesDirty)
            {
                return;
            }
            mVerticesDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect effect in gameObject.GetComponents<BaseMeshEffect>())
            {
                try
                {
                    effect.ModifyMesh(vh);
                }
                catch (Exception e)
                {
                    PlayerLoop.ReportException(e);
                }
            }
            mDrawnVertices = vh.Vertices;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private static readonly Regex sRichTextTag = new Regex("</?(b|i|color|size)(=[^>]*)?>");

        [SerializeField]
        private string mText = string.Empty;

        public int fontSize = 24;

        public string text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; SetVerticesDirty(); }
        }

        /// <summary>No layout engine here: a line of fontSize per text line, plus line spacing.</summary>
        public float preferredHeight
        {
            get { return string.IsNullOrEmpty(text) ? 0 : (text.Split('\n').Length) * fontSize * 1.2f; }
        }

        /// <summary>
        /// A quad per visible character (corners top-left, top-right, bottom-right, bottom-left), laid
        /// out from the top left: a full-width glyph is fontSize wide, others half; rich-text tags and
        /// white space draw nothing.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            float x = 0, y = 0;
            foreach (char c in sRichTextTag.Replace(mText, string.Empty))
            {
                if (c == '\n')
                {
                    x = 0;
                    y -= fontSize * 1.2f;
                    continue;
                }
                float width = c >= 0x2E80 ? fontSize : fontSize * 0.5f;
                if (!char.IsWhiteSpace(c))
                {
                    vh.AddQuad(new Vector3(x, y), new Vector3(x + width, y - fontSize), color);
                }
                x += width;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        private Sprite mOverrideSprite;

        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>Shown instead of sprite while set; reading it gives the sprite shown.</summary>
        public Sprite overrideSprite
        {
            get { return mOverrideSprite != null ? mOverrideSprite : sprite; }
            set { mOverrideSprite = value; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        private Graphic mTargetGraphic;

        public bool interactable = true;

        /// <summary>The graphic that shows the state: the prefab's one, here the object's own graphic or image.</summary>
        public Graphic targetGraphic
        {
            get
            {
                if (mTargetGraphic == null)
                {
                    mTargetGraphic = GetComponent<Graphic>() ?? image;
                }
                return mTargetGraphic;
            }
            set { mTargetGraphic = value; }
        }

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

        /// <summary>A pointer reaches the control through its own graphic, unless that graphic is no raycast target.</summary>
        internal bool IsRaycastTarget()
        {
            Graphic graphic = GetComponent<Graphic>();
            return graphic == null || graphic.raycastTarget;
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
            if (!isActiveAndEnabled || !IsInteractable() || !IsRaycastTarget())
            {
                return false;
            }
            mOnClick.Invoke();
            return true;
        }
    }

    /// <summary>Comes with its background Image, as an input field of a prefab does.</summary>
    [RequireComponent(typeof(Image))]
    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string mText = string.Empty;
        private bool mFocused;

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

        /// <summary>Whether the field takes the keyboard: from ActivateInputField or a player's typing until the edit ends.</summary>
        public bool isFocused { get { return mFocused; } }

        public void ActivateInputField()
        {
            if (isActiveAndEnabled && IsInteractable())
            {
                mFocused = true;
            }
        }

        internal override void CallDisable() { mFocused = false; }

        /// <summary>What typing and leaving the field does; refused on a field a player could not use.</summary>
        public bool Type(string value)
        {
            if (!isActiveAndEnabled || !IsInteractable() || !IsRaycastTarget())
            {
                return false;
            }
            mFocused = true;
            text = value;
            mFocused = false;
            onEndEdit.Invoke(mText);
            return true;
        }
    }

    public class Scrollbar : Selectable
    {
        public float size;
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float mValue;

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Kept in the default range 0..1; a change fires onValueChanged, as in Unity.</summary>
        public float value
        {
            get { return mValue; }
            set
            {
                float newValue = Mathf.Clamp01(value);
                if (newValue == mValue)
                {
                    return;
                }
                mValue = newValue;
                onValueChanged.Invoke(mValue);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        private RectTransform mContent;

        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;

        /// <summary>The object the rows go under: the prefab's one, here the child "Content", made when missing.</summary>
        public RectTransform content
        {
            get
            {
                if (mContent == null)
                {
                    mContent = transform.Find("Content") as RectTransform;
                    if (mContent == null)
                    {
                        mContent = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
                        mContent.SetParent(transform, false);
                    }
                }
                return mContent;
            }
            set { mContent = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }

        /// <summary>Nothing moves by itself here, so there is no movement to stop.</summary>
        public void StopMovement() { }
    }

    /// <summary>Lays nothing out here: it keeps the settings the game gives it.</summary>
    public class GridLayoutGroup : Behaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount,
        }

        public Constraint constraint;
        public int constraintCount = 2;
    }

    /// <summary>Sizes nothing here: it keeps the settings the game gives it.</summary>
    public class ContentSizeFitter : Behaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize,
        }

        public FitMode horizontalFit;
        public FitMode verticalFit;
    }

}
