// Engine stand-in (not Unity): TMPro TMP_InputField (text with onValueChanged, onEndEdit, onSubmit, onSelect, onDeselect).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public enum InputType { Standard = 0, AutoCorrect = 1, Password = 2 }
        public enum CharacterValidation { None = 0, Digit = 1, Integer = 2, Decimal = 3, Alphanumeric = 4, Name = 5, Regex = 6, EmailAddress = 7, CustomValidator = 8 }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }
        [Serializable] public class TextSelectionEvent : UnityEvent<string, int, int> { }

        [SerializeField] protected string m_Text = string.Empty;
        private bool m_Focused;

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;

        /// <summary>Unset in a prefab view, the label and placeholder are the children named as in Unity's default input field.</summary>
        public TMP_Text textComponent
        {
            get { if (m_TextComponent == null) m_TextComponent = Child<TMP_Text>("Text Area/Text"); return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }
        public Graphic placeholder
        {
            get { if (m_Placeholder == null) m_Placeholder = Child<Graphic>("Text Area/Placeholder"); return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        private T Child<T>(string path) where T : Component
        {
            Transform t = transform.Find(path);
            return t != null ? t.GetComponent<T>() : null;
        }

        /// <summary>Shows the text on the label (masked for passwords) and the placeholder only while the text is empty.</summary>
        protected void UpdateLabel()
        {
            if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
            if (placeholder != null) placeholder.enabled = m_Text.Length == 0;
        }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }
        public RectTransform textViewport { get; set; }
        public TMP_FontAsset fontAsset { get; set; }
        public float pointSize { get; set; }
        [SerializeField] protected int m_CharacterLimit;
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value; } }
        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public LineType lineType { get; set; }
        public bool readOnly { get; set; }
        public bool richText { get; set; } = true;
        public bool multiLine { get { return lineType != LineType.SingleLine; } }
        public bool resetOnDeActivation { get; set; } = true;
        public bool restoreOriginalTextOnEscape { get; set; } = true;
        public bool onFocusSelectAll { get; set; } = true;
        public bool shouldHideMobileInput { get; set; }
        public int caretPosition { get; set; }
        public int stringPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public bool isFocused { get { return m_Focused; } }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();
        public TextSelectionEvent onTextSelection { get; set; } = new TextSelectionEvent();
        public TextSelectionEvent onEndTextSelection { get; set; } = new TextSelectionEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        /// <summary>
        /// Never called by this stub, whereas TMP_InputField passes each typed character through
        /// it.
        /// </summary>
        public OnValidateInput onValidateInput { get; set; }

        public string text { get { return m_Text; } set { SetText(value, true); } }

        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        protected void SetText(string value, bool sendCallback = true)
        {
            value = value ?? string.Empty;
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            UpdateLabel();
            caretPosition = stringPosition = value.Length;
            if (sendCallback) onValueChanged.Invoke(value);
        }

        public void ActivateInputField()
        {
            if (m_Focused) return;
            m_Focused = true;
            onSelect.Invoke(m_Text);
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!m_Focused) return;
            m_Focused = false;
            onEndEdit.Invoke(m_Text);
            onDeselect.Invoke(m_Text);
        }

        /// <summary>
        /// The shift flag is ignored: the caret jumps to the end and nothing is selected, whereas
        /// TMP_InputField extends the selection when shift is true.
        /// </summary>
        public void MoveTextEnd(bool shift) { caretPosition = stringPosition = m_Text.Length; }
        /// <summary>
        /// This also ignores shift and only moves the caret to the start.
        /// </summary>
        public void MoveTextStart(bool shift) { caretPosition = stringPosition = 0; }
        /// <summary>
        /// Empty in this stub, where the label is updated on each text change, whereas
        /// TMP_InputField forces the label to be regenerated.
        /// </summary>
        public void ForceLabelUpdate() { }
        public void Rebuild(CanvasUpdate update) { }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            onSubmit.Invoke(m_Text);
            DeactivateInputField();
        }
    }
}
