using UnityEngine;

/// <summary>
/// Instance returns the scene's T, or creates one on a new object. Unlike SingeltonBase it is not
/// kept across scene loads: each scene finds or creates its own.
/// </summary>
public class SingletonForScripts<T> : MonoBehaviour where T : Component
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a new scene's T is found again.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null)
				{
					var obj = new GameObject();
					obj.name = typeof(T).Name;
					_instance = obj.AddComponent(typeof(T)) as T;
				}
			}

			return _instance;
		}
	}
}
