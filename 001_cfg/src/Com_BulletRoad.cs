/*
 * One horizontal lane that scrolls bullet items across the screen. A template Com_Bullet comes
 * from ReferenceMap[0], and clones of it are pooled under the lane's transform. An inactive clone
 * counts as free and is reused before a new one is made. Spawn activates a bullet, fills it from
 * the message and starts its move tween one frame later. Each tween is stored under the bullet
 * collector's hash code so DeSpawn can kill it, hide the bullet and put it back at its initial
 * position. CleanBullet and OnClear run DeSpawn over the whole pool.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class Com_BulletRoad : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_bulletroad.prefab";

    #region 控件声明
    public ReferenceCollector collector;
    public Com_Bullet m_Com_Bullet;
    #endregion

    readonly float m_UnLockPoint = Screen.width * 0.7f;
    /// <summary>
    /// Pooled clones only, never the template. Active entries are bullets in flight.
    /// </summary>
    List<Com_Bullet> m_BulletObjPool;
    /// <summary>
    /// Maps a bullet collector's GetHashCode to its running move tween, so a bullet can be stopped
    /// early.
    /// </summary>
    Dictionary<int, Tween> m_TweenDict;

    #region 系统函数
    private void OnInit()
    {
        m_BulletObjPool = new List<Com_Bullet>();
        m_TweenDict = new Dictionary<int, Tween>();
    }

    private void OnClear()
    {
        // Each clone is despawned and cleared before the pool is dropped. The template is cleared
        // separately in ClearGeneralObjects.
        foreach (var item in m_BulletObjPool)
        {
            DeSpawn(item);
            item.ClearGeneralObjects();
        }
        m_BulletObjPool.Clear();
        m_BulletObjPool = null;
        m_TweenDict.Clear();
        m_TweenDict = null;
    }
    #endregion

    #region 虚拟函数
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            InitGeneralObjects(refer);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        //Init Obj
        this.m_Com_Bullet = new Com_Bullet();
        this.m_Com_Bullet.InitGeneralObjects(collector.ReferenceMap[0] as ExportUI);
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        //Clear obj
        this.m_Com_Bullet.ClearGeneralObjects();
        this.m_Com_Bullet = null;
    }
    #endregion


    public void Spawn(Proto_SC_WatchBattle msg)
    {
        var bullet = GetBulletObj();
        bullet.collector.gameObject.SetActive(true);
        bullet.ResetData(msg.GraNo, msg.Msg);
        // The move starts a frame after ResetData, so the width DoMove reads is taken after the
        // new text has been set.
        CommonUtils.DelayFrameDoAction(1, () => { DoMove(bullet); });
    }

    private void DoMove(Com_Bullet bulletObj)
    {
        // The bullet moves linearly over 10 s to x = minus its own width. For example, a 300-wide
        // bullet ends at x = -300. Completing the move despawns it, which returns it to the pool.
        var bulletRectTrans = bulletObj.collector.transform.rectTransform();
        //位移
        var tween = bulletObj.collector.rectTransform().DOAnchorPosX(-bulletRectTrans.rect.width, 10f).SetEase(Ease.Linear ).SetAutoKill(true).OnComplete(delegate ()
            {
                //回收
                DeSpawn(bulletObj);
            });

        // A reused bullet has the same key, so its entry is overwritten with the new tween.
        m_TweenDict[bulletObj.collector.GetHashCode()] = tween;
    }

    private Com_Bullet GetBulletObj()
    {
        //检测可用弹道
        for (int i = 0; i < m_BulletObjPool.Count; i++)
        {
            if (!m_BulletObjPool[i].collector.gameObject.activeSelf)
            {
                return m_BulletObjPool[i];
            }
        }

        //没有则实例
        var bullet = new Com_Bullet();
        // If no pooled bullet is free, the template is cloned under this lane so the lane's layout
        // positions the copy.
        var obj = GameObject.Instantiate(m_Com_Bullet.collector.gameObject, collector.transform);
        bullet.InitGeneralObjects(obj);
        m_BulletObjPool.Add(bullet);
        return bullet;
    }

    private void DeSpawn(Com_Bullet bullet)
    {
        // The activeSelf check makes DeSpawn safe to repeat: an already hidden bullet is skipped,
        // so its tween is not killed twice.
        if (bullet.collector.gameObject.activeSelf)
        {
            bullet.collector.gameObject.SetActive(false);
            var key = bullet.collector.GetHashCode();
            if (m_TweenDict.ContainsKey(key))
            {
                m_TweenDict[key].Kill();
                m_TweenDict.Remove(key);
            }
            // Putting the bullet back at m_InitPosition lets the next Spawn start from the lane's
            // entry point.
            bullet.collector.rectTransform().anchoredPosition = bullet.m_InitPosition;
        }
    }

    public void CleanBullet()
    {
        foreach (var item in m_BulletObjPool)
        {
            DeSpawn(item);
        }
    }
}
