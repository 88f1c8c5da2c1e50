/*
 * Animates one scrolling barrage item across the screen. InitBarrage styles it from a
 * BarrageAsset, places it at half the screen width and a random height, and hides it. BarrageMove
 * fades it in while sliding it to minus half the width. It then slides the item further until its
 * own width has passed, fading it out and deactivating the object. Awake must run before
 * InitBarrage, because it caches the components and screen size.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class BarrageAnim : MonoBehaviour
{
    private float m_MoveTime = 6f;
    
    public Image bgImage;
    public Text contentText;

    private HorizontalLayoutGroup m_LayoutGroup;
    private CanvasGroup m_CanvasGroup;

    private RectTransform m_Rect;
    private Vector2 m_CanvasSize;

    private void Awake()
    {
        m_LayoutGroup = GetComponent<HorizontalLayoutGroup>();
        m_CanvasGroup = GetComponent<CanvasGroup>();
        m_Rect = transform as RectTransform;

        // The screen size is read once here, so later resolution changes are not picked up.
        m_CanvasSize = new Vector2(AppManager.ScreenWidth, AppManager.ScreenHeight);
    }

    private void OnDestroy()
    {
        m_CanvasGroup.DOKill();
        m_Rect.DOKill();
    }

    public void InitBarrage(BarrageAsset barrageAsset, int barrageID)
    {
        // Out-of-range IDs leave the item untouched; contentColors and padding are indexed with
        // the same ID, so they need at least as many entries as bgSprites.
        if (barrageID < 0 || barrageID >= barrageAsset.bgSprites.Length)
            return;

        bgImage.sprite = barrageAsset.bgSprites[barrageID];
        // Only ID 0 gets a random tint from nomalBgColors; the other IDs keep the sprite's own
        // colours.
        if (barrageID == 0)
        {
            bgImage.color = barrageAsset.nomalBgColors[Random.Range(0, barrageAsset.nomalBgColors.Length)];
        }
        else
        {
            bgImage.color = Color.white;
        }
        contentText.color = barrageAsset.contentColors[barrageID];

        // Padding is packed as x=left, y=right, z=top, w=bottom.
        Vector4 v4 = barrageAsset.padding[barrageID];
        m_LayoutGroup.padding.left = (int)v4.x;
        m_LayoutGroup.padding.right = (int)v4.y;
        m_LayoutGroup.padding.top = (int)v4.z;
        m_LayoutGroup.padding.bottom = (int)v4.w;
        
        // The height is random between 0 and 40% of the screen height.
        m_Rect.anchoredPosition = new Vector2(m_CanvasSize.x/2f, Random.Range(0f, m_CanvasSize.y/2f*0.8f));
        m_CanvasGroup.alpha = 0f;
    }

    public void BarrageMove()
    {
        //消息淡入
        m_CanvasGroup.DOFade(1, 1.5f).SetEase(Ease.Linear);
        //消息移动
        m_Rect.DOAnchorPosX(-(m_CanvasSize.x/2f), m_MoveTime).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
         {
             // delayTime is a speed in units per second, e.g. 1920 / 6 = 320; a 640-wide item then
             // needs 640 / 320 = 2 s more, so the speed stays the same.
             float delayTime = m_CanvasSize.x/m_MoveTime;
             float tweenerTime = m_Rect.rect.width/delayTime;
             float endPos = -(m_Rect.rect.width + m_CanvasSize.x/2f);
             //消息淡出
             m_CanvasGroup.DOFade(0, tweenerTime).SetEase(Ease.Linear);
             //消息移动
             m_Rect.DOAnchorPosX(endPos, tweenerTime).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
             {
                 // Tweens are killed before deactivation so none keep driving a hidden object.
                 m_CanvasGroup.DOKill();
                 m_Rect.DOKill();
                 this.gameObject.SetActive(false);
             });
         });
    }
}
