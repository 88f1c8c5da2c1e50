/*
 * Lets the user pick a quantity up to a maximum from SelectNumData, then passes it to the data's
 * callback. OnShow wires the close, cancel and confirm buttons, the step buttons with long-press
 * repeat, a Max button and a keypad opened from the number button. It then fills in the texts and
 * the default value. Each edit reads the current text as an int, adjusts it and writes it back.
 * isPC chooses whether the InputField or the TextMeshPro label holds the number, but the keypad
 * digit, delete and close callbacks always edit the label.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectNumPanel : UIPanel, IUIGeneral
{
	#region 模板方法

	public const string RESPATH = "assets/res/prefabs/ui/panels/selectnumpanel.prefab";
	public ReferenceCollector collector;
	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
			InitGeneralObjects(collector);
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		UnityEngine.Object[] serializeReference = collector.ReferenceMap;
		this.m_Btn_Bg = serializeReference[0] as UnityEngine.UI.Button;
		this.m_Txt_Title = serializeReference[1] as TMPro.TextMeshProUGUI;
		this.m_Btn_Close = serializeReference[2] as CustomButton;
		this.m_Btn_confirm = serializeReference[3] as CustomButton;
		this.m_Btn_Num = serializeReference[4] as UnityEngine.UI.Button;
		this.m_Txt_Num = serializeReference[5] as TMPro.TextMeshProUGUI;
		this.m_UITxt_num = serializeReference[6] as UnityEngine.UI.InputField;
		this.m_Btn_add = serializeReference[7] as CustomButton;
		this.m_Btn_cut = serializeReference[8] as CustomButton;
		this.m_Btn_Max = serializeReference[9] as CustomButton;
		this.m_Txt_numText = serializeReference[10] as TMPro.TextMeshProUGUI;
		this.m_Txt_msg = serializeReference[11] as TMPro.TextMeshProUGUI;
		this.m_Btn_cancle = serializeReference[12] as CustomButton;
	}

	public void ClearGeneralObjects()
	{
		this.collector = null;
		this.m_Btn_Bg = null;
		this.m_Txt_Title = null;
		this.m_Btn_Close = null;
		this.m_Btn_confirm = null;
		this.m_Btn_Num = null;
		this.m_Txt_Num = null;
		this.m_UITxt_num = null;
		this.m_Btn_add = null;
		this.m_Btn_cut = null;
		this.m_Btn_Max = null;
		this.m_Txt_numText = null;
		this.m_Txt_msg = null;
		this.m_Btn_cancle = null;
	}
	#endregion
	public UnityEngine.UI.Button m_Btn_Bg;
	public TMPro.TextMeshProUGUI m_Txt_Title;
	public CustomButton m_Btn_Close;
	public CustomButton m_Btn_confirm;
	public UnityEngine.UI.Button m_Btn_Num;
	public TMPro.TextMeshProUGUI m_Txt_Num;
	public UnityEngine.UI.InputField m_UITxt_num;
	public CustomButton m_Btn_add;
	public CustomButton m_Btn_cut;
	public CustomButton m_Btn_Max;
	public TMPro.TextMeshProUGUI m_Txt_numText;
	public TMPro.TextMeshProUGUI m_Txt_msg;
	public CustomButton m_Btn_cancle;

	/// <summary>
	/// Taken from SelectNumData._callback in RefreshUI and cleared in OnDestroy.
	/// </summary>
	public Action<int> doOnConfirm;

	private int speedNum;
	private SelectNumData m_Info;
	private bool isPC;

	public SelectNumPanel() : base(EUILayer.Popup, EUIRepelType.None, EUIRepelType.None, 0) { }

	public void Open(SelectNumData info)
	{
		m_Info = info;
		Open();
	}
	protected override void OnShow()
	{
		m_Btn_confirm.onClick.AddListener(OnConfirmBtnClick);

		m_Btn_cancle.onClick.AddListener(Close);
		m_Btn_Bg.onClick.AddListener(Close);
		m_Btn_Close.onClick.AddListener(Close);
		m_Btn_cut.onClick.AddListener(() =>
		{
			OnClickCut();
		});
		m_Btn_cut.SetLongPressListener(btn =>
		{
			OnClickCut();
		}, 9999, 0.02f);

		m_Btn_add.onClick.AddListener(() =>
		{
			OnClickAdd();
		});
		m_Btn_add.SetLongPressListener(btn =>
		{
			OnClickAdd();
		}, 9999, 0.02f);

		m_Btn_Num.onClick.AddListener(() =>
		{
			UIManager.GetUIPanel<SmallKeybordPanel>().Open(OnClickNum, OnClickMax, OnClickDel, OnCloseKeyBord, new Vector2(450, 0));
		});
		m_Btn_Max.onClick.AddListener(OnClickMax);

		RefreshUI(m_Info);
	}

	protected override void OnDestroy()
	{
		doOnConfirm = null;
	}

	private void RefreshUI(SelectNumData info)
	{
		m_Txt_Title.text = info.title;
		if (isPC)
		{
			m_UITxt_num.text = info.defaultnum;
		}
		else
		{
			m_Txt_Num.text = info.defaultnum;
		}
		m_Txt_numText.text = info.numtext;
		m_Txt_msg.text = info.message;

		doOnConfirm = info._callback;
	}



	/// <summary>
	/// Reads the shown number with the ToInt fallback of 0, invokes the callback if one is set,
	/// then closes the panel.
	/// </summary>
	private void OnConfirmBtnClick()
	{
		int num =isPC? m_UITxt_num.text.ToInt(0) : m_Txt_Num.text.ToInt(0);
		doOnConfirm?.Invoke(num);
		Close();
	}


	/// <summary>
	/// Steps down by one with a floor of 1: "1" becomes 0 and is raised back to 1, and text parsed
	/// with the 0 fallback gives -1, which is also raised to 1.
	/// </summary>
	private void OnClickCut()
	{
		speedNum = 1;
		int num = isPC ? m_UITxt_num.text.ToInt(0) : m_Txt_Num.text.ToInt(0);
		num -= speedNum;
		if (num < 1)
		{
			num = 1;
		}

		if (isPC)
		{
			m_UITxt_num.text = num.ToString();
		}
		else
		{
			m_Txt_Num.text = num.ToString();
		}
	}

	/// <summary>
	/// Steps up by one, capped at maxItemNum: with a maximum of 10, "10" becomes 11 and is cut back
	/// to 10.
	/// </summary>
	private void OnClickAdd()
	{
		speedNum = 1;
		int num =isPC? m_UITxt_num.text.ToInt(0) : m_Txt_Num.text.ToInt(0);
		num += speedNum;
		if (num > m_Info.maxItemNum)
		{
			num = m_Info.maxItemNum;
		}

		if (isPC)
		{
			m_UITxt_num.text = num.ToString();
		}
		else
		{
			m_Txt_Num.text = num.ToString();
		}
	}

	/// <summary>
	/// Appends the pressed digit and clamps to the maximum. With a maximum of 50, "4" then 7 gives
	/// "47", and a further 3 would give 473, so the text becomes "50".
	/// </summary>
	private void OnClickNum(int num)
	{
		string str = m_Txt_Num.text + num;
		if (str.ToInt(0) > m_Info.maxItemNum)
		{
			m_Txt_Num.text = m_Info.maxItemNum.ToString();
			return;
		}

		m_Txt_Num.text = str;
	}

	private void OnClickMax()
	{
		if (!isPC)
		{
			m_Txt_Num.text = m_Info.maxItemNum.ToString();
		}
		else
		{
			m_UITxt_num.text = m_Info.maxItemNum.ToString();
		}
	}

	/// <summary>
	/// Removes the last character and leaves an empty label as it is; OnCloseKeyBord later turns an
	/// empty label into "1".
	/// </summary>
	private void OnClickDel()
	{
		string str = m_Txt_Num.text;
		if (str.Length > 0)
		{
			m_Txt_Num.text = str.Substring(0, str.Length - 1);
		}
	}

	/// <summary>
	/// Runs when the keypad closes. The digit and delete callbacks can leave the label empty or at
	/// "0", which would otherwise reach the confirm callback as 0.
	/// </summary>
	private void OnCloseKeyBord()
	{
		if (string.IsNullOrEmpty(m_Txt_Num.text) || m_Txt_Num.text == "0")
		{
			m_Txt_Num.text = "1";
		}
	}

}
