/*
 * Shows a pet encyclopedia panel: one collapsible page per non-empty pet category from
 * PetManager.petBookData, a detail pane for the chosen pet, and a button that walks the player to
 * its capture point. InitGeneralObjects binds the prefab references and runs OnInit, which builds
 * the category pages and subscribes to PetManager events. ClearGeneralObjects undoes this through
 * OnClear before it nulls the fields. Opening selects category 0 and sends a list request; the
 * server reply arrives as a BOOK event, and RefreshUi passes its unlock data to the open page.
 * selectTypeIndex is shared state in which -1 means no category is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using cfg;
using cfg.Pet;

public class Com_PetBook:IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_petbook.prefab";
    /// <summary>
    /// Root of the bound prefab. Its GameObject is switched on and off to show or hide the whole
    /// panel.
    /// </summary>
    public ReferenceCollector collector;
    public ScrollRect m_URollv_PetTypeList;
    public Com_PetBookPage m_Com_PetBookPage;
    public Com_PetAnimator m_Com_PetAnimator;
    public TextMeshProUGUI m_Txt_PetName;
    public CustomButton m_Btn_Tip;
    public Image m_Img_petFlg;
    public Image m_Img_petType;
    public Image m_Img_Status;
    public Com_Attribute m_Com_AttributeLand;
    public Com_Attribute m_Com_AttributeWater;
    public Com_Attribute m_Com_AttributeFire;
    public Com_Attribute m_Com_AttributeWind;
    public Com_Race m_Com_Race;
    public TextMeshProUGUI m_Txt_GetDescribe;
    public Com_Money m_Com_MoneyGold;
    public Com_Money m_Com_MoneyCrystal;
    public TextMeshProUGUI m_Txt_PetDescribe;
    public TextMeshProUGUI m_Txt_All;
    public TextMeshProUGUI m_Txt_physical;
    public TextMeshProUGUI m_Txt_Strength;
    public TextMeshProUGUI m_Txt_Intensity;
    public TextMeshProUGUI m_Txt_Speed;
    public TextMeshProUGUI m_Txt_Magic;
    public TextMeshProUGUI m_Txt_Fatal;
    public TextMeshProUGUI m_Txt_Counterattack;
    public TextMeshProUGUI m_Txt_Hit;
    public TextMeshProUGUI m_Txt_Dodge;
    public TextMeshProUGUI m_Txt_Skill;
    public TextMeshProUGUI m_Txt_RefreshPrice;
    public TextMeshProUGUI m_Txt_Poisoning;
    public TextMeshProUGUI m_Txt_Unconscious;
    public TextMeshProUGUI m_Txt_Petrification;
    public TextMeshProUGUI m_Txt_Drunk;
    public TextMeshProUGUI m_Txt_Chaos;
    public TextMeshProUGUI m_Txt_Forget;
    public GameObject m_Obj_StarNotice;
    public CustomButton m_Btn_Go;
    public GameObject m_Obj_Tips;

    //单个图鉴
    private Dictionary<int, Com_PetBookPage> petTypeBtnDict = null;
    /// <summary>
    /// Set by ShowPet from the capture config of the last shown pet and read by the Go button. A
    /// pet with no config leaves the previous point in place, but the button is hidden in that
    /// case.
    /// </summary>
    private MapPoint catchPetPoint;   // 宠物捕获点
    //事件句柄
    private Hotfix.Core.MEventHandle m_EventHandle;
    //帐号
    private string m_Uid;
    //图鉴数据
    private Proto_SC_PetBook m_Info;

    /// <summary>
    /// Displays the selected pet's model inside m_Com_PetAnimator. It exists only between OnInit,
    /// which creates it, and OnClear, which destroys it.
    /// </summary>
    private UICharacterEntity mCharacterEntity;
    
    //界面初始化
    private void OnInit()
    {
        mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());

        // Keyed by the category index in petBookData, not by typeId. Only categories with at least
        // one entry get a page.
        petTypeBtnDict = new Dictionary<int, Com_PetBookPage>();
        // 点击去捕抓
        m_Btn_Go.onClick.AddListener(delegate
        {
            // 关闭宠物图鉴
            OnClickClose();
            // 得到移动所需消耗时间
            int time = Manager<PlayerManager>.Instance.playerEntity.MoveTo(
                catchPetPoint);
            // 自动查找路径
            Manager<PlayerManager>.Instance.ShowMapNavgate(time);
            Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(time);
        });
        //宠物事件
        m_EventHandle = Manager<PetManager>.Instance.OnEvent.Add(OnEvent);
        //点击查看说明
        m_Btn_Tip.onClick.AddListener(delegate
        {
            m_Obj_Tips.gameObject.SetActive(true);
        });
        
        // Runs after petTypeBtnDict has been created, because InitPetType fills that dictionary.
        InitPetType();

        // The star notice is shown only when LoginManager reports IsAdvancedVerSion as false.
        m_Obj_StarNotice.SetActive(!Manager<LoginManager>.Instance.IsAdvancedVerSion);
    }

    //清除，主动调用
    private void OnClear()
    {
        // Releases everything OnInit created: the character entity, each instantiated category
        // page and the PetManager subscription. Selection returns to -1 so that a later init
        // starts with no category open.
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
        
        foreach (var pair in petTypeBtnDict)
        {
            pair.Value.ClearGeneralObjects();
        }
        petTypeBtnDict.Clear();
        petTypeBtnDict = null;
        
        Manager<PetManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        //选中种类下标
        selectTypeIndex = -1;
    }

    //获取资源路径
    public string GetResPath()
    {
        return RESPATH;
    }

    //初始化Com组件
    public void InitGeneralObjects(GameObject collectorObj)
    {
        // A GameObject without a ReferenceCollector is ignored, and nothing is bound or
        // initialized.
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if(collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    
    //初始化Com组件
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // References are read by fixed position, so the collector's order must match indices 0 to
        // 37. Entries 1, 2, 8 to 12, 14 and 15 are nested ExportUI roots wrapped in their own
        // components; the rest are cast directly. An entry of the wrong type becomes null through
        // the as cast.
        var objs = collector.ReferenceMap;
        m_URollv_PetTypeList = objs[0] as ScrollRect;
        m_Com_PetBookPage = new Com_PetBookPage();
        m_Com_PetBookPage.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_PetAnimator = new Com_PetAnimator();
        m_Com_PetAnimator.InitGeneralObjects(objs[2] as ExportUI);
        m_Txt_PetName = objs[3] as TextMeshProUGUI;
        m_Btn_Tip = objs[4] as CustomButton;
        m_Img_petFlg = objs[5] as Image;
        m_Img_petType = objs[6] as Image;
        m_Img_Status = objs[7] as Image;
        m_Com_AttributeLand = new Com_Attribute();
        m_Com_AttributeLand.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_AttributeWater = new Com_Attribute();
        m_Com_AttributeWater.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_AttributeFire = new Com_Attribute();
        m_Com_AttributeFire.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_AttributeWind = new Com_Attribute();
        m_Com_AttributeWind.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_Race = new Com_Race();
        m_Com_Race.InitGeneralObjects(objs[12] as ExportUI);
        m_Txt_GetDescribe = objs[13] as TextMeshProUGUI;
        m_Com_MoneyGold = new Com_Money();
        m_Com_MoneyGold.InitGeneralObjects(objs[14] as ExportUI);
        m_Com_MoneyCrystal = new Com_Money();
        m_Com_MoneyCrystal.InitGeneralObjects(objs[15] as ExportUI);
        m_Txt_PetDescribe = objs[16] as TextMeshProUGUI;
        m_Txt_All = objs[17] as TextMeshProUGUI;
        m_Txt_physical = objs[18] as TextMeshProUGUI;
        m_Txt_Strength = objs[19] as TextMeshProUGUI;
        m_Txt_Intensity = objs[20] as TextMeshProUGUI;
        m_Txt_Speed = objs[21] as TextMeshProUGUI;
        m_Txt_Magic = objs[22] as TextMeshProUGUI;
        m_Txt_Fatal = objs[23] as TextMeshProUGUI;
        m_Txt_Counterattack = objs[24] as TextMeshProUGUI;
        m_Txt_Hit = objs[25] as TextMeshProUGUI;
        m_Txt_Dodge = objs[26] as TextMeshProUGUI;
        m_Txt_Skill = objs[27] as TextMeshProUGUI;
        m_Txt_RefreshPrice = objs[28] as TextMeshProUGUI;
        m_Txt_Poisoning = objs[29] as TextMeshProUGUI;
        m_Txt_Unconscious = objs[30] as TextMeshProUGUI;
        m_Txt_Petrification = objs[31] as TextMeshProUGUI;
        m_Txt_Drunk = objs[32] as TextMeshProUGUI;
        m_Txt_Chaos = objs[33] as TextMeshProUGUI;
        m_Txt_Forget = objs[34] as TextMeshProUGUI;
        m_Obj_StarNotice = objs[35] as GameObject;
        m_Btn_Go = objs[36] as CustomButton;
        m_Obj_Tips = objs[37] as GameObject;
        
        // OnInit needs the bound fields, in particular m_Com_PetAnimator and the template
        // m_Com_PetBookPage, so it runs last.
        OnInit();
    }
    
    //清除Com组件
    public void ClearGeneralObjects()
    {
        // OnClear runs first because it still uses petTypeBtnDict, mCharacterEntity and the event
        // handle, and these must be released before the child components are cleared.
        OnClear();
        
        collector = null;
        m_URollv_PetTypeList = null;
        m_Com_PetBookPage.ClearGeneralObjects();
        m_Com_PetBookPage = null;
        m_Com_PetAnimator.ClearGeneralObjects();
        m_Com_PetAnimator = null;
        m_Txt_PetName = null;
        m_Btn_Tip = null;
        m_Img_petFlg = null;
        m_Img_petType = null;
        m_Img_Status = null;
        m_Com_AttributeLand.ClearGeneralObjects();
        m_Com_AttributeLand = null;
        m_Com_AttributeWater.ClearGeneralObjects();
        m_Com_AttributeWater = null;
        m_Com_AttributeFire.ClearGeneralObjects();
        m_Com_AttributeFire = null;
        m_Com_AttributeWind.ClearGeneralObjects();
        m_Com_AttributeWind = null;
        m_Com_Race.ClearGeneralObjects();
        m_Com_Race = null;
        m_Txt_GetDescribe = null;
        m_Com_MoneyGold.ClearGeneralObjects();
        m_Com_MoneyGold = null;
        m_Com_MoneyCrystal.ClearGeneralObjects();
        m_Com_MoneyCrystal = null;
        m_Txt_PetDescribe = null;
        m_Txt_All = null;
        m_Txt_physical = null;
        m_Txt_Strength = null;
        m_Txt_Intensity = null;
        m_Txt_Speed = null;
        m_Txt_Magic = null;
        m_Txt_Fatal = null;
        m_Txt_Counterattack = null;
        m_Txt_Hit = null;
        m_Txt_Dodge = null;
        m_Txt_Skill = null;
        m_Txt_RefreshPrice = null;
        m_Txt_Poisoning = null;
        m_Txt_Unconscious = null;
        m_Txt_Petrification = null;
        m_Txt_Drunk = null;
        m_Txt_Chaos = null;
        m_Txt_Forget = null;
        m_Obj_StarNotice = null;
        m_Btn_Go = null;
        m_Obj_Tips = null;
    }

    //选中种类下标
    private int selectTypeIndex = -1;
    /// <summary>
    /// Always selectTypeIndex plus one, the category id sent with list requests. It is set together
    /// with selectTypeIndex in OnClickPetType.
    /// </summary>
    private int typeId = -1;
    
    //用来处理怪物类型按钮的点击
    private void InitPetType()
    {
        // petBookData is indexed by category, and each entry holds the pets of that category.
        // GetTribe is asked for the same index to get the button label.
        var petDict = Manager<PetManager>.Instance.petBookData;
        for (int i = 0; i < petDict.Count; i++)
        {
            int index = i;
            // Empty categories get no page, so petTypeBtnDict can have gaps; for example, the keys
            // are 0, 1 and 3 when category 2 is empty.
            if (petDict[i].Count >= 1)
            {
                //页面生成
                if (!petTypeBtnDict.ContainsKey(index))
                {
                    Com_PetBookPage page = new Com_PetBookPage();
                    // Each page clones the template page's GameObject under the scroll view's
                    // content. The ContainsKey check stops a repeated InitPetType from cloning
                    // again.
                    GameObject go = GameObject.Instantiate(m_Com_PetBookPage.collector.gameObject, m_URollv_PetTypeList.content);
                    page.InitGeneralObjects(go);
                    petTypeBtnDict.Add(index, page);
                }
                //初始页面
                string name = Manager<PetManager>.Instance.GetTribe(index);
                // index is a per-iteration copy, so each button's callback opens its own category
                // rather than the loop's final value.
                petTypeBtnDict[index].m_Com_DropDownButton.SetData(name, false, delegate
                {
                    OnClickPetType(index);
                });
                petTypeBtnDict[index].collector.gameObject.SetActive(true);
            }
        }
    }
    
    //点击图鉴大类
    private void OnClickPetType(int index)
    {
        // The previously open category hides its pet heads first, both when switching to another
        // category and when collapsing the same one.
        if (selectTypeIndex != -1)
        {
            if (selectTypeIndex != index)
            {
                // Switching categories turns the ScrollRect off while the old page collapses, and
                // the switch branch turns it back on at the end. When nothing was open it is never
                // turned off, only set on.
                m_URollv_PetTypeList.GetComponent<ScrollRect>().enabled = false;
            }
            petTypeBtnDict[selectTypeIndex].HidePetHead();
        }

        // Clicking a different category opens it, and clicking the open one again collapses it in
        // the else branch. Example: with 2 open, clicking 5 hides 2's heads, resets its arrow and
        // selection, opens 5 and requests typeId 6; clicking 5 again leaves selectTypeIndex at -1.
        if (selectTypeIndex != index)
        {
            if (selectTypeIndex != -1)
            {
                petTypeBtnDict[selectTypeIndex].m_Com_DropDownButton.RefreshArrow();
                petTypeBtnDict[selectTypeIndex].CleanSelect();
            }

            selectTypeIndex = index;
            typeId = index + 1;
            
            // The request carries m_Uid, so OnOpen or GetDataByUid must have set it first. The
            // reply comes back through OnEvent and RefreshUi.
            Manager<PetManager>.Instance.SendPetBook(m_Uid, "获取宠物图鉴列表",typeId);

            var datas = Manager<PetManager>.Instance.petBookData[index];
            // The head callback receives a position within this category, and ShowPet gets that
            // entry from datas, the list captured here.
            petTypeBtnDict[selectTypeIndex].ShowPetHead(datas, delegate(int id)
            {
                ShowPet(datas[id]);
            });
            m_URollv_PetTypeList.GetComponent<ScrollRect>().enabled = true;
        }
        else
        {
            petTypeBtnDict[selectTypeIndex].CleanSelect();
            selectTypeIndex = -1;
        }
    }
    
    //刷新详情
    private void ShowPet(EnemyCommBaseConfig petData)
    {
        // Does nothing while no category is open. The race widget below is given the category
        // index, not a field of the pet.
        if (selectTypeIndex != -1)
        {
            m_Txt_PetName.text = petData.ETNAME;

            m_Com_Race.SetData(selectTypeIndex);
            // Each element widget is shown only for a positive value and displays that value
            // divided by ten with integer division. For example, 35 shows 3, and 9 is still shown
            // but reads 0.
            m_Com_AttributeLand.collector.gameObject.SetActive(petData.ETEARTHAT > 0);
            m_Com_AttributeLand.m_Txt_Value.text = (petData.ETEARTHAT / 10).ToString();
            m_Com_AttributeWater.collector.gameObject.SetActive(petData.ETWATERAT > 0);
            m_Com_AttributeWater.m_Txt_Value.text = (petData.ETWATERAT / 10).ToString();
            m_Com_AttributeFire.collector.gameObject.SetActive(petData.ETFIREAT > 0);
            m_Com_AttributeFire.m_Txt_Value.text = (petData.ETFIREAT / 10).ToString();
            m_Com_AttributeWind.collector.gameObject.SetActive(petData.ETWINDAT > 0);
            m_Com_AttributeWind.m_Txt_Value.text = (petData.ETWINDAT / 10).ToString();

            // Each displayed base stat is the config value plus 2, so the total adds 10 for the
            // five stats. For example, bases 10, 12, 8, 15 and 5 give a total of 60 and show
            // individually as 12, 14, 10, 17 and 7.
            m_Txt_All.text = (petData.ETBASEVITAL + petData.ETBASESTR + petData.ETBASETGH + petData.ETBASEQUICK +
                              petData.ETBASEMAGIC + 10).ToString();
            m_Txt_physical.text = (petData.ETBASEVITAL + 2).ToString();
            m_Txt_Speed.text = (petData.ETBASEQUICK + 2).ToString();
            m_Txt_Poisoning.text = petData.ETPOISON.ToString();
            m_Txt_Strength.text = (petData.ETBASESTR + 2).ToString();
            m_Txt_Magic.text = (petData.ETBASEMAGIC + 2).ToString();
            m_Txt_Drunk.text = petData.ETDRUNK.ToString();
            m_Txt_Intensity.text = (petData.ETBASETGH + 2).ToString();
            m_Txt_Skill.text = petData.ETSLOT.ToString();
            m_Txt_Unconscious.text = petData.ETSLEEP.ToString();
            m_Txt_Fatal.text = petData.ETCRITICAL.ToString();
            m_Txt_Hit.text = petData.ETHITRATE.ToString();
            m_Txt_Petrification.text = petData.ETSTONE.ToString();
            m_Txt_Counterattack.text = petData.ETCOUNTER.ToString();
            m_Txt_Dodge.text = petData.ETAVOIDRATE.ToString();
            m_Txt_Forget.text = petData.ETAMNESIA.ToString();
            m_Txt_Chaos.text = petData.ETCONFUSION.ToString();

            mCharacterEntity.SetData(petData.ETIMGNUMBER,false,-1);

            //刷新捉宠渠道 
            var catchPetData = Manager<ConfigManager>.Instance.GetTbPetBookConfig().GetOrDefault(petData.ETTEMPNO);
            if (catchPetData != null)
            {
                m_Txt_PetDescribe.text = catchPetData.Desc;
                // The config text holds a literal backslash followed by n, which is turned into a
                // real line break here.
                m_Txt_GetDescribe.text = catchPetData.From.Replace("\\n", "\n");
                // The Go button appears only when MapId is positive, yet the point is stored in
                // either case. Each coordinate is cast to ushort, so values outside 0 to 65535
                // wrap.
                m_Btn_Go.gameObject.SetActive(catchPetData.MapId > 0);
                catchPetPoint = new MapPoint((ushort)catchPetData.MapId,(ushort) catchPetData.X, (ushort)catchPetData.Y);
            }
            else
            {
                m_Txt_PetDescribe.text = "";
                m_Txt_GetDescribe.text = "暂时未开放捕捉";
                m_Btn_Go.gameObject.SetActive(false);
            }

            var resetPriceData = Manager<ConfigManager>.Instance.GetTbPetResetPriceConfig()
                .GetOrDefault(petData.ETTEMPNO);
            // The price text stays empty when the pet has no reset price entry.
            string cost="";
            if (resetPriceData !=null)
            {
                // Values over 10000 are shown in units of 万 (ten thousand), with the remainder
                // truncated: 25000 becomes 2万 and 19999 becomes 1万. Exactly 10000 is not over the
                // limit and shows as 10000.
                if (resetPriceData.Mojing>10000)
                {
                    cost = ((int) (resetPriceData.Mojing/10000)).ToString() + "万";
                }else
                {
                    cost = (resetPriceData.Mojing).ToString();
                }
            }
            m_Txt_RefreshPrice.text = cost;

            // A zero ETALBUMCANPETFLG loads 101.png, and any other value loads 100.png.
            if (petData.ETALBUMCANPETFLG == 0)
            {
                SpriteLoaderExtension.LoadSpriteFromProject(m_Img_petFlg,
                "assets/res/art/ui/atlastex/petbook/101.png");
            }
            else
            {
                SpriteLoaderExtension.LoadSpriteFromProject(m_Img_petFlg,
                "assets/res/art/ui/atlastex/petbook/100.png");
            }
            
            // ETRARE picks the type icon: 0 loads 104.png, 1 loads 102.png and any other value
            // loads 103.png.
            if(petData.ETRARE == 0)
            {
                SpriteLoaderExtension.LoadSpriteFromProject(m_Img_petType,
                "assets/res/art/ui/atlastex/petbook/104.png");
            }
            else if (petData.ETRARE == 1)
            {
                SpriteLoaderExtension.LoadSpriteFromProject(m_Img_petType,
                "assets/res/art/ui/atlastex/petbook/102.png");
            }
            else
            {
                SpriteLoaderExtension.LoadSpriteFromProject(m_Img_petType,
                "assets/res/art/ui/atlastex/petbook/103.png");
            }
        }
    }

    //刷新UI
    public void RefreshUi(Proto_SC_PetBook info)
    {
        // The uid is taken from every reply before its type is checked, so later requests use the
        // latest account.
        m_Uid = info.KUid;
        
        // Only the list reply type is handled; any other reply only updates m_Uid.
        if (info.Type == "发送宠物图鉴列表")
        {
            var listTp = info.Data2.ToList();
            //刷新未解锁的宠物
            if (petTypeBtnDict.ContainsKey(selectTypeIndex))
            {
                petTypeBtnDict[selectTypeIndex].RefreshLockState(listTp);
            }
        }
    }

    //宠物事件
    private void OnEvent(PET_TYPE_EVENT type,object _obj)
    {
        // Only BOOK events are handled; other event types are ignored.
        switch (type)
        {
            case PET_TYPE_EVENT.BOOK:
                RefreshUi(_obj as Proto_SC_PetBook);
                break;
        }
    }
    
    //关闭按钮
    private void OnClickClose()
    {
        // Closing the book also closes PetMainPanel, but only while that panel is in the Full
        // state.
        ClosePetBook();
        //关闭设置面板
        var petMainPanel = UIManager.GetUIPanel<PetMainPanel>();
        if (petMainPanel.eUIState == EUIState.Full)
        {
            petMainPanel.Close();
        }
    }

    //界面打开
    public void OnOpen(string uid)
    {
        // Expects category 0 to have a page and no category to be open; if 0 were still open,
        // OnClickPetType(0) would collapse it. ClosePetBook and OnClear both leave selectTypeIndex
        // at -1.
        m_Uid = uid;
        petTypeBtnDict[0].m_Com_DropDownButton.RefreshArrow();
        OnClickPetType(0);
        // Runs after OnClickPetType(0) has shown the heads of category 0.
        petTypeBtnDict[0].SelectFirstHead();
        collector.gameObject.SetActive(true);
    }

    public void ClosePetBook()
    {
        if (selectTypeIndex !=-1)
        {
            // Simulates a tap on the open category's dropdown button, letting that button's own
            // click handling collapse the page.
            petTypeBtnDict[selectTypeIndex].m_Com_DropDownButton.button.onClick?.Invoke();
        }
        // Every page is cleared, not just the open one, and the state is then forced to -1
        // whatever the click did.
        foreach (var page in petTypeBtnDict.Values)
        {
            page.CleanSelect();
        }
        selectTypeIndex = -1;

        collector.gameObject.SetActive(false);
    }
    
    public void GetDataByUid(string uid)
    {
        m_Uid = uid;
        
        // With no category open, only the uid is stored. Otherwise the request uses
        // selectTypeIndex + 1, the same mapping as typeId.
        if (selectTypeIndex == -1)
            return;
        Manager<PetManager>.Instance.SendPetBook(uid, "获取宠物图鉴列表",selectTypeIndex + 1);
    }
}
