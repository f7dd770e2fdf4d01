using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class InterfaceHelper
{
    /// <summary>
    /// Every live component of the scene that implements T.
    /// </summary>
    public static List<T> FindObjects<T>(bool includeInactive)
    {
        return Object.FindObjectsOfType<MonoBehaviour>(includeInactive).OfType<T>().ToList();
    }
}
