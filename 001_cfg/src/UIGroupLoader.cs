using System.Collections.Generic;

/// <summary>
/// Panels shown and hidden together. "Main" is the in-game HUD: it opens when the first map load
/// shows the main screen, and hides while a later map change runs.
/// </summary>
public static class UIGroupLoader
{
    private static List<UIPanel> GetGroup(string group)
    {
        var panels = new List<UIPanel>();
        if (group == "Main")
        {
            panels.Add(UIManager.GetUIPanel<ChatPanel>());
            panels.Add(UIManager.GetUIPanel<ToolbarPanel>());
            panels.Add(UIManager.GetUIPanel<PlayerSidebarPanel>());
            panels.Add(UIManager.GetUIPanel<MissionSidebarPanel>());
            panels.Add(UIManager.GetUIPanel<MiddleBtnsPanel>());
        }
        return panels;
    }

    /// <summary>
    /// Opens the group's panels that are closed and shows the hidden ones.
    /// </summary>
    public static void ShowGroup(string group)
    {
        foreach (UIPanel panel in GetGroup(group))
        {
            if (panel.eUIState != EUIState.Open)
            {
                panel.Open();
            }
            else
            {
                panel.SetHide(false);
            }
        }
    }

    public static void HideGroup(string group)
    {
        foreach (UIPanel panel in GetGroup(group))
        {
            if (panel.eUIState == EUIState.Open)
            {
                panel.SetHide(true);
            }
        }
    }
}
