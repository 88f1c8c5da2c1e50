/*
 * Wraps a Com_PetHead with a name, an attribute tier label, a health icon and an optional battle
 * status icon for one pet, and hides itself when no pet is in use. InitGeneralObjects builds the
 * inner head. Once per init cycle, guarded by m_FirstFlag, it hooks the head's button to open the
 * info window for the current pet. ClearGeneralObjects resets that flag, so a later initialisation
 * wires the listener again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_PetHeadBtn : IUIGeneral
{
    private bool m_FirstFlag = false;
    public CustomToggle Toggle;
    private PetData m_Info;
    public PetData Info
    {
        get
        {
            return m_Info;
        }
    }
    private void OnClickPet()
    {
        // Reads m_Info at click time, so it opens whichever pet SetData stored last.
        Manager<PetManager>.Instance.ShowPetInfoWindow(m_Info.data, PET_INFO_CLICK_TYPE.NONE);
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/com_petheadbtn.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_PetAttrStatus;
    public Com_PetHead m_Com_PetHead;
    public Image m_Img_Status;
    public Image m_Img_Healthy;


    public void SetVisible(bool flg)
    {
        this.collector.gameObject.SetActive(flg);
    }

    public void SetData(PetData info,  bool isstatus = false, Image dragImage = null)
    {
        m_Info = info;
        // A null pet or a useFlag of 0 hides the whole button, and m_Info keeps the value just
        // passed.
        if (info == null||info.useFlag==0)
        {
            this.collector.gameObject.SetActive(false);
            return;
        }

        this.collector.gameObject.SetActive(true);
        // FreeName is used instead of Name whenever it is not empty.
        if (string.IsNullOrEmpty(info.data.FreeName))
        {
            m_Txt_Name.text = info.data.Name;
        }
        else
        {
            m_Txt_Name.text = info.data.FreeName;
        }

        var baseNow = Manager<PetManager>.Instance.GetPetNowBaseValue(info.data);
        var baseTotal = Manager<PetManager>.Instance.GetPetTotalBaseValue(info.data);
        // The gap is the current base value minus the total; for example, 40 and 43 give -3, which
        // falls in the -1 to -5 band and shows "-3" in the second colour. Gaps from -6 to -10 use
        // the third colour, gaps below -10 the last colour, and zero or more the fixed label.
        var debaseValue = baseNow - baseTotal;

        if (debaseValue >= 0)
        {
            m_Txt_PetAttrStatus.text = "<color=#eba600>满档</color>";
        }
        else if (debaseValue >= -5 && debaseValue < 0)
        {
            m_Txt_PetAttrStatus.text = $"<color=#ff59ee>{baseNow - baseTotal}档</color>";
        }
        else if (debaseValue >= -10 && debaseValue < -5)
        {
            m_Txt_PetAttrStatus.text = $"<color=#27b0ff>{baseNow - baseTotal}档</color>";
        }
        else if (debaseValue < -10)
        {
            m_Txt_PetAttrStatus.text = $"<color=#939393>{baseNow - baseTotal}档</color>";
        }

        m_Img_Healthy.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.data.Injury));
        m_Com_PetHead.SetData(info.data, false, dragImage);
        if (isstatus)
        {
            // Only the low four bits select the icon; values 4 to 15 match no case and leave the
            // status image as it was.
            switch (info.data.DepartureBattleStatus & 0x0F)
            {
                case 0:
                    m_Img_Status.gameObject.SetActive(false);
                    break;
                case 1:
                    m_Img_Status.gameObject.SetActive(true);
                    m_Img_Status.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/icon_status03.png");
                    break;
                case 2:
                    m_Img_Status.gameObject.SetActive(true);
                    m_Img_Status.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/icon_status01.png");
                    break;
                case 3:
                    m_Img_Status.gameObject.SetActive(true);
                    m_Img_Status.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/icon_status04.png");
                    break;
            }
        }
        else
        {
            m_Img_Status.gameObject.SetActive(false);
        }
    }

    public void ShowRedPoint(int pointValue)
    {
        // The red dot belongs to the inner head and shows for any positive count.
        m_Com_PetHead.m_Img_RedDot.gameObject.SetActive(pointValue > 0);
    }

    private void OnInit()
    {
        // The flag stops repeated OnInit calls from adding the click listener twice.
        if(!m_FirstFlag){
            m_FirstFlag = true;
            Toggle = collector.gameObject.GetComponent<CustomToggle>();
            m_Com_PetHead.Button?.onClick.AddListener(OnClickPet);
        }
    }

    private void OnClear()
    {
        m_FirstFlag = false;
        Toggle = null;
        m_Info = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var c = collectorObj.GetComponent<ReferenceCollector>();
        if (c != null)
        {
            InitGeneralObjects(c);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var materialDic = collector.ReferenceMap;
        m_Txt_Name = materialDic[0] as TextMeshProUGUI;
        m_Txt_PetAttrStatus = materialDic[1] as TextMeshProUGUI;
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(materialDic[2] as ExportUI);
        m_Img_Status = materialDic[3] as UnityEngine.UI.Image;
        m_Img_Healthy = materialDic[4] as UnityEngine.UI.Image;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Txt_Name = null;
        m_Txt_PetAttrStatus = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Img_Status = null;
        m_Img_Healthy = null;
    }

}
