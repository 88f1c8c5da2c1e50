using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid list: Load(count) fills it with clones of its cell template and hands each clone with its
/// index to OnCellValid. The template is the first child of "Viewport/Content" (or of "Content", or
/// of the list itself); it stays inactive and the clones, named Cell0, Cell1..., go beside it.
/// Every cell is built: nothing is virtualised here.
/// </summary>
public class LoopGridScroll : MonoBehaviour
{
    public Action<int, GameObject> OnCellValid;

    private readonly List<GameObject> m_Cells = new List<GameObject>();
    private GameObject m_Template;
    private Transform m_Content;
    private int m_Count;
    private int m_StartIndex;

    public void Load(int count, int startIndex = 0)
    {
        if (m_Template == null)
        {
            m_Content = transform.Find("Viewport/Content");
            if (m_Content == null)
            {
                m_Content = transform.Find("Content");
            }
            if (m_Content == null)
            {
                m_Content = transform;
            }
            m_Template = m_Content.childCount > 0 ? m_Content.GetChild(0).gameObject : null;
            if (m_Template == null)
            {
                Debug.LogError("LoopGridScroll has no cell template: " + name);
                return;
            }
            m_Template.SetActive(false);
        }
        m_Count = count;
        m_StartIndex = startIndex;
        while (m_Cells.Count < count)
        {
            GameObject cell = Instantiate(m_Template, m_Content, false);
            cell.name = "Cell" + m_Cells.Count;
            m_Cells.Add(cell);
        }
        for (int i = 0; i < m_Cells.Count; i++)
        {
            m_Cells[i].SetActive(i < count);
        }
        Refresh();
    }

    /// <summary>
    /// Hands every cell to OnCellValid again.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < m_Count && i < m_Cells.Count; i++)
        {
            OnCellValid?.Invoke(i, m_Cells[i]);
        }
    }

    /// <summary>
    /// Every cell is laid out already, so there is nothing to scroll.
    /// </summary>
    public void ScrollTo(int index, float time = 0)
    {
    }

    /// <summary>
    /// Destroys the cells; the template stays.
    /// </summary>
    public void Destroy()
    {
        foreach (GameObject cell in m_Cells)
        {
            Destroy(cell);
        }
        m_Cells.Clear();
        m_Count = 0;
    }
}
