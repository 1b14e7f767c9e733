using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one scene's panels under Canvas/UI. The scene's panels are made from UI/Panel/&lt;name&gt;
/// and Init-ed when the scene starts, because other code reads their static Instance before they
/// are first shown. One panel is shown at a time, the guide over it: opening a panel hides the one
/// it covers and closing it shows that one again, so MainPanel, once back on top, goes on with its
/// queued pop-ups.
/// </summary>
public abstract class PanelManager<T> : MonoSingletonBase<T> where T : MonoBehaviour
{
    private readonly Dictionary<PanelType, BasePanel> panels = new Dictionary<PanelType, BasePanel>();
    private readonly List<PanelType> openPanels = new List<PanelType>();
    private BasePanel waitPanel;
    protected BasePanel guidePanel;

    /// <summary>
    /// The panel on top.
    /// </summary>
    public PanelType curUIPanelType
    {
        get { return openPanels.Count > 0 ? openPanels[openPanels.Count - 1] : PanelType.MainPanel; }
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Makes the scene's panels, the wait panel and the other overlays named, Init-s them all and
    /// hides them.
    /// </summary>
    protected void LoadPanels(PanelType[] types, params string[] overlays)
    {
        Transform root = GameObject.Find("Canvas/UI").transform;
        var made = new List<BasePanel>();
        foreach (PanelType type in types)
        {
            panels[type] = LoadPanel(type.ToString(), root);
            made.Add(panels[type]);
        }
        foreach (string name in overlays)
        {
            made.Add(LoadPanel(name, root));
        }
        waitPanel = made.Find(p => p is WaitPanel);
        foreach (BasePanel panel in made)
        {
            panel.Init();
        }
        foreach (BasePanel panel in made)
        {
            panel.gameObject.SetActive(panel is TipsPanel);
        }
    }

    private BasePanel LoadPanel(string name, Transform root)
    {
        GameObject go = MonoSingletonBase<ResourcesManager>.Instance.LoadUIPanel(name);
        go.transform.SetParent(root, false);
        return go.GetComponent<BasePanel>();
    }

    /// <summary>
    /// Opens the panel on top and hides the one it covers; a panel already open comes back on top,
    /// closing those above it. The guide lies over the screen without covering it.
    /// </summary>
    public void ShowPanel(PanelType type)
    {
        if (panels[type] == guidePanel)
        {
            guidePanel.Show();
            return;
        }
        if (openPanels.Contains(type))
        {
            while (curUIPanelType != type)
            {
                Close();
            }
            openPanels.Remove(type);
        }
        else if (openPanels.Count > 0)
        {
            panels[curUIPanelType].Hide();
        }
        openPanels.Add(type);
        panels[type].Show();
    }

    /// <summary>
    /// Closes the panel on top and shows the one below again; the scene's first panel stays.
    /// </summary>
    public void HidePanel()
    {
        if (openPanels.Count < 2)
        {
            return;
        }
        Close();
        panels[curUIPanelType].Show();
    }

    private void Close()
    {
        PanelType top = curUIPanelType;
        openPanels.RemoveAt(openPanels.Count - 1);
        panels[top].Hide();
    }

    public void ShowWaitPanel()
    {
        waitPanel.Show();
    }

    public void HideWaitPanel()
    {
        waitPanel.Hide();
    }

    public void HideGuidePanel()
    {
        guidePanel.Hide();
    }
}
