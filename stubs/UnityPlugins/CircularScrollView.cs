// Engine stand-in (not Unity): CircularScrollView plug-in views (callbacks and settings as data; reached only from Lua).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CircularScrollView
{
    /// <summary>
    /// This stub only keeps the callbacks and counts it is given and builds no cells. ShowList
    /// stores the count without ever calling the cell callback, while the plug-in creates the
    /// visible cells and calls the callback for each one.
    /// </summary>
    public class UICircularScrollView : MonoBehaviour
    {
        protected Action<GameObject, int> m_FuncCallBackFunc;
        protected int m_MaxCount;

        public virtual void Init(Action<GameObject, int> callBack) { m_FuncCallBackFunc = callBack; }
        public virtual void ShowList(int num) { m_MaxCount = num; }
        public virtual void OnClickExpand(int index) { }
    }

    public class ExpandCircularScrollView : UICircularScrollView
    {
        public GameObject m_ExpandButton;
        public float m_BackgroundMargin;
        public bool m_IsExpand;
        public Action<GameObject> buttonListener;

        private Action<GameObject, GameObject, int, int> m_CellCallBack;
        private Action<GameObject, GameObject, int, int> m_ExpandCellCallBack;
        private Action<GameObject, int> m_ExpandCallBack;
        private Action<int, bool, GameObject> m_ClickCallBack;

        public void Init(Action<GameObject, GameObject, int, int> callBack) { m_CellCallBack = callBack; }
        public void Init(Action<GameObject, GameObject, int, int> callBack, Action<GameObject, GameObject, int, int> expandCallBack) { m_CellCallBack = callBack; m_ExpandCellCallBack = expandCallBack; }
        public void Init(Action<GameObject, int> callBack, Action<GameObject, int> expandCallBack) { Init(callBack); m_ExpandCallBack = expandCallBack; }
        public void Init(Action<GameObject, int> callBack, Action<GameObject, int> expandCallBack, Action<int, bool, GameObject> clickCallBack) { Init(callBack, expandCallBack); m_ClickCallBack = clickCallBack; }
        public void Inits(Action<GameObject, GameObject, int, int> callBack, Action<GameObject, GameObject, int, int> expandCallBack, Action<int, bool, GameObject> clickCallBack) { Init(callBack, expandCallBack); m_ClickCallBack = clickCallBack; }
        public void ShowList(string numStr, string expandNumStr) { int n; if (int.TryParse(numStr, out n)) ShowList(n); }
        public void OnClickCell(GameObject cell) { if (buttonListener != null) buttonListener(cell); }
        public void OnClickCell(GameObject cell, Toggle toggle, GameObject expand) { if (buttonListener != null) buttonListener(cell); }
        public override void OnClickExpand(int index) { m_IsExpand = !m_IsExpand; if (m_ClickCallBack != null) m_ClickCallBack(index, m_IsExpand, m_ExpandButton); }
    }
}
