/*
 * Drives a second attribute bar prefab holding a nested green progress bar, a lock button, a
 * selection object and up/down arrows. SetData shows a static value with a trend arrow. SetPlay
 * starts a short fill animation that OnUpdate advances and that ends by running an optional
 * callback once. The class is not a component, so its owner must call OnUpdate every frame.
 * InitGeneralObjects binds references, caches the nested Slider and subscribes to pet events;
 * ClearGeneralObjects undoes this, and the slider-based methods need it to have run.
 */
using System;
using Hotfix.Core;
using UnityEngine;
using UnityEngine.UI;

public class Com_AttributeBar2 : IUIGeneral
{
    private bool m_AniFlag = false;
    private float timer = 0f;
    public float animationDuration = 0.25f;
    public float targetValue = 1f;
    private Slider m_Slider;
    private Action m_Callback;
    private int m_Min;
    private int m_Max;
    private MEventHandle m_EventHandle;

    public const string RESPATH = "assets/res/prefabs/ui/common/com_attributebar2.prefab";
    public ReferenceCollector collector;
    public Com_GreenBatAttribute m_Com_GreenBatAttribute;
    public Button m_Btn_Lock;
    public GameObject m_Obj_Select;
    public Image m_Img_DownArrow;
    public Image m_Img_UpArrow;
   
     
    /// <summary>
    /// 分配属性事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="_obj"></param>
    private void OnEvent(PET_TYPE_EVENT type, object _obj)
    {
        // Only the RESETING event is handled: its payload is cast to bool, and the lock button is
        // disabled while it is true.
        if (type == PET_TYPE_EVENT.RESETING)
        {
            m_Btn_Lock.interactable = !(bool)(_obj);
        }
    }

    public void SetPlay(int min, int max, Action _callback = null)
    {
        // The slider animates from 0 to min/max; for example, min 4 and max 8 give a target of
        // 0.5. The marker and arrows are hidden, and a previous callback that has not fired is
        // replaced.
        m_Min = min;
        m_Max = max;

        m_AniFlag = true;
        timer = 0f;

        float _value = (float)min / (float)max;
        targetValue = _value;
        m_Callback = _callback;

        m_Com_GreenBatAttribute.m_Img_Bao.gameObject.SetActive(false);
        m_Img_DownArrow.gameObject.SetActive(false);
        m_Img_UpArrow.gameObject.SetActive(false);
    }

    public void SetData(int min, int max, int status, int star)
    {
        // The star bonus is added to both sides: min 3, max 5, star 2 shows 5/7 and a slider near
        // 0.71. The marker and arrows below compare min and max without it.
        m_Slider.value = (float)(min + star) / (max + star);
        m_Com_GreenBatAttribute.m_Txt_Value.text = (min + star) + "/" + (max + star);

        bool isMax = min == max;
        m_Com_GreenBatAttribute.m_Img_Bao.gameObject.SetActive(isMax);
        // Status 1 shows the down arrow and status 2 the up arrow; any other status, or a full
        // bar, shows neither.
        m_Img_DownArrow.gameObject.SetActive(!isMax && status == 1);
        m_Img_UpArrow.gameObject.SetActive(!isMax && status == 2);
    }

    public void OnUpdate()
    {
        if (m_AniFlag)
        {
            // Mathf.Lerp clamps the percent to 1, so the step that passes the duration lands
            // exactly on the target. The callback then fires on the following call.
            if (timer < animationDuration)
            {
                timer += Time.deltaTime;
                // 计算插值百分比
                float timePercent = timer / animationDuration;
                // 进行线性插值运算
                float interpolatedValue = Mathf.Lerp(0, targetValue, timePercent);
                m_Slider.value = interpolatedValue;
                // Text counts up to min as the slider fraction of max, e.g. halfway with 4/8 shows
                // 2/8.
                m_Com_GreenBatAttribute.m_Txt_Value.text = (int)((interpolatedValue * m_Max)) + "/" + m_Max;
            }
            else
            {
                m_AniFlag = false;
                m_Callback?.Invoke();
                // Clearing the callback after it runs makes it fire once per SetPlay.
                m_Callback = null;
            }
        }
    }

    private void OnInit()
    {
        m_EventHandle = m_EventHandle = Manager<PetManager>.Instance.OnEvent.Add(OnEvent);
        // The Slider lives on the nested bar's collector object, so m_Com_GreenBatAttribute must
        // be built before OnInit.
        m_Slider = m_Com_GreenBatAttribute.collector.GetComponent<Slider>();
    }

    private void OnClear()
    {
        m_Slider = null;
        m_Callback = null;
        // Unsubscribing keeps the pet manager from calling OnEvent on a cleared bar whose button
        // is null.
        if (m_EventHandle != null)
        {
            Manager<PetManager>.Instance.OnEvent.Remove(m_EventHandle);
            m_EventHandle = null;
        }
    }

    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) InitGeneralObjects(collector);
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var referenceMap = collector.ReferenceMap;
        m_Com_GreenBatAttribute = new Com_GreenBatAttribute();
        m_Com_GreenBatAttribute.InitGeneralObjects((referenceMap[0] as ExportUI));
        m_Btn_Lock = referenceMap[1] as Button;
        m_Obj_Select = referenceMap[2] as GameObject;
        m_Img_DownArrow = referenceMap[3] as Image;
        m_Img_UpArrow = referenceMap[4] as Image;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Com_GreenBatAttribute.ClearGeneralObjects();
        m_Com_GreenBatAttribute = null;
        m_Btn_Lock = null;
        m_Obj_Select = null;
        m_Img_DownArrow = null;
        m_Img_UpArrow = null;
    }
}
