using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the panels under "Canvas" by their PanelType name and keeps them.
/// </summary>
public class UIManager
{
    static UIManager _instance;
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    Dictionary<PanelType, BasePanel> panels = new Dictionary<PanelType, BasePanel>();

    public BasePanel GetPanel(PanelType type)
    {
        BasePanel panel;
        // A panel of an unloaded scene compares equal to null and is looked up again.
        if (!panels.TryGetValue(type, out panel) || panel == null)
        {
            panel = GameObject.Find("Canvas").transform.Find(type.ToString()).GetComponent<BasePanel>();
            panels[type] = panel;
        }
        return panel;
    }

    public void UpdateCoin(double coin)
    {
        foreach (PanelType type in System.Enum.GetValues(typeof(PanelType)))
        {
            GetPanel(type).UpdateCoin(coin);
        }
    }
}
