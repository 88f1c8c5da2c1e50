/*
 * Shows one attribute row as a label and a number taken from a player's data. SetData writes the
 * label, fetches PlayerData for the uid from PlayerDataHolder, and uses the label text itself as
 * the key that decides which property is displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Com_attrs : IUIGeneral
{
    #region 界面组件
    public const string RESPATH = "assets/res/prefabs/ui/panels/backpackpanel/com_attrs.prefab";
    public ReferenceCollector collector;
    public Text m_Txt_text;
    public Text m_Txt_num;


    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Two positional ReferenceMap entries, the label first and then the number. Both are legacy UI
    /// Text rather than TextMeshPro.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var index = 0;
        var objs = collector.ReferenceMap;
        m_Txt_text = objs[index] as Text; index++;
        m_Txt_num = objs[index] as Text; index++;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Txt_text = null;
        m_Txt_num = null;
    }

    #endregion
    /// <summary>
    /// The label must match one of the eighteen case strings exactly. Any other label is still
    /// shown, but the number text keeps whatever it held before. The player lookup runs before the
    /// switch, whatever the label is.
    /// </summary>
    public void SetData(string attname, string uid)
    {
        m_Txt_text.text = attname;
        PlayerData  playerData = PlayerDataHolder.GetPlayerFromUid(uid);
        switch (attname)
        {
            // Each case converts one numeric property with ToString, so a label and its property
            // are paired only through this switch. Renaming a displayed label means changing its
            // case string too.
            case "攻击":
                m_Txt_num.text = playerData.AttackPower.ToString();
                break;
            case "防御":
                m_Txt_num.text = playerData.DefencePower.ToString();
                break;
            case "敏捷":
                m_Txt_num.text = playerData.Agility.ToString();
                break;
            case "回复":
                m_Txt_num.text = playerData.Recovery.ToString();
                break;
            case "精神":
                m_Txt_num.text = playerData.MagicPower.ToString();
                break;
            case "魔攻":
                m_Txt_num.text = playerData.magicStr.ToString();
                break;
            case "生命":
                m_Txt_num.text = playerData.maxHp.ToString();
                break;
            case "魔量":
                m_Txt_num.text = playerData.maxMp.ToString();
                break;
            case "必杀":
                m_Txt_num.text = playerData.ModCritical.ToString();
                break;
            case "反击":
                m_Txt_num.text = playerData.ModCounter.ToString();
                break;
            case "命中":
                m_Txt_num.text = playerData.ModHitRate.ToString();
                break;
            case "闪躲":
                m_Txt_num.text = playerData.ModAvoid.ToString();
                break;
            case "中毒":
                m_Txt_num.text = playerData.Poison.ToString();
                break;
            case "昏睡":
                m_Txt_num.text = playerData.Sleep.ToString();
                break;
            case "石化":
                m_Txt_num.text = playerData.Stone.ToString();
                break;
            case "醉酒":
                m_Txt_num.text = playerData.Drunk.ToString();
                break;
            case "混乱":
                m_Txt_num.text = playerData.Confusion.ToString();
                break;
            case "遗忘":
                m_Txt_num.text = playerData.Amnesia.ToString();
                break;
            default:
                break;
        }
    }
}
