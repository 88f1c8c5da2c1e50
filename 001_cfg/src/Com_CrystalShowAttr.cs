/*
 * Shows up to three attribute lines, each as a label with a min~max range, in a colour picked by a
 * line value. InitGeneralObjects binds three TextMeshProUGUI fields from ReferenceMap slots 0 to
 * 2, and OnInit packs them into txtList in that order. ShowAttr hides every label, fills one label
 * per entry of the proto's Attr list, and re-shows only those. ClearGeneralObjects drops the
 * references.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using System;
using Tower;

public class Com_CrystalShowAttr : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/com_crystalshowattr.prefab";
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_Attr1;
	public TextMeshProUGUI m_Txt_Attr2;
	public TextMeshProUGUI m_Txt_Attr3;
    /// <summary>
    /// Labels in display order: entry i of the proto's Attr list is written to txtList[i].
    /// </summary>
    public TextMeshProUGUI[] txtList;

    private void OnInit()
    {
        // Built after the fields are assigned, so the array holds the three labels just read from
        // the collector.
        txtList = new TextMeshProUGUI[] {m_Txt_Attr1, m_Txt_Attr2, m_Txt_Attr3 };
    }

    private void OnClear()
    {
    }
    public string GetResPath()
	{
		return RESPATH;
	}
    #region Auto Code
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
            InitGeneralObjects(rc);
    }

    /// <summary>
    /// Slots 0, 1 and 2 must hold TextMeshProUGUI components; any other type yields null through
    /// the 'as' cast.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Txt_Attr1 = objs[0] as TextMeshProUGUI;
        m_Txt_Attr2 = objs[1] as TextMeshProUGUI;
        m_Txt_Attr3 = objs[2] as TextMeshProUGUI;

            OnInit();

            }
            public void ClearGeneralObjects()
            {
                OnClear();
                this.collector = null;
                m_Txt_Attr1 = null;
        m_Txt_Attr2 = null;
        m_Txt_Attr3 = null;
            }
    #endregion

    /// <summary>
    /// Attr entries map one-to-one onto the three labels, so datas.Attr is expected to hold at most
    /// three entries. The line argument picks one colour for every label shown in this call.
    /// </summary>
    public void ShowAttr(Proto_Crystal_Attr datas,int line)
    {
        // Hiding every label first stops labels left over from an earlier, longer call from
        // staying visible. For example, after showing three entries, a call with one entry leaves
        // labels two and three hidden.
        for (int i = 0; i < txtList.Length; i++)
        {
            txtList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < datas.Attr.Count; i++)
        {
            var idx = i;
            var text = txtList[idx];
            var attr = datas.Attr[idx];
            // Maps the short Type code to a display label followed by the range: for Type "HP"
            // with Min 10 and Max 20 the text becomes "生命+10~20". A Type that matches no case
            // leaves the label's previous text unchanged, yet the label is still recoloured and
            // shown below.
            switch (attr.Type)
            {
                case "攻":
                    text.text = string.Format("攻击+{0}~{1}",attr.Min, attr.Max);
                    break;
                case "防":
                    text.text = string.Format("防御+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "敏":
                    text.text = string.Format("敏捷+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "魔":
                    text.text = string.Format("精神+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "睡耐":
                    text.text = string.Format("昏睡+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "混耐":
                    text.text = string.Format("混乱+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "石耐":
                    text.text = string.Format("石化+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "忘耐":
                    text.text = string.Format("遗忘+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "毒耐":
                    text.text = string.Format("中毒+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "酒耐":
                    text.text = string.Format("醉酒+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "必杀":
                    text.text = string.Format("必杀+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "反击":
                    text.text = string.Format("反击+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "闪避":
                    text.text = string.Format("闪避+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "命中":
                    text.text = string.Format("命中+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "HP":
                    text.text = string.Format("生命+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "MP":
                    text.text = string.Format("魔法+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "魔攻":
                    text.text = string.Format("魔攻+{0}~{1}", attr.Min, attr.Max);
                    break;
                case "回复":
                    text.text = string.Format("回复+{0}~{1}", attr.Min, attr.Max);
                    break;
            }
            // The colour depends only on line: 0 gives a custom RGB colour, 1 green and 2 blue,
            // while 3 and any other value share one custom RGB colour.
            switch (line)
            {
                case 0:
                    text.color = new Color32(209, 59, 198, 255);
                    break;
                case 1:
                    text.color = Color.green;
                    break;
                case 2:
                    text.color = Color.blue;
                    break;
                case 3:
                    text.color = new Color32(129, 148, 164, 255);
                    break;
                default:
                    text.color = new Color32(129, 148, 164, 255);
                    break;
            }
            // Only labels that received an entry are re-enabled; labels past datas.Attr.Count stay
            // hidden from the first loop.
            text.gameObject.SetActive(true);
        }
    }
}
