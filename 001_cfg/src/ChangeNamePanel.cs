/// <summary>
/// A popup panel that asks the user for a name and hands the typed text to a caller-supplied
/// callback. InitGeneralObjects fills the widget fields by position from a ReferenceCollector, and
/// ClearGeneralObjects nulls them again. Open(object) stores the ChangeNameData that OnShow later
/// reads to set the labels and placeholder, wire the buttons and pick the character limit. Submit
/// passes the input text to the callback and closes the panel for some name types.
/// </summary>
public class ChangeNamePanel : UIPanel, IUIGeneral
{
    #region « Path and Data »

    // ——— Path ———
    public const string RESPATH =
        "assets/res/prefabs/ui/panels/changenamepanel.prefab";


    public ReferenceCollector collector;

    public UnityEngine.UI.Button m_Btn_Bg;

    public TMPro.TextMeshProUGUI m_Txt_SubTitle;

    public TMPro.TextMeshProUGUI m_Txt_Message;

    public TMPro.TMP_InputField m_ITxt_Name;

    public CustomButton m_Btn_Cancel;

    public TMPro.TextMeshProUGUI m_Txt_Cancel;

    public CustomButton m_Btn_Submit;

    public TMPro.TextMeshProUGUI m_Txt_Submit;

    public CustomButton m_Btn_Close;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        // GetComponent returns null when the object has no ReferenceCollector; in that case
        // nothing is assigned and the fields keep their previous values.
        var com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Fields are bound by position, from index 0 (the background button) to index 8 (the close
        // button), so the ReferenceMap order must match. A wrong type at an index yields null
        // through `as` instead of throwing.
        var objs = collector.ReferenceMap;
        m_Btn_Bg = objs[0] as UnityEngine.UI.Button;
        m_Txt_SubTitle = objs[1] as TMPro.TextMeshProUGUI;
        m_Txt_Message = objs[2] as TMPro.TextMeshProUGUI;
        m_ITxt_Name = objs[3] as TMPro.TMP_InputField;
        m_Btn_Cancel = objs[4] as CustomButton;
        m_Txt_Cancel = objs[5] as TMPro.TextMeshProUGUI;
        m_Btn_Submit = objs[6] as CustomButton;
        m_Txt_Submit = objs[7] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[8] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Bg = null;
        m_Txt_SubTitle = null;
        m_Txt_Message = null;
        m_ITxt_Name = null;
        m_Btn_Cancel = null;
        m_Txt_Cancel = null;
        m_Btn_Submit = null;
        m_Txt_Submit = null;
        m_Btn_Close = null;
    }

    #endregion
    public ChangeNamePanel() : base(EUILayer.PopUp2, EUIRepelType.DoNothing, EUIRepelType.DoNothing, 0)
    {
    }

    private ChangeNameData m_Info;
    private TMPro.TextMeshProUGUI m_Txt_Placeholder;

    public void Open(object _obj)
    {
        // A non-null argument of another type throws InvalidCastException here, and OnShow
        // dereferences m_Info, so this must be set before the panel shows.
        m_Info = (ChangeNameData)_obj;
        Open();
    }

    protected override void OnShow()
    {
        // The placeholder is only typed as a Graphic, so the TMP text component is fetched to show
        // the default name.
        m_Txt_Placeholder = m_ITxt_Name.placeholder.GetComponent<TMPro.TextMeshProUGUI>();

        m_Btn_Cancel.onClick.AddListener(OnClickCancel);
        m_Btn_Submit.onClick.AddListener(OnClickSubmit);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Bg.onClick.AddListener(Close);

        // The default name appears only as the placeholder, so submitting without typing sends an
        // empty string to the callback.
        m_ITxt_Name.text = string.Empty;

        m_Txt_Placeholder.text = m_Info.defaultname;
        m_Txt_SubTitle.text = m_Info.title;
        m_Txt_Message.text = m_Info.message;
        m_Txt_Cancel.text = m_Info.cancelname;
        m_Txt_Submit.text = m_Info.submitname;

        SetInputLen();
    }

    protected override void OnDestroy()
    {
        m_Txt_Placeholder = null;
        m_Info = null;
    }

    private void OnClickCancel()
    {
        Close();
    }

    private void OnClickSubmit()
    {
        // Without a callback, Submit does nothing and the panel stays open.
        if (m_Info._callback != null)
        {
            m_Info._callback(m_ITxt_Name.text);
            // Player and CustomName leave the panel open after the callback, and so does any type
            // not listed here.
            switch (m_Info.type)
            {
                case ChangeNameData.ChangeNameType.Player:
                case ChangeNameData.ChangeNameType.CustomName:
                    break;
                case ChangeNameData.ChangeNameType.Pet:
                    Close();
                    break;
                case ChangeNameData.ChangeNameType.Stall:
                    Close();
                    break;
                case ChangeNameData.ChangeNameType.BPName:
                    Close();
                    break;
                case ChangeNameData.ChangeNameType.PVPSkyLadderName:
                    Close();
                    break;
            }
        }
    }

    private void SetInputLen()
    {
        // BPName names are limited to 3 characters, and every other type to 6.
        if (m_Info.type == ChangeNameData.ChangeNameType.BPName)
        {
            m_ITxt_Name.characterLimit = 3;
        }
        else
        {
            m_ITxt_Name.characterLimit = 6;
        }
    }
}
