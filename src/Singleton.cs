using UnityEngine;

/// <summary>
/// Base of the scene singletons. Each subclass calls InitInstance from its Awake; nothing is
/// created on demand, so the object must be in the scene.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	protected void InitInstance()
	{
		Instance = this as T;
		AfterInitInstance();
	}

	public virtual void AfterInitInstance()
	{
	}
}
