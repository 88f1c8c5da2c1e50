/*
 * Runs the character creation popup, where the player picks a portrait, a look and a name, and
 * spreads 30 stat points and 10 element points before submitting. OnShow wires every button,
 * slider and portrait, then clicks the first portrait so a character is shown. The stat and
 * element properties read and write through to the LoginManager singleton, so the sliders, the
 * text labels and that manager share one set of values. Portrait, look and colour buttons all
 * rewrite LoginManager.CurrentAnimationId and then rebuild m_CurrentPlayerPet from it.
 * OnClickSubmit copies the slider values back, checks the totals and hands off to AddNewAccount,
 * which uses the slot given to Open.
 */
using cfg.Player;
using Hotfix;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class CharacterCreationPanel : UIPanel
{
    /// <summary>
    /// 当前坐骑形象索引
    /// </summary>
    private int currentPetAnimation = 1;

    /// <summary>
    /// Registers the panel on the PopUp layer with EUIRepelType.None for both repel settings and a
    /// final argument of 0.
    /// </summary>
    public CharacterCreationPanel() : base(EUILayer.PopUp, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    /// <summary>
    /// Slot into DataCenterHotfix.Account that AddNewAccount reads the account key and password
    /// from, so it must be set through Open(int) before submitting.
    /// </summary>
    private int m_Index;

    /// <summary>
    /// Stores the slot before calling the base Open, so the index is already in place when OnShow
    /// runs and when the player submits.
    /// </summary>
    public void Open(int index)
    {
        m_Index = index;
        Open();
    }

    protected override void OnShow()
    {
        // Must be created before the first portrait click below, because ShowRoleDraw calls
        // SetData on it.
        mCharacterEnity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());
        // On the EnrerGame event, OnEnrerGameEvent closes the loading screen and this panel once a
        // game switch is reported.
        TrustEventHandle(SingletonExt<EventCenter>.Instance.EnrerGame.Add(OnEnrerGameEvent));
        m_CurrentPlayerPet = new List<uint>();
        m_Btn_Name.onClick.AddListener(OnClickRandomName);
        // Each stat slider passes a fixed type code: 0 HP, 1 attack, 2 defence, 3 speed, 4 magic,
        // matching the switch cases in OnChangePropertySliderValue.
        m_USld_HP.onValueChanged.AddListener((arg) =>
        {
            OnChangePropertySliderValue(arg, 0);
        });
        m_USld_Attack.onValueChanged.AddListener((arg) =>
        {
            OnChangePropertySliderValue(arg, 1);
        });
        m_USld_Defence.onValueChanged.AddListener((arg) =>
        {
            OnChangePropertySliderValue(arg, 2);
        });
        m_USld_Speed.onValueChanged.AddListener((arg) =>
        {
            OnChangePropertySliderValue(arg, 3);
        });
        m_USld_Magic.onValueChanged.AddListener((arg) =>
        {
            OnChangePropertySliderValue(arg, 4);
        });

        // Element sliders use codes 0 earth, 1 water, 2 fire, 3 wind for
        // OnChangeProperty1SliderValue.
        m_USld_Earth.onValueChanged.AddListener((arg) =>
        {
            OnChangeProperty1SliderValue(arg, 0);
        });
        m_USld_Water.onValueChanged.AddListener((arg) =>
        {
            OnChangeProperty1SliderValue(arg, 1);
        });
        m_USld_Fire.onValueChanged.AddListener((arg) =>
        {
            OnChangeProperty1SliderValue(arg, 2);
        });
        m_USld_Wind.onValueChanged.AddListener((arg) =>
        {
            OnChangeProperty1SliderValue(arg, 3);
        });

        m_Btn_Arms.onClick.AddListener(OnClickArms);
        m_Btn_Close.onClick.AddListener(OnClickClose);
        m_Btn_Background.onClick.AddListener(OnClickClose);
        m_Btn_Colour.onClick.AddListener(OnClickChangeRoleColor);
        m_Btn_Direction.onClick.AddListener(OnClickDirectionCallback);
        m_Btn_Confirm.onClick.AddListener(OnClickSubmit);
        m_Btn_SelectedBtn2.onClick.AddListener(RefreFatOrThin);

        // The 28 fixed portrait widgets are copied into an array so the loop can address them by
        // index, which assumes MAX_CHARACTER_COUNT is 28.
        m_PlayerHeads = new Com_PlayerHead[CharacterAndRidePetsPortraitData.MAX_CHARACTER_COUNT];
        m_PlayerHeads[0] = m_Com_PlayerHead1;
        m_PlayerHeads[1] = m_Com_PlayerHead2;
        m_PlayerHeads[2] = m_Com_PlayerHead3;
        m_PlayerHeads[3] = m_Com_PlayerHead4;
        m_PlayerHeads[4] = m_Com_PlayerHead5;
        m_PlayerHeads[5] = m_Com_PlayerHead6;
        m_PlayerHeads[6] = m_Com_PlayerHead7;
        m_PlayerHeads[7] = m_Com_PlayerHead8;
        m_PlayerHeads[8] = m_Com_PlayerHead9;
        m_PlayerHeads[9] = m_Com_PlayerHead10;
        m_PlayerHeads[10] = m_Com_PlayerHead11;
        m_PlayerHeads[11] = m_Com_PlayerHead12;
        m_PlayerHeads[12] = m_Com_PlayerHead13;
        m_PlayerHeads[13] = m_Com_PlayerHead14;
        m_PlayerHeads[14] = m_Com_PlayerHead15;
        m_PlayerHeads[15] = m_Com_PlayerHead16;
        m_PlayerHeads[16] = m_Com_PlayerHead17;
        m_PlayerHeads[17] = m_Com_PlayerHead18;
        m_PlayerHeads[18] = m_Com_PlayerHead19;
        m_PlayerHeads[19] = m_Com_PlayerHead20;
        m_PlayerHeads[20] = m_Com_PlayerHead21;
        m_PlayerHeads[21] = m_Com_PlayerHead22;
        m_PlayerHeads[22] = m_Com_PlayerHead23;
        m_PlayerHeads[23] = m_Com_PlayerHead24;
        m_PlayerHeads[24] = m_Com_PlayerHead25;
        m_PlayerHeads[25] = m_Com_PlayerHead26;
        m_PlayerHeads[26] = m_Com_PlayerHead27;
        m_PlayerHeads[27] = m_Com_PlayerHead28;

        for (int i = 0; i < CharacterAndRidePetsPortraitData.MAX_CHARACTER_COUNT; i++)
        {
            // Copied per pass so each click lambda captures its own index and not the shared loop
            // variable.
            var index = i;
            // The portrait shows MinCharacterImage[i], while clicking it loads the id two above
            // it, for example 100001 shown and 100003 loaded. OnClickChangeRoleColor reverses this
            // by subtracting 2 to get the icon back.
            var playerid = CharacterAndRidePetsPortraitData.MinCharacterImage[i] + 2;
            var itemid = (CharacterAndRidePetsPortraitData.MinCharacterImage[i]);
            m_PlayerHeads[i].SetEmpty();
            m_PlayerHeads[i].SetHead((int)itemid);
            m_PlayerHeads[i].SetBox(0, 0);
            m_PlayerHeads[i].button.onClick.AddListener(() =>
            {
                ShowRoleDraw(playerid);
                // Only one portrait shows its selection marker: the previous one is hidden before
                // the clicked one is shown, and its icon image is kept for later colour changes.
                if (m_Select != null)
                    m_Select.SetActive(false);
                m_Select = m_PlayerHeads[index].m_Obj_Select;
                m_Select.SetActive(true);
                m_currSelectHeadIcon = m_PlayerHeads[index].m_Img_Icon;
            });
        }
        // Simulates a click on the first portrait, so a model, m_Select and m_currSelectHeadIcon
        // all exist before any colour or submit action.
        m_PlayerHeads[0].button.onClick.Invoke();
        // Sets only the remaining-point labels to the full budgets. The per-stat values themselves
        // are read from LoginManager and are zeroed in OnDestroy.
        this.remainingPropertyPoint = 30;
        this.remainingAttributePoint = 10;
        m_Obj_Selected2.SetActive(fatOrThin);
    }

    protected override void OnDestroy()
    {
        // Releases the preview entity. The stat setters below also write 0 into LoginManager and
        // refresh their labels, so the next panel starts from zero.
        mCharacterEnity.Destroy();
        mCharacterEnity = null;
        m_Select = null;
        m_PlayerHeads = null;
        m_CurrentPlayerPet.Clear();
        m_CurrentPlayerPet = null;
        AttackPoint = 0;
        DefencePoint = 0;
        HpPoint = 0;
        SpeedPoint = 0;
        MagicPoint = 0;
        EarthPoint = 0;
        WaterPoint = 0;
        FirePoint = 0;
        WindPoint = 0;
    }

    private void OnEnrerGameEvent(ENRER_GAME_TYPE type)
    {
        // Other entry types are ignored. On a game switch the loading screen opened by
        // AddNewAccount is closed together with this panel.
        if (type == ENRER_GAME_TYPE.SWITCH_GAME)
        {
            Manager<LoginManager>.Instance.CloseLoading();
            Close();
        }
    }
    /// <summary>
    /// 剩余属性点数
    /// </summary>
    private int m_RemainingPropertyPoint;
    /// <summary>
    /// Setting this also refreshes m_Txt_Attr, so every recalculation in
    /// OnChangePropertySliderValue updates the label.
    /// </summary>
    private int remainingPropertyPoint
    {
        get
        {
            return m_RemainingPropertyPoint;
        }
        set
        {
            m_RemainingPropertyPoint = value;
            m_Txt_Attr.text = m_RemainingPropertyPoint.ToString();
        }
    }
    /// <summary>
    /// 属性魔法点数
    /// </summary>
    public int MagicPoint
    {
        // Reads and writes go straight to LoginManager, so this panel holds no copy of the value.
        // The same holds for HpPoint, AttackPoint, DefencePoint and SpeedPoint below.
        get
        {
            return Manager<LoginManager>.Instance.MagicPoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.MagicPoint = value;
            m_Txt_Magic.text = value.ToString();
        }
    }
    /// <summary>
    /// 属性Hp
    /// </summary>
    public int HpPoint
    {
        get
        {
            return Manager<LoginManager>.Instance.HpPoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.HpPoint = value;
            m_Txt_Hp.text = value.ToString();
        }
    }
    /// <summary>
    /// 属性攻击点数
    /// </summary>
    public int AttackPoint
    {
        get
        {
            return Manager<LoginManager>.Instance.AttackPoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.AttackPoint = value;
            m_Txt_Attack.text = value.ToString();
        }
    }
    /// <summary>
    /// 属性防御点数
    /// </summary>
    public int DefencePoint
    {
        get
        {
            return Manager<LoginManager>.Instance.DefencePoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.DefencePoint = value;
            m_Txt_Defence.text = value.ToString();
        }
    }
    /// <summary>
    /// 属性速度点数
    /// </summary>
    public int SpeedPoint
    {
        get
        {
            return Manager<LoginManager>.Instance.SpeedPoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.SpeedPoint = value;
            m_Txt_Speed.text = value.ToString();
        }
    }

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string CharacterName
    {
        // The getter reads the input field, which may hold typed text that was never sent to
        // LoginManager, while the setter updates both.
        get
        {
            return m_ITxt_Name.text;
        }
        private set
        {
            Manager<LoginManager>.Instance.CharacterName = value;
            m_ITxt_Name.text = value;
        }
    }

    /// <summary>
    /// Joins one random entry from each of the three name tables. Random.Range with int arguments
    /// excludes the upper bound, so each index is valid, but each table must be non-empty,
    /// otherwise Range(0,0) gives 0 and the lookup throws.
    /// </summary>
    public void OnClickRandomName()
    {
        var preList = Manager<cfg.ConfigManager>.Instance.GetTbNamePreConfig().DataList;
        var midList = Manager<cfg.ConfigManager>.Instance.GetTbNameMidConfig().DataList;
        var endList = Manager<cfg.ConfigManager>.Instance.GetTbNameEndConfig().DataList;
        int preRandomIndex = UnityEngine.Random.Range(0, preList.Count);
        int midRandomIndex = UnityEngine.Random.Range(0, midList.Count);
        int endRandomIndex = UnityEngine.Random.Range(0, endList.Count);
        CharacterName = preList[preRandomIndex].Name + midList[midRandomIndex].Name + endList[endRandomIndex].Name;
    }

    /// <summary>
    /// Masks filtered words with "*" first and then cuts the result to six characters, so a masked
    /// word counts toward the limit.
    /// </summary>
    public void CharacterNameLengthLimitation()
    {
        string result = string.Empty;
        WordFilter.filter(m_ITxt_Name.text, out result,1,false,false,"*");
        m_ITxt_Name.text = result;
        if (m_ITxt_Name.text.Length > 6)
        {
            m_ITxt_Name.text = m_ITxt_Name.text.Substring(0, 6);
        }
    }

    /// <summary>
    /// 属性滑动条改变的事件
    /// </summary>
    /// <param name="arg0"></param>
    private void OnChangePropertySliderValue(float arg0, int type)
    {
        // The cap for the dragged stat is 30 minus the other four stats. For example, with attack
        // 10, defence 5, speed 5 and magic 5, HP can go no higher than 5.
        var finalValue = 0;
        // The float is truncated, so a drag to 7.8 counts as 7.
        var value = (int)arg0;
        switch (type)
        {
            case 0:
                finalValue = 30 - (AttackPoint + DefencePoint + SpeedPoint + MagicPoint);
                break;
            case 1:
                finalValue = 30 - (HpPoint + DefencePoint + SpeedPoint + MagicPoint);
                break;
            case 2:
                finalValue = 30 - (AttackPoint + HpPoint + SpeedPoint + MagicPoint);
                break;
            case 3:
                finalValue = 30 - (AttackPoint + DefencePoint + HpPoint + MagicPoint);
                break;
            case 4:
                finalValue = 30 - (AttackPoint + DefencePoint + SpeedPoint + HpPoint);
                break;
        }
        // A drag past the cap is pulled back. In the example, moving HP to 8 stores 5, and the
        // slider is reset to 5.
        if (value > finalValue)
            value = finalValue;
        switch (type)
        {
            case 0:
                HpPoint = value;
                // In Unity, setting Slider.value raises onValueChanged again. The nested call sees
                // the already clamped value, which is within the cap, so it stores the same number
                // and stops.
                m_USld_HP.value = value;
                break;
            case 1:
                AttackPoint = value;
                m_USld_Attack.value = value;
                break;
            case 2:
                DefencePoint = value;
                m_USld_Defence.value = value;
                break;
            case 3:
                SpeedPoint = value;
                m_USld_Speed.value = value;
                break;
            case 4:
                MagicPoint = value;
                m_USld_Magic.value = value;
                break;
        }
        // Always recomputed from all five stats rather than adjusted by a delta, so the label
        // stays in line with LoginManager whatever path changed a stat.
        remainingPropertyPoint = 30 - (HpPoint + AttackPoint + DefencePoint + SpeedPoint + MagicPoint);
    }

    /// <summary>
    /// 剩余元素点数
    /// </summary>
    private int m_RemainingAttributePoint;
    /// <summary>
    /// Setting this refreshes m_Txt_Element, which shows how much of the 10 element points is left.
    /// </summary>
    private int remainingAttributePoint
    {
        get
        {
            return m_RemainingAttributePoint;
        }
        set
        {
            m_RemainingAttributePoint = value;
            m_Txt_Element.text = m_RemainingAttributePoint.ToString();
        }
    }
    /// <summary>
    /// 属性土
    /// </summary>
    public int EarthPoint
    {
        // Like the stat properties, the four element values live only in LoginManager.
        get
        {
            return Manager<LoginManager>.Instance.EarthPoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.EarthPoint = value;
            m_Txt_Earth.text = value.ToString();
        }
    }
    /// <summary>
    /// 属性水
    /// </summary>
    public int WaterPoint
    {
        get
        {
            return Manager<LoginManager>.Instance.WaterPoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.WaterPoint = value;
            m_Txt_Water.text = value.ToString();
        }
    }
    /// <summary>
    /// 属性火
    /// </summary>
    public int FirePoint
    {
        get
        {
            return Manager<LoginManager>.Instance.FirePoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.FirePoint = value;
            m_Txt_Fire.text = value.ToString();
        }
    }
    /// <summary>
    /// 属性风
    /// </summary>
    public int WindPoint
    {
        get
        {
            return Manager<LoginManager>.Instance.WindPoint;
        }
        private set
        {
            Manager<LoginManager>.Instance.WindPoint = value;
            m_Txt_Wind.text = value.ToString();
        }
    }

    /// <summary>
    /// 属性改变的事件
    /// </summary>
    /// <param name="arg0"></param>
    private void OnChangeProperty1SliderValue(float arg0, int type)
    {
        // Each element has a blocked opposite: earth is forced to 0 while fire is above 0, water
        // while wind is, fire while earth is, and wind while water is.
        var value = (int)arg0;
        switch (type)
        {
            case 0:
                if (FirePoint > 0)
                {
                    value = 0;
                }
                else
                {
                    // If the dragged element and one neighbour would exceed 10 together, that
                    // neighbour is cut to 10 minus the new value. For example, with water at 7,
                    // dragging earth to 5 lowers water to 5.
                    if (WaterPoint + value > 10)
                    {
                        // The chained assignment sets WaterPoint first and then the slider, which
                        // raises that slider's own change handler.
                        m_USld_Water.value = WaterPoint = 10 - value;
                    }
                    else if (WindPoint + value > 10)
                    {
                        m_USld_Wind.value = WindPoint = 10 - value;
                    }
                }
                break;
            case 1:
                if (WindPoint > 0)
                {
                    value = 0;
                }
                else
                {
                    if (EarthPoint + value > 10)
                    {
                        m_USld_Earth.value = EarthPoint = 10 - value;
                    }
                    else if (FirePoint + value > 10)
                    {
                        m_USld_Fire.value = FirePoint = 10 - value;
                    }
                }
                break;
            case 2:
                if (EarthPoint > 0)
                {
                    value = 0;
                }
                else
                {
                    if (WaterPoint + value > 10)
                    {
                        m_USld_Water.value = WaterPoint = 10 - value;
                    }
                    else if (WindPoint + value > 10)
                    {
                        m_USld_Wind.value = WindPoint = 10 - value;
                    }
                }
                break;
            case 3:
                if (WaterPoint > 0)
                {
                    value = 0;
                }
                else
                {
                    if (FirePoint + value > 10)
                    {
                        m_USld_Fire.value = FirePoint = 10 - value;
                    }
                    else if (EarthPoint + value > 10)
                    {
                        m_USld_Earth.value = EarthPoint = 10 - value;
                    }
                }
                break;
        }
        // The clamped or zeroed value is written back to both the property and the slider, so a
        // blocked drag snaps the slider to 0.
        switch (type)
        {
            case 0:
                EarthPoint = value;
                m_USld_Earth.value = value;
                break;
            case 1:
                WaterPoint = value;
                m_USld_Water.value = value;
                break;
            case 2:
                FirePoint = value;
                m_USld_Fire.value = value;
                break;
            case 3:
                WindPoint = value;
                m_USld_Wind.value = value;
                break;
        }
        // For example, earth 5 and water 5 leave 0. Submit requires this total to be exactly 10.
        remainingAttributePoint = 10 - (EarthPoint + WaterPoint + FirePoint + WindPoint);
    }
    /// <summary>
    /// 当前玩家 坐骑形象
    /// </summary>
    private List<uint> m_CurrentPlayerPet;
    /// <summary>
    /// 当前颜色偏移
    /// </summary>
    private uint m_CurrentColorNum;

    /// <summary>
    /// Holds the 28 portrait widgets in slot order. It is filled in OnShow and released in
    /// OnDestroy.
    /// </summary>
    private Com_PlayerHead[] m_PlayerHeads;
    /// <summary>
    /// Selection marker of the current portrait, kept so the next click can hide it.
    /// </summary>
    private GameObject m_Select;
    /// <summary>
    /// 初始化形象
    /// </summary>
    private void InitPlayerPet()
    {
        // Rebuilds six look ids around CurrentAnimationId: the id itself, then -2, -1, +1, +2 and
        // +3. For 100005 this gives [100005, 100003, 100004, 100006, 100007, 100008].
        m_CurrentPlayerPet.Clear();
        // Resets the index OnClickArms reads. Index 1 picks the id two below the current one,
        // 100003 in the example above.
        currentPetAnimation = 1;
        m_CurrentPlayerPet.Add(Manager<LoginManager>.Instance.CurrentAnimationId);
        m_CurrentPlayerPet.Add(Manager<LoginManager>.Instance.CurrentAnimationId - 2);
        m_CurrentPlayerPet.Add(Manager<LoginManager>.Instance.CurrentAnimationId - 1);
        m_CurrentPlayerPet.Add(Manager<LoginManager>.Instance.CurrentAnimationId + 1);
        m_CurrentPlayerPet.Add(Manager<LoginManager>.Instance.CurrentAnimationId + 2);
        m_CurrentPlayerPet.Add(Manager<LoginManager>.Instance.CurrentAnimationId + 3);
    }

    /// <summary>
    /// Preview of the character built on m_Com_PetAnimator. It is created in OnShow and destroyed
    /// in OnDestroy.
    /// </summary>
    private UICharacterEntity mCharacterEnity;

    private void OnClickArms()
    {
        // Shows the entry at currentPetAnimation. Nothing in this class changes that index from 1,
        // so the button always shows the id two below the current look.
        mCharacterEnity.SetData((int)m_CurrentPlayerPet[currentPetAnimation]);
    }
    public void OnClickClose()
    {
        Close();
    }
    /// <summary>
    /// 当前角色选中人物头像图标
    /// </summary>
    UnityEngine.UI.Image m_currSelectHeadIcon;
    /// <summary>
    /// 提交
    /// </summary>
    public void OnClickSubmit()
    {
        // Checks run in this order: empty name, whitespace, stat total, element total. Each
        // rejection shows a tip, plays sound 220 and returns before anything is sent.
        if (string.IsNullOrEmpty(m_ITxt_Name.text))
        {
            Manager<NotifyManager>.Instance.Tip("没有输入名字！");
            Singleton<AudioUtil>.Instance.PlaySE(220);
            return;
        }
        string input_Name = m_ITxt_Name.text;
        // Rejects any whitespace character anywhere in the name, including tabs and full-width
        // spaces that char.IsWhiteSpace recognises.
        for (int i = 0; i < input_Name.Length; i++)
        {
            if (char.IsWhiteSpace(input_Name[i]))
            {
                Manager<NotifyManager>.Instance.Tip("名字里面不可以有空白！");
                Singleton<AudioUtil>.Instance.PlaySE(220);
                return;
            }
        }
        // Copies the slider positions back into LoginManager, so the checks below use what the
        // sliders show.
        Manager<LoginManager>.Instance.HpPoint = (int)m_USld_HP.value;
        Manager<LoginManager>.Instance.AttackPoint = (int)m_USld_Attack.value;
        Manager<LoginManager>.Instance.DefencePoint = (int)m_USld_Defence.value;
        Manager<LoginManager>.Instance.SpeedPoint = (int)m_USld_Speed.value;
        Manager<LoginManager>.Instance.MagicPoint = (int)m_USld_Magic.value;
        Manager<LoginManager>.Instance.EarthPoint = (int)m_USld_Earth.value;
        Manager<LoginManager>.Instance.WaterPoint = (int)m_USld_Water.value;
        Manager<LoginManager>.Instance.FirePoint = (int)m_USld_Fire.value;
        Manager<LoginManager>.Instance.WindPoint = (int)m_USld_Wind.value;

        // All 30 stat points must be placed. Any leftover makes the sum fall short, so the
        // submission is refused.
        if (Manager<LoginManager>.Instance.HpPoint + Manager<LoginManager>.Instance.AttackPoint
            + Manager<LoginManager>.Instance.DefencePoint + Manager<LoginManager>.Instance.SpeedPoint
            + Manager<LoginManager>.Instance.MagicPoint != 30)
        {
            Manager<NotifyManager>.Instance.Tip("请将状态的点数分配完毕！");
            Singleton<AudioUtil>.Instance.PlaySE(220);
            return;
        }
        if (Manager<LoginManager>.Instance.EarthPoint + Manager<LoginManager>.Instance.WaterPoint
            + Manager<LoginManager>.Instance.FirePoint + Manager<LoginManager>.Instance.WindPoint != 10)
        {
            Manager<NotifyManager>.Instance.Tip("请将属性的点数分配完毕！");
            Singleton<AudioUtil>.Instance.PlaySE(220);
            return;
        }

        // The name is stored only after every check passes. It is taken from the input field as it
        // stands, without the filter in CharacterNameLengthLimitation.
        Manager<LoginManager>.Instance.CharacterName = m_ITxt_Name.text;

        AddNewAccount();
        Singleton<AudioUtil>.Instance.PlaySE(217);
    }

    void AddNewAccount()
    {

        // Uses the slot stored by Open(int). The index must be valid for DataCenterHotfix.Account,
        // or this lookup fails.
        PlayerDataHolder.accountId = Singleton<DataCenterHotfix>.Instance.Account[m_Index].cdkey;
        PlayerDataHolder.accountPwd = Singleton<DataCenterHotfix>.Instance.Account[m_Index].pass;
        // With a network connection the creation is sent at once. Otherwise CreateNewFlag is left
        // set on LoginManager, a loading screen with a 5 second timeout is opened and a connection
        // is started.
        if (NetworkManager.isAvaliable)
        {
            Manager<LoginManager>.Instance.SendCreateSuccess();
            return;
        }

        Manager<LoginManager>.Instance.CreateNewFlag = true;
        Manager<LoginManager>.Instance.OpenLoading(5f, "服务器连接超时");
        Manager<NetManager>.Instance.Connect(null, 0);
    }

    /// <summary>
    /// 显示角色模型
    /// </summary>
    /// <param name="roldIconId"></param>
    private void ShowRoleDraw(uint roldIconId)
    {

        // Stores the portrait's id first, then applies the fatOrThin offset. With the flag on,
        // 100003 becomes 105003. Ids at or above 105000 show a tip and stay unchanged.
        Manager<LoginManager>.Instance.CurrentAnimationId = roldIconId;
        if (fatOrThin)
        {
            if (Manager<LoginManager>.Instance.CurrentAnimationId < 105000)
            {
                Manager<LoginManager>.Instance.CurrentAnimationId += 5000;
            }
            else
                Manager<NotifyManager>.Instance.Tip("当前形象没有胖版");
        }
        else
        {
            // With the flag off, 5000 is removed only for ids from 105000 to 105423, so 105003
            // goes back to 100003.
            if (Manager<LoginManager>.Instance.CurrentAnimationId >= 105000 && Manager<LoginManager>.Instance.CurrentAnimationId <= 105423)
            {
                Manager<LoginManager>.Instance.CurrentAnimationId -= 5000;
            }
        }
        // Picking a portrait resets the colour step to 0, so the cycle in OnClickChangeRoleColor
        // always starts from the portrait's base id.
        m_CurrentColorNum = 0;
        mCharacterEnity.SetData((int)Manager<LoginManager>.Instance.CurrentAnimationId);
        InitPlayerPet();
    }
    /// <summary>
    /// 改变人物颜色
    /// </summary>
    public void OnClickChangeRoleColor()
    {
        // Colour steps are 0, 6, 12 and 18. From 18, adding 6 reaches 24, which is over 18, so the
        // step returns to 0 and the id drops by 24, a net change of -18 back to the base. For
        // example, 100003 goes to 100009, 100015, 100021 and then back to 100003.
        m_CurrentColorNum += 6;
        Manager<LoginManager>.Instance.CurrentAnimationId += 6;

        if (m_CurrentColorNum > 18)
        {
            m_CurrentColorNum = 0;
            Manager<LoginManager>.Instance.CurrentAnimationId -= 24;
        }

        // Runs after the id change, so the six look ids follow the new colour.
        InitPlayerPet();

        mCharacterEnity.SetData((int)Manager<LoginManager>.Instance.CurrentAnimationId);
        uint icon = Manager<LoginManager>.Instance.CurrentAnimationId;
        // The icon is taken from the non-offset id, with 5000 removed in the 105000 to 105423
        // range. Subtracting 2 then reverses the +2 used when the portraits were set up.
        if (Manager<LoginManager>.Instance.CurrentAnimationId >= 105000 && Manager<LoginManager>.Instance.CurrentAnimationId <= 105423)
        {
            icon = Manager<LoginManager>.Instance.CurrentAnimationId - 5000;
        }
        Manager<ResourceManagerHotfix>.Instance.SetPlayerHeadIcon(m_currSelectHeadIcon, icon - 2);
    }
    /// <summary>
    /// 旋转角色方向
    /// </summary>
    private void OnClickDirectionCallback()
    {
        // Each click rotates the preview one step in the direction given by true.
        mCharacterEnity.UIDisplaySys.Rotate(true);
    }

    /// <summary>
    /// Toggled by m_Btn_SelectedBtn2. It decides whether ShowRoleDraw and RefreFatOrThin add or
    /// remove the 5000 id offset, and its state is shown by m_Obj_Selected2.
    /// </summary>
    private bool fatOrThin;
    private void RefreFatOrThin()
    {
        // Flips the flag first, then moves the current id the same way ShowRoleDraw does. For
        // example, 100009 becomes 105009 when the flag turns on.
        fatOrThin = !fatOrThin;
        if (fatOrThin)
        {
            if (Manager<LoginManager>.Instance.CurrentAnimationId < 105000)
            {
                Manager<LoginManager>.Instance.CurrentAnimationId += 5000;
            }
            else
                Manager<NotifyManager>.Instance.Tip("当前形象没有胖版");
        }
        else
        {
            if (Manager<LoginManager>.Instance.CurrentAnimationId >= 105000 && Manager<LoginManager>.Instance.CurrentAnimationId <= 105423)
            {
                Manager<LoginManager>.Instance.CurrentAnimationId -= 5000;
            }
        }
        m_Obj_Selected2.SetActive(fatOrThin);
        // The look ids are rebuilt before SetData so that OnClickArms uses the offset id. The
        // colour step is kept, so the colour cycle continues from the new id.
        InitPlayerPet();
        mCharacterEnity.SetData((int)Manager<LoginManager>.Instance.CurrentAnimationId);
    }
}
