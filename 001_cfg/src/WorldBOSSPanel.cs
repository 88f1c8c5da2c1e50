/*
 * Reward-pick panel for the world boss: three face-down award images, each with a button that
 * sends choice 1, 2 or 3. The answer arrives as an ActivityManager WORLD_BOSS event carrying three
 * award values. The panel then flips each award image edge-on and moves a result image under the
 * root chosen by its value. It flips that result image face-on, hides the buttons and starts a
 * four-loop timer whose last tick closes the panel. The tweens and the timer are kept in fields so
 * that a repeated result pauses the running flips and reuses the timer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WorldBOSSPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/worldbosspanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Currency m_Com_Currency;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public RectTransform m_Tran_RootOne;
    public Image m_Img_AwardOne;
    public CustomButton m_Btn_One;
    public RectTransform m_Tran_RootTwo;
    public Image m_Img_AwardTwo;
    public CustomButton m_Btn_Two;
    public RectTransform m_Tran_RootThree;
    public Image m_Img_AwardThree;
    public CustomButton m_Btn_Three;
    public Image m_Img_ResultOne;
    public Image m_Img_ResultTwo;
    public Image m_Img_ResultThree;
    /// <summary>
    /// tween1 to tween3 turn the award images edge-on. tween4 to tween6 turn the result images
    /// face-on and are assigned inside the completion callbacks of the first three.
    /// </summary>
    private DG.Tweening.Tween tween1;
    private DG.Tweening.Tween tween2;
    private DG.Tweening.Tween tween3;
    private DG.Tweening.Tween tween4;
    private DG.Tweening.Tween tween5;
    private DG.Tweening.Tween tween6;
    /// <summary>
    /// Created on the first result and reused after that; destroyed in OnDestroy.
    /// </summary>
    private Timer m_Time;
    public string GetResPath()
    {
        return "assets/res/prefabs/ui/panels/activitypanel/worldbosspanel.prefab";
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector component = collectorObj.GetComponent<ReferenceCollector>();
        if (component != null)
        {
            this.InitGeneralObjects(component);
        }
    }

    /// <summary>
    /// Indexes must follow the order of the prefab's ReferenceCollector. Indexes 9 and 10 are
    /// nested ExportUI objects wrapped in their own components.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        object[] referenceMap = collector.ReferenceMap;
        this.m_Btn_Background = referenceMap[0] as Button;
        this.m_Txt_Title = referenceMap[1] as TMPro.TextMeshProUGUI;
        this.m_Btn_Close = referenceMap[2] as CustomButton;
        this.m_Obj_TabList = referenceMap[3] as GameObject;
        this.m_Tog_Tab_1 = referenceMap[4] as CustomToggle;
        this.m_Tog_Tab_2 = referenceMap[5] as CustomToggle;
        this.m_Tog_Tab_3 = referenceMap[6] as CustomToggle;
        this.m_Tog_Tab_4 = referenceMap[7] as CustomToggle;
        this.m_Tog_Tab_5 = referenceMap[8] as CustomToggle;
        this.m_Com_Currency = new Com_Currency();
        this.m_Com_Currency.InitGeneralObjects(referenceMap[9] as ExportUI);
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects(referenceMap[10] as ExportUI);
        this.m_Obj_Default = referenceMap[11] as GameObject;
        this.m_Tran_RootOne = referenceMap[12] as RectTransform;
        this.m_Img_AwardOne = referenceMap[13] as Image;
        this.m_Btn_One = referenceMap[14] as CustomButton;
        this.m_Tran_RootTwo = referenceMap[15] as RectTransform;
        this.m_Img_AwardTwo = referenceMap[16] as Image;
        this.m_Btn_Two = referenceMap[17] as CustomButton;
        this.m_Tran_RootThree = referenceMap[18] as RectTransform;
        this.m_Img_AwardThree = referenceMap[19] as Image;
        this.m_Btn_Three = referenceMap[20] as CustomButton;
        this.m_Img_ResultOne = referenceMap[21] as Image;
        this.m_Img_ResultTwo = referenceMap[22] as Image;
        this.m_Img_ResultThree = referenceMap[23] as Image;
    }

    /// <summary>
    /// The nested components are cleared before their fields are nulled, so InitGeneralObjects must
    /// have run first.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_Background = null;
        this.m_Txt_Title = null;
        this.m_Btn_Close = null;
        this.m_Obj_TabList = null;
        this.m_Tog_Tab_1 = null;
        this.m_Tog_Tab_2 = null;
        this.m_Tog_Tab_3 = null;
        this.m_Tog_Tab_4 = null;
        this.m_Tog_Tab_5 = null;
        this.m_Com_Currency.ClearGeneralObjects();
        this.m_Com_Currency = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
        this.m_Obj_Default = null;
        this.m_Tran_RootOne = null;
        this.m_Img_AwardOne = null;
        this.m_Btn_One = null;
        this.m_Tran_RootTwo = null;
        this.m_Img_AwardTwo = null;
        this.m_Btn_Two = null;
        this.m_Tran_RootThree = null;
        this.m_Img_AwardThree = null;
        this.m_Btn_Three = null;
        this.m_Img_ResultOne = null;
        this.m_Img_ResultTwo = null;
        this.m_Img_ResultThree = null;
    }

    public WorldBOSSPanel() : base(EUILayer.Second, EUIRepelType.DestroyOpenNext, EUIRepelType.HideOpenNext, 0)
    {
        this.customRepelGroupId = 511;
    }

    /// <summary>
    /// All three buttons are turned back on at each show, because HideBtn turns them off once a
    /// result arrives.
    /// </summary>
    protected override void OnShow()
    {
        this.m_Txt_Title.text = "世界BOSS奖励";
        this.m_Btn_Close.onClick.AddListener(this.Close);
        this.TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEventCallback));
        this.m_Btn_One.onClick.AddListener(this.OnClickOneCallback);
        this.m_Btn_Two.onClick.AddListener(this.OnClickTwoCallback);
        this.m_Btn_Three.onClick.AddListener(OnClickThreeCallback);
        this.m_Btn_One.gameObject.SetActive(true);
        this.m_Btn_Two.gameObject.SetActive(true);
        this.m_Btn_Three.gameObject.SetActive(true);
    }

    protected override void OnDestroy()
    {
        tween1 = null;
        tween2 = null;
        tween3 = null;
        tween4 = null;
        tween5 = null;
        tween6 = null;
        m_Time?.Destroy();
        m_Time = null;
    }

    /// <summary>
    /// Only WORLD_BOSS events are handled. The cast expects a Proto_SC_SelectBossBox and throws
    /// InvalidCastException for any other payload.
    /// </summary>
    private void OnEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
    {
        if (rType == ACTIVITY_TYPE_EVENT.WORLD_BOSS)
        {
            Proto_SC_SelectBossBox tempData = (Proto_SC_SelectBossBox)obj;
            this.DoTweenAwardImage(tempData.Awards1, tempData.Awards2, tempData.Awards3);
            // On a new timer sumTime goes in at creation; on a reused one it goes through SetLoop.
            // ReStart then runs the timer from the start in both cases.
            int sumTime = 4;
            if(m_Time == null)
            {
                m_Time = Timer.Create(OnTimeCall, 1f, sumTime, false, 1f);
            }
            else
            {
                m_Time.SetLoop(sumTime);
            }
            m_Time.ReStart();
            // Hiding the buttons blocks a second pick while the flips and the countdown run.
            HideBtn();
        }
    }

    private void HideBtn()
    {
        this.m_Btn_One.gameObject.SetActive(false);
        this.m_Btn_Two.gameObject.SetActive(false);
        this.m_Btn_Three.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes only when CurLoopTimes reaches 0; earlier ticks do nothing.
    /// </summary>
    private void OnTimeCall()
    {
        if (m_Time.CurLoopTimes == 0)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Earlier tweens are paused before new ones are made. Each flip takes 0.5s to turn edge-on,
    /// then the result image turns face-on over another 0.5s, about one second in all. An award
    /// value of 1 picks RootOne, 2 picks RootTwo, and any other value picks RootThree. Example:
    /// awards (3,1,2) put ResultOne under RootThree, ResultTwo under RootOne and ResultThree under
    /// RootTwo.
    /// </summary>
    private void DoTweenAwardImage(int award1, int award2, int award3)
    {
        if (tween1 != null)
        {
            tween1.Pause();
        }
        if (tween2 != null)
        {
            tween2.Pause();
        }
        if (tween3 != null)
        {
            tween3.Pause();
        }
        if (tween4 != null)
        {
            tween4.Pause();
        }
        if (tween5 != null)
        {
            tween5.Pause();
        }
        if (tween6 != null)
        {
            tween6.Pause();
        }
        tween1 = this.m_Img_AwardOne.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            Transform tempTran = this.m_Img_ResultOne.transform;
            if (award1 == 1)
            {
                tempTran.transform.SetParent(m_Tran_RootOne);
            }
            else if (award1 == 2)
            {
                tempTran.transform.SetParent(m_Tran_RootTwo);
            }
            else
            {
                tempTran.transform.SetParent(m_Tran_RootThree);
            }
            // Setting localPosition to zero centres the image on its new parent, since SetParent
            // keeps the world position by default. The 90-degree start rotation makes it appear
            // edge-on, as the award image just left off.
            tempTran.localPosition = Vector3.zero;
            tempTran.localRotation = Quaternion.Euler(0, 90, 0);
            tempTran.gameObject.SetActive(true);
            tween4 = tempTran.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InQuad).Play();
        }).Play();

        tween2 = this.m_Img_AwardTwo.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            Transform tempTran = this.m_Img_ResultTwo.transform;
            if (award2 == 1)
            {
                tempTran.transform.SetParent(m_Tran_RootOne);
            }
            else if (award2 == 2)
            {
                tempTran.transform.SetParent(m_Tran_RootTwo);
            }
            else
            {
                tempTran.transform.SetParent(m_Tran_RootThree);
            }
            tempTran.localPosition = Vector3.zero;
            tempTran.localRotation = Quaternion.Euler(0, 90, 0);
            tempTran.gameObject.SetActive(true);
            tween5 = tempTran.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InQuad).Play();
        }).Play();

        tween3 = this.m_Img_AwardThree.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            Transform tempTran = this.m_Img_ResultThree.transform;
            if (award3 == 1)
            {
                tempTran.transform.SetParent(m_Tran_RootOne);
            }
            else if (award3 == 2)
            {
                tempTran.transform.SetParent(m_Tran_RootTwo);
            }
            else
            {
                tempTran.transform.SetParent(m_Tran_RootThree);
            }
            tempTran.localPosition = Vector3.zero;
            tempTran.localRotation = Quaternion.Euler(0, 90, 0);
            tempTran.gameObject.SetActive(true);
            tween6 = tempTran.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InQuad).Play();
        }).Play();
    }

    /// <summary>
    /// Only sends choice 1; the result comes back through OnEventCallback.
    /// </summary>
    private void OnClickOneCallback()
    {
        Manager<ActivityManager>.Instance.SendWorldBoss(1);
    }

    private void OnClickTwoCallback()
    {
        Manager<ActivityManager>.Instance.SendWorldBoss(2);
    }

    private void OnClickThreeCallback()
    {
        Manager<ActivityManager>.Instance.SendWorldBoss(3);
    }
}
