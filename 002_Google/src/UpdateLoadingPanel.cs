/*
 * Loading-screen panel. Awake takes six widgets by fixed position from
 * ReferenceCollector.ReferenceMap, blanks the texts, sets progress to zero and hides the slider
 * container. Public setters then update the version labels, the tip and the progress, and
 * OnDestroy drops the references.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpdateLoadingPanel : UIAdpatAot
{
    private TextMeshProUGUI m_TxtLocalVersion;
    private TextMeshProUGUI m_TxtServerVersion;
    private Slider          m_Progressbar;
    private TextMeshProUGUI m_TxtTip;
    private TextMeshProUGUI m_TxtProgress;
    private GameObject      m_SliderContainer;

    private void initGeneralObjects(ReferenceCollector collector)
    {
        var objs           = collector.ReferenceMap;
        // The order of the ReferenceMap entries must match indexes 0–5. A wrong type gives null
        // through `as`, and Awake then throws when it sets that widget.
        m_TxtLocalVersion  = objs[0] as TextMeshProUGUI;
        m_TxtServerVersion = objs[1] as TextMeshProUGUI;
        m_Progressbar      = objs[2] as Slider;
        m_TxtTip           = objs[3] as TextMeshProUGUI;
        m_TxtProgress     = objs[4] as TextMeshProUGUI;
        m_SliderContainer = objs[5] as GameObject;
    }

    private void clearGeneralObjects()
    {
        m_TxtLocalVersion  = null;
        m_TxtServerVersion = null;
        m_Progressbar      = null;
        m_TxtTip           = null;
        m_TxtProgress = null;
        m_SliderContainer = null;
    }

    protected override void Awake()
    {
        base.Awake();
        initGeneralObjects(this.GetComponent<ReferenceCollector>());
        m_TxtLocalVersion.text  = "";
        m_TxtServerVersion.text = "";
        SetTip("");
        SetProgress(0);
        m_SliderContainer.SetActive(false);
    }

    public void ShowProgress()
    {
        m_SliderContainer.SetActive(true);
    }

    public void HideProgress()
    {
        m_SliderContainer.SetActive(false);
    }

    public void SetTip(string tip)
    {
        this.m_TxtTip.text = tip;
    }

    public void SetLocalAssetVersion(long assetVersion)
    {
        // A version of 0 means none, and the label is blanked.
        if (assetVersion == 0)
        {
            m_TxtLocalVersion.text = "";
            return;
        }
        this.m_TxtLocalVersion.text = string.Format("当前资源号：{0}", assetVersion);
    }

    public void SetServerAssetVersion(long assetVersion)
    {
        if (assetVersion == 0)
        {
            this.m_TxtServerVersion.text = "";
            return;
        }
        this.m_TxtServerVersion.text = string.Format("最新资源号：{0}", assetVersion);
    }

    public void SetProgress(float progress)
    {
        m_Progressbar.value =  progress;
        // The slider gets the raw value, while the label shows it times 100 with two decimals.
        // Example: 0.4567 shows "45.67%".
        progress            *= 100;
        m_TxtProgress.text = progress.ToString("0.00") + "%";
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the cached widget references after the base cleanup.
        clearGeneralObjects();
    }
}
