using UnityEngine;

/// <summary>
/// The same instance as Singleton&lt;T&gt;, reached under the name the socket classes use.
/// </summary>
public class MonoBehaviorHelper<T> : Singleton<T> where T : MonoBehaviour
{
}
