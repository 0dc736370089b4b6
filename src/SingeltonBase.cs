/*
 * Gives one shared instance of T. Instance first looks for a T in the scene and otherwise creates
 * a hidden GameObject holding one. Awake keeps the first instance across scene loads and destroys
 * any later duplicate.
 */
using UnityEngine;

public class SingeltonBase<T> : MonoBehaviour where T : Component
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null)
				{ 
					var obj = new GameObject();
					obj.hideFlags = HideFlags.HideAndDontSave;
					_instance = obj.AddComponent(typeof(T)) as T;
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Subclasses that override Awake must call base.Awake, or the instance is neither registered
	/// nor deduplicated.
	/// </summary>
	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);

		if (_instance == null)
		{
			_instance = this as T;
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}
}
