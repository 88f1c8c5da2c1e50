/*
 * Wraps a Com_PlayerHead and adds a badge that marks team members as the main player or another
 * member. SetData asks TeamManager whether the uid is in a multi-player team, stores the result in
 * PlayerType, shows the matching badge, then fills the head; a null record hides the whole widget.
 * The exposed button is the nested head's button, so the nested head must be initialized before
 * OnInit.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 玩家头像Hotfix
/// </summary>
public class Com_PlayerMulit : IUIGeneral
{
    /// <summary>
    /// 0 when the uid is not in a multi team, 1 when it is the main player's uid, 2 for any other
    /// team member.
    /// </summary>
    public int PlayerType;
    public CustomButton Button;

    public ReferenceCollector collector;
    public Com_PlayerHead m_Com_PlayerHead;
    public Image m_Img_Secondary;

    public void SetData(PlayerData info)
    {
        if (info != null)
        {
            if (Manager<TeamManager>.Instance.IsMulti(info.Uid))
            {
                if (info.Uid == PlayerDataHolder.MainPlayerUid)
                {
                    PlayerType = 1;
                }
                else
                {
                    PlayerType = 2;
                }
            }
            else
            {
                PlayerType = 0;
            }
            // The badge appears only for team members; the image path is chosen by comparing the
            // uid to the main player again.
            if(PlayerType>0)
            {
                m_Img_Secondary.LoadSpriteFromProject($"assets/res/art/ui/atlastex/common_moli/"+(info.Uid == PlayerDataHolder.MainPlayerUid ? "icon_zhu" : "icon_fu")+".png");
                m_Img_Secondary.gameObject.SetActive(true);
            }
            else
            {
                m_Img_Secondary.gameObject.SetActive(false);
            }
            // The head is filled after the badge, and the root is made visible only for a non-null
            // record.
            m_Com_PlayerHead.SetData(info);
            SetVisible(true);
        }else
        {
            SetVisible(false);
        }
            
    }

    /// <summary>
    /// Same flow as the PlayerData overload, reading the uid from the protocol message.
    /// </summary>
    public void SetData(Proto_PlayerInfo info)
    {
        if (info != null)
        {
            if (Manager<TeamManager>.Instance.IsMulti(info.Uid))
            {
                if (info.Uid == PlayerDataHolder.MainPlayerUid)
                {
                    PlayerType = 1;
                }
                else
                {
                    PlayerType = 2;
                }
            }
            else
            {
                PlayerType = 0;
            }
            if(PlayerType>0)
            {
                m_Img_Secondary.LoadSpriteFromProject($"assets/res/art/ui/atlastex/common_moli/"+(info.Uid == PlayerDataHolder.MainPlayerUid ? "icon_zhu" : "icon_fu")+".png");
                m_Img_Secondary.gameObject.SetActive(true);
            }
            else
            {
                m_Img_Secondary.gameObject.SetActive(false);
            }
            m_Com_PlayerHead.SetData(info);
            SetVisible(true);
        }else
        {
            SetVisible(false);
        }
            
    }
    
    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    private void OnInit()
    {
        // Copies the button that the nested head found on its own root during its initialization.
        Button = m_Com_PlayerHead.button;
    }

    private void OnClear()
    {
        Button = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_playermulit.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        // The nested head must be created and initialized here before OnInit reads its button.
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects(referenceMap[0] as ExportUI);
        m_Img_Secondary = referenceMap[1] as Image;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        // OnClear drops Button first, then the nested head is cleared and released.
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
        m_Img_Secondary = null;
    }
}
