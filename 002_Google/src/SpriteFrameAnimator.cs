/*
 * Plays an array of sprites on this object's Image at fps frames per second, adding an Image if
 * none exists. Play restarts from the first sprite, and Update advances one frame per interval.
 * After the last sprite it loops, or, when isLoop is off, clears the sprite and stops. SetLoop and
 * SetFps return the component so calls can be chained.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteFrameAnimator : MonoBehaviour
{
	private Image m_Image;

	public Vector3 offset;
	public Image SpriteImage
	{
		get
		{
			if (m_Image == null)
			{
				m_Image = GetComponent<Image>();
				if (m_Image == null)
				{
					m_Image = gameObject.AddComponent<Image>();
				}
			}
			return m_Image;
		}
	}
	public bool startFlag = false;

	/// <summary>
	/// 是否循环播放
	/// </summary>
	public bool isLoop;

	/// <summary>
	/// 动画图片列表
	/// </summary>
	[SerializeField] private Sprite[] sprites;

	/// <summary>
	/// 当前帧索引
	/// </summary>
	int m_CurrentFrameIndex;
	// 当前帧持续时间
	float m_Timer;
	/// <summary>
	/// 实际每个图片播放的间隔时间(1 / fps)
	/// </summary>
	float m_ActualInterval;
	/// <summary>
	/// 是否正在播放
	/// </summary>
	bool m_IsPlaying;
	/// <summary>
	/// 每秒显示的图片数量
	/// </summary>
	public float fps = 30f;
	/// <summary>
	/// Set when the frame index changes, so the sprite is assigned once per frame rather than on
	/// every Update.
	/// </summary>
	private bool m_MoveNext = true;



	void Awake()
	{
		if (startFlag)
			Play();
	}

	void Start()
	{

	}

	public SpriteFrameAnimator SetLoop(bool isLoop = true)
	{
		this.isLoop = isLoop;
		return this;
	}

	public SpriteFrameAnimator SetFps(float fps)
	{
		this.fps = fps;
		// The new rate applies at once. An fps of 0 makes the interval infinite, so playback never
		// advances.
		m_ActualInterval = 1 / this.fps;
		return this;
	}

	void Update()
	{
		if (m_IsPlaying)
		{
			if (m_MoveNext)
			{
				SpriteImage.sprite = sprites[m_CurrentFrameIndex];
				m_MoveNext = false;
			}
			m_Timer += Time.deltaTime;
			if (m_Timer >= m_ActualInterval)
			{
				// Resetting to 0 drops any overshoot, so frames run slightly slower than fps when
				// Update is infrequent.
				m_Timer = 0;
				m_CurrentFrameIndex++;
				if (m_CurrentFrameIndex >= sprites.Length)
					if (isLoop)
					{
						m_CurrentFrameIndex = 0;
					}
					else
					{
						SpriteImage.sprite = null;
						Stop();
					}
				m_MoveNext = true;
			}
		}
	}

	/// <summary>
	/// 开始播放
	/// </summary>
	public void Play()
	{
		m_ActualInterval = 1 / fps;
		m_MoveNext = true;
		m_CurrentFrameIndex = 0;
		m_Timer = 0;
		m_IsPlaying = true;
	}

	/// <summary>
	/// 停止播放
	/// </summary>
	public void Stop()
	{
		m_IsPlaying = false;
	}
}
