using System.Collections.Generic;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;

/// <summary>
/// A scene's UI actor: pushes into the scene manager T and keeps one open panel per menu level.
/// </summary>
public class SceneUi<T> : Actor<T> where T : Manager<T>
{
    private readonly Dictionary<MenuType, GameObject> _openPanels = new Dictionary<MenuType, GameObject>();

    /// <summary>
    /// Opening a panel closes the one open at its level and every panel below it.
    /// </summary>
    protected void OpenPanel(GameObject panel, MenuType menuType)
    {
        foreach (var item in new List<MenuType>(_openPanels.Keys))
        {
            if (item >= menuType && _openPanels[item] != panel)
            {
                _openPanels[item].SetActive(false);
                _openPanels.Remove(item);
            }
        }

        _openPanels[menuType] = panel;
        panel.SetActive(true);
    }
}
