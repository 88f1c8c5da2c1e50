/*
 * Fills one reusable row of the player buff list from a Proto_BuffInfo. InitGeneralObjects binds
 * the row's widgets from a ReferenceCollector. SetData then shows the icon and texts, reveals only
 * the controls that the buff's Id calls for, and wires those controls to RoleManager requests for
 * the given uid. For Id 103 a Timer keeps a countdown line under the description current until
 * OnClear or the next SetData destroys it. Rows are reused, so every SetData first resets what an
 * earlier call may have left behind.
 */
using Mulova;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_BuffListTemplate : IUIGeneral
{
    public const string RESPATH =
        "assets/res/prefabs/ui/panels/playersidebarpanel/com_bufflisttemplate.prefab";

    public ReferenceCollector collector;
    public Com_Buff m_Com_ListBuff;
    public TextMeshProUGUI m_Txt_Buff;
    public Slider m_USld_Bar;
    public TextMeshProUGUI m_Txt_BarValue;
    public TextMeshProUGUI m_Txt_Describe;
    public CustomButton m_Btn_ReplenishBtn;
    public Slider m_Sld_TimeSwitch;


    /// <summary>
    /// Description text as it was before the countdown line was added; OnLimitedAttrTimeCall
    /// appends to this saved text, so each tick replaces the line instead of stacking another one.
    /// </summary>
    string m_limitedTemp;
    private Timer m_LimitedAttrTime;
    private string m_cradTemp;

    private void OnInit()
    {
    }

    private void OnClear()
    {
        // Stops the countdown so its callback no longer writes into a row whose text fields are
        // about to be nulled.
        m_LimitedAttrTime?.Destroy();
        m_LimitedAttrTime = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Slots are read by position, so indices 0 to 6 must match the order in which the prefab's
        // collector lists these widgets; a mismatch makes the 'as' casts yield null.
        var _data = collector.ReferenceMap;
        m_Com_ListBuff = new();
        m_Com_ListBuff.InitGeneralObjects(_data[0] as ExportUI);
        m_Txt_Buff = _data[1] as TextMeshProUGUI;
        m_USld_Bar = _data[2] as Slider;
        m_Txt_BarValue = _data[3] as TextMeshProUGUI;
        m_Txt_Describe = _data[4] as TextMeshProUGUI;
        m_Btn_ReplenishBtn = _data[5] as CustomButton;
        m_Sld_TimeSwitch = _data[6] as Slider;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear runs first, while the text fields are still set, and the nested Com_Buff is
        // cleared before its reference is dropped.
        OnClear();
        collector = null;
        m_Com_ListBuff.ClearGeneralObjects();
        m_Com_ListBuff = null;
        m_Txt_Buff = null;
        m_USld_Bar = null;
        m_Txt_BarValue = null;
        m_Txt_Describe = null;
        m_Btn_ReplenishBtn = null;
        m_Sld_TimeSwitch = null;
    }

    public void SetData(Proto_BuffInfo data, string uid, bool cardFlag, bool stoneSwitch, bool petExpPool,
        long petExpLeft, long petExpLimit, bool battleSpeed)
    {
        m_Com_ListBuff.m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/" + data.Icon + ".png");
        m_Txt_Buff.text = data.Str;
        m_Txt_Describe.text = data.Str2;
        // Hides every optional control and ends any running countdown, because a pooled row may
        // still show the switch, button, bar or timer of the buff it held before.
        m_Sld_TimeSwitch.gameObject.SetActive(false);
        m_Btn_ReplenishBtn.gameObject.SetActive(false);
        m_USld_Bar.gameObject.SetActive(false);
        m_LimitedAttrTime?.Destroy();
        m_LimitedAttrTime = null;
        // Id 1 shows the switch, whose position mirrors cardFlag, and a click sends the request
        // that flips it. Assigning onClick replaces the handler left by any earlier SetData
        // instead of adding a second one.
        if (data.Id == 1)
        {
            m_Sld_TimeSwitch.gameObject.SetActive(true);
            if (cardFlag)
            {
                m_Sld_TimeSwitch.value = 1;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendMenu(2, "停止打卡", uid);
                };
            }
            else
            {
                m_Sld_TimeSwitch.value = 0;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendMenu(2, "确定打卡", uid);
                };
            }
        }

        if (data.Id == 5)
        {
            m_Btn_ReplenishBtn.gameObject.SetActive(true);
            // The button persists across reuse, so old listeners are dropped before this one is
            // added; otherwise one click would fire once per earlier SetData.
            m_Btn_ReplenishBtn.onClick.RemoveAllListeners();
            m_Btn_ReplenishBtn.onClick.AddListener(() =>
            {
                // Opens the pool for the globally selected player, then closes the whole buff
                // panel.
                Manager<RoleManager>.Instance.OpenHpMpPool(PlayerDataHolder.SelectPlayerUid);
                UIManager.GetUIPanel<PlayerBuffPanel>().Close();
            });
        }

        if (data.Id == 10)
        {
            m_Sld_TimeSwitch.gameObject.SetActive(true);
            // Both branches send the same request; only the shown switch position depends on
            // stoneSwitch.
            if (stoneSwitch)
            {
                m_Sld_TimeSwitch.value = 1;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendMenu(4, "", uid);
                };
            }
            else
            {
                m_Sld_TimeSwitch.value = 0;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendMenu(4, "", uid);
                };
            }
        }

        if (data.Id == 103)
        {
            // Seconds left, taken from the buff's end time minus server time; once that end time
            // has passed, no countdown is shown.
            var duration = data.Time - TimeManager.GetServerTime();
            if (duration > 0)
            {
                // Hours and Minutes are components of the TimeSpan, so 5400 s reads 01:30, while
                // whole days are dropped and 90000 s reads 01:00.
                var ts = System.TimeSpan.FromSeconds(duration);
                m_limitedTemp = m_Txt_Describe.text;
                m_Txt_Describe.text =
                    $"{m_limitedTemp}\n剩余时间：<color=#DDDF06>{ts.Hours:D2}:{ts.Minutes:D2}</color>";
                if (m_LimitedAttrTime == null)
                {
                    // OnLimitedAttrTimeCall formats this timer's CurLoopTimes as the seconds left.
                    m_LimitedAttrTime = Timer.Create(OnLimitedAttrTimeCall, 1f, duration, false);
                }
                else
                {
                    // A timer still held here is reset to the new duration rather than created
                    // again.
                    m_LimitedAttrTime.SetLoop(duration);
                }

                m_LimitedAttrTime.ReStart();
            }
        }

        if (data.Id == 12)
        {
            m_Sld_TimeSwitch.gameObject.SetActive(true);
            if (petExpPool)
            {
                m_Sld_TimeSwitch.value = 1;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendMenu(12, "关闭宠物经验池", uid);
                };
            }
            else
            {
                m_Sld_TimeSwitch.value = 0;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendMenu(12, "开启宠物经验池", uid);
                };
            }

            m_USld_Bar.gameObject.SetActive(true);
            // Fill ratio by float division: 300 left of a 1200 limit gives 0.25; a limit of 0
            // yields Infinity or NaN rather than an exception.
            m_USld_Bar.value = (float)petExpLeft / petExpLimit;
            m_Txt_BarValue.text = $"{petExpLeft}/{petExpLimit}";
        }

        if (data.Id == 14)
        {
            m_Sld_TimeSwitch.gameObject.SetActive(true);
            // Switch position mirrors battleSpeed, and the click sends SendSetSpeedFlg with the
            // text chosen by the current state.
            if (battleSpeed)
            {
                m_Sld_TimeSwitch.value = 1;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendSetSpeedFlg("关闭加速", uid);
                };
            }
            else
            {
                m_Sld_TimeSwitch.value = 0;
                m_Sld_TimeSwitch.GetComponent<PointerClickListener>().onClick = (go) =>
                {
                    Manager<RoleManager>.Instance.SendSetSpeedFlg("开启加速", uid);
                };
            }
        }

        if (data.Id == 15)
        {
            // Here data.Time is read as Unix seconds, converted to the device's local time and
            // shown as year, month, day, hour and minute.
            var value = System.DateTimeOffset.FromUnixTimeSeconds(data.Time).LocalDateTime;
            m_cradTemp = m_Txt_Describe.text;
            m_Txt_Describe.text =
                $"{m_cradTemp}\n到期时间：<color=#DDDF06>{value.Year}年{value.Month:D2}月{value.Day:D2}日 {value.Hour:D2}:{value.Minute:D2}</color>";
        }
    }


    void OnLimitedAttrTimeCall()
    {
        // Rebuilds the line from the saved base text on every tick, using the same hour:minute
        // format as SetData.
        var ts = System.TimeSpan.FromSeconds(m_LimitedAttrTime.CurLoopTimes);
        m_Txt_Describe.text = $"{m_limitedTemp}\n剩余时间：<color=#DDDF06>{ts.Hours:D2}:{ts.Minutes:D2}</color>";
    }
}
