using ManagerActorFramework;
using UnityEngine;

/// <summary>
/// A component that pushes its events into the manager T, which lets them through OnPull before
/// publishing them to its subscribers.
/// </summary>
public class Actor<T> : MonoBehaviour where T : Manager<T>
{
    protected void Push(ManagerEvents managerEvent, params object[] args)
    {
        Manager<T>.Instance.Pull(managerEvent, args);
    }

    public void DestroyActor(bool destroyObject = true)
    {
        Destroy(gameObject);
    }
}
