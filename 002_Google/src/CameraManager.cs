/*
 * Singleton component that manages the main and building cameras and their PixelPerfectCamera
 * components. OnAwake caches the components and transforms. Start scales the main camera's PPU by
 * the ratio of screen height to the design height. SetMainCameraPPU applies the same scaling to a
 * per-scene PPU and raises OnCameraSizeChanged. The position setters move both cameras together.
 * The blur and post-effect methods forward to components on the main camera.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// 相机管理器
/// </summary>
public class CameraManager : MonoSingleton<CameraManager>
{
    public Camera MainCamera;
    public Camera BuildingCamera;
    public static Camera UICamera;  //放置播片相机
    private PixelPerfectCamera mMainPixelCamera;
    private PixelPerfectCamera mBuildingPixelCamera;

    private Transform mMainCameraTransform;
    private Transform mBuildingCameraTransform;
    
    /// <summary>
    /// Design PPU at AppManager.StandardScreenHeight; onResolutionChange scales it to the real
    /// screen height.
    /// </summary>
    public static int StandardPPU { get; private set; } = 137;  // 基础缩放比 设计稿640 224
    private PostEffect m_PostEffect;
    private GaussBlur mGaussBlur;  //模糊特效

    /// <summary>
    /// Unscaled PPU. The component receives the scaled value, so the two differ on any screen whose
    /// height is not 750.
    /// </summary>
    private int curPPU; //当前场景的PPU
    public int CurPPU => curPPU;

    public static event Action OnCameraSizeChanged;
    
    protected override void OnAwake()
    {
        // MainCamera and BuildingCamera must be assigned. GetComponent returns null when a
        // component is missing; the pixel camera and blur are null-checked later, but m_PostEffect
        // is not.
        mMainPixelCamera = MainCamera.GetComponent<PixelPerfectCamera>();
        mMainCameraTransform = MainCamera.transform;
        curPPU = mMainPixelCamera.assetsPPU;
        
        mBuildingPixelCamera = BuildingCamera.GetComponent<PixelPerfectCamera>();
        mBuildingCameraTransform = BuildingCamera.transform;

        m_PostEffect = MainCamera.GetComponent<PostEffect>();
        mGaussBlur = MainCamera.GetComponent<GaussBlur>();
    }
    
    /// <summary>
    /// 分辨率变化
    /// </summary>
    private void onResolutionChange()
    {
        if (mMainPixelCamera != null)
        {
            // Needs AppManager.Init to have run first, or ScreenHeight is 0 and so is the PPU.
            // Example: 137 * 1080 / 750 = 197.28, cast to 197. This uses StandardPPU rather than
            // curPPU.
            int ppu = (int)(StandardPPU * ((float)AppManager.ScreenHeight / AppManager.StandardScreenHeight));
            mMainPixelCamera.refResolutionX = AppManager.ScreenWidth;
            mMainPixelCamera.refResolutionY = AppManager.ScreenHeight;
            mMainPixelCamera.assetsPPU = ppu;
            mMainPixelCamera.RefreshCinemachineOrthoSize(AppManager.ScreenWidth, AppManager.ScreenHeight);
        }
    }

    /// <summary>
    /// 设置主相机的PPU
    /// </summary>
    public void SetMainCameraPPU(int ppu)
    {
        curPPU = ppu;
        if(mMainPixelCamera != null)
        {
            // Same scaling, but with the given per-scene PPU. The event is raised only when the
            // pixel camera exists.
            int _ppu = (int)(curPPU * ((float)AppManager.ScreenHeight / AppManager.StandardScreenHeight));
            mMainPixelCamera.assetsPPU = _ppu;
            mMainPixelCamera.RefreshCinemachineOrthoSize(AppManager.ScreenWidth, AppManager.ScreenHeight);
            OnCameraSizeChanged?.Invoke();
        }
    }
    
    public bool OpenSceneBlur()
    {
        if (null != mGaussBlur)
        {
            mGaussBlur.IsBlurOpen = true;
            return true;
        }

        return false;
    }

    
    /// <summary>
    /// Requires a GaussBlur on MainCamera, because it reads mGaussBlur without the null check that
    /// OpenSceneBlur does.
    /// </summary>
    public bool IsBlurOpen => mGaussBlur.IsBlurOpen;
    
    public void CancelSceneBlur()
    {
        if (mGaussBlur != null)
        {
            mGaussBlur.IsBlurOpen = false;
        }
    }
    
    private void OnDestroy()
    {
        if (MainCamera != null)
        {
            // DOKill stops any DOTween tweens that target MainCamera, so none run against a
            // destroyed object.
            MainCamera.DOKill();
        }
    }
    
    private void Start()
    {
        onResolutionChange();
    }
    
    /// <summary>
    /// 设置相机位置
    /// </summary>
    public void SetCameraPos(Vector2 followPos)
    {
        // Keeps the main camera's z and gives the same position to the building camera, so the two
        // layers stay aligned.
        var cameraPos = new Vector3(followPos.x, followPos.y, MainCamera.transform.position.z);
        mMainCameraTransform.position = cameraPos;
        mBuildingCameraTransform.position = cameraPos;
    }

    /// <summary>
    /// 战斗相机
    /// </summary>
    public void SetBattleCamera()
    {
        // Moves both cameras to the world origin in x and y, keeping the main camera's depth.
        Vector3 pos = Vector3.zero;
        pos.z = mMainCameraTransform.position.z;
        mMainCameraTransform.position = pos;
        mBuildingCameraTransform.position = pos;
    }

    /// <summary>
    /// main camera render
    /// 引导拍照使用：
    ///  目的:触发npc朝向的情况主相机渲染的时机会晚于npc模型，导致npc面朝方向模型还未生成
    ///   1、手动出发主相机的rende
    ///   2、timeline将NpcFaceTrack片段提前一帧，main canno render 放在这个之后就可以重新触发npc朝向
    /// </summary>
    public void Render()
    {
        // Camera.Render draws the camera immediately, outside the normal render order.
        MainCamera.Render();
    }
    
    /// <summary>
    /// 相机震动
    /// </summary>
    /// <param name="duration">持续时间(秒)</param>
    public void Shake(float duration)
    {
    }
    
    /// <summary>
    /// 相机震动
    /// </summary>
    /// <param name="duration">持续时间(秒)</param>
    /// <param name="frequency">震动频率</param>
    /// <param name="amplitude">震动幅度</param>
    public void Shake(float duration, int frequency, float amplitude)
    {
        
    }
    
    /// <summary>
    /// 停止相机震动
    /// </summary>
    public void StopShake()
    {
    }

    /// <summary>
    /// 场景切换效果
    /// </summary>
    /// <param name="index"></param>
    public void ChangeSceneEffect(int index)
    {
        // Requires a PostEffect component on MainCamera.
        m_PostEffect.SetFilterMatColor(index);
    }

    /// <summary>
    /// 设置相机拼接
    /// </summary>
    public void SetPostEffectEnabeld(bool enabled)
    {
        m_PostEffect.enabled = enabled;
    }
}
