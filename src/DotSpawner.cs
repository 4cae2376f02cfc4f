using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's pickups. Spawns the initial dots, crystals and magnets from the pools, and moves a
/// collected one to a new place, so the board keeps its count.
/// </summary>
public class DotSpawner : MonoBehaviour
{
	public static DotSpawner _instance;

	public GameObject _scorePrefab;

	// Everything on the board, rivals included; RandomnessManager keeps new spawns apart from it.
	public List<GameObject> _spawnedPos = new List<GameObject>();

	// Dots spilled by a death go back to the pool once eaten.
	private List<GameObject> _spilledDots = new List<GameObject>();

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		for (int i = 0; i < GlobalConstantManager._instance.MAX_INITIAL_CLONE_DOTS; i++)
		{
			_SpawnDot();
		}
		for (int i = 0; i < GlobalConstantManager._instance.MAX_INITIAL_CRYSTALS; i++)
		{
			_SpawnCrystal();
		}
		for (int i = 0; i < GlobalConstantManager._instance.MAX_INITIAL_MAGNETS; i++)
		{
			_Spawn("DOT_MAGNET");
		}
	}

	public int _DotCount()
	{
		return _Count("collectible_dot");
	}

	public int _CrystalCount()
	{
		return _Count("collectible_crystal");
	}

	int _Count(string tag)
	{
		int count = 0;
		foreach (GameObject go in _spawnedPos)
		{
			if (go != null && go.activeInHierarchy && go.CompareTag(tag))
			{
				count++;
			}
		}
		return count;
	}

	public void _SpawnDot()
	{
		_Spawn("BASE_DOT");
	}

	public void _SpawnCrystal()
	{
		_Spawn("DOT_CRYSTAL");
	}

	GameObject _Spawn(string poolName)
	{
		GameObject go = ObjectPooling.instance.getObject(poolName);
		go.transform.position = RandomnessManager._instance._GetRandomPOS();
		go.SetActive(true);
		_spawnedPos.Add(go);
		return go;
	}

	public void _RespawnDot(GameObject go)
	{
		// The eat animation shrinks a dot onto its eater; it is stopped and the size restored.
		go.GetComponent<Animation>().Stop();
		go.transform.localScale = Vector3.one;

		if (_spilledDots.Remove(go))
		{
			_spawnedPos.Remove(go);
			ObjectPooling.instance.returnObject("BASE_DOT", go);
			return;
		}
		_Respawn(go);
	}

	public void _RespawnCrystal(GameObject go)
	{
		_Respawn(go);
	}

	public void _RespawnMagnet(GameObject go)
	{
		_Respawn(go);
	}

	// Turning the pickup off and on again also resets its magnet pull.
	void _Respawn(GameObject go)
	{
		go.SetActive(false);
		go.transform.position = RandomnessManager._instance._GetRandomPOS();
		go.SetActive(true);
	}

	public void _SpawnScorePrefab(GameObject go)
	{
		Destroy(Instantiate(_scorePrefab, go.transform.position, Quaternion.identity), 1f);
	}

	/// <summary>
	/// Spills up to MAX_DOTS_ON_SPAWN_ANIMATION dots where the dead one was. A killer draws them
	/// onto itself with its _CreateAnimation and eats them; without one they stay on the board.
	/// </summary>
	public void _SpawnDotsOnenemyDeath(GameObject dead, int count, GameObject killer)
	{
		count = Mathf.Min(count, GlobalConstantManager._instance.MAX_DOTS_ON_SPAWN_ANIMATION);
		float radius = dead.transform.localScale.x / 2f;

		for (int i = 0; i < count; i++)
		{
			GameObject dot = ObjectPooling.instance.getObject("BASE_DOT");
			dot.transform.position = dead.transform.position + new Vector3(Random.Range(-radius, radius), Random.Range(-radius, radius), 0);
			dot.SetActive(true);
			_spawnedPos.Add(dot);
			_spilledDots.Add(dot);

			if (killer != null)
			{
				killer.SendMessage("_CreateAnimation", dot);
			}
		}
	}

	// The S shortcut: ten more dots on the board.
	public void debugHandleAddDots()
	{
		for (int i = 0; i < 10; i++)
		{
			_SpawnDot();
		}
	}
}
