using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pool
{
	public string name;
	public GameObject prefab;
	[HideInInspector]
	public List<GameObject> objects = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> free = new List<GameObject>();
}

/// <summary>
/// Reusable objects by pool name: an object given back is handed out again before a new one is
/// made from the pool's prefab.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
	public static ObjectPooling instance;

	public Pool[] pools;

	void Awake()
	{
		instance = this;
	}

	Pool GetPool(string name)
	{
		return System.Array.Find(pools, p => p.name == name);
	}

	public GameObject getObject(string name)
	{
		Pool pool = GetPool(name);
		if (pool.free.Count > 0)
		{
			GameObject go = pool.free[pool.free.Count - 1];
			pool.free.RemoveAt(pool.free.Count - 1);
			return go;
		}
		GameObject newGo = Instantiate(pool.prefab);
		pool.objects.Add(newGo);
		return newGo;
	}

	public void returnObject(string name, GameObject go)
	{
		go.SetActive(false);
		GetPool(name).free.Add(go);
	}

	/// <summary>
	/// Destroys every object of the pool, handed out or not, so the next round starts afresh.
	/// </summary>
	public void dispose(string name)
	{
		Pool pool = GetPool(name);
		foreach (GameObject go in pool.objects)
		{
			Destroy(go);
		}
		pool.objects.Clear();
		pool.free.Clear();
	}
}
