/*
 * Chooses what an enemy pursues or avoids. _NearByObjectLookUP scans colliders in a circle and
 * picks the player, the nearest other enemy and the nearest collectible. It then hands the chosen
 * target and a range to EnemyBehaviourController, which chases it or, with its run-away flag set,
 * flees. When nothing is found the radius doubles and the scan repeats, falling back to random
 * movement once past the maximum. Visibility, refreshed each LateUpdate, decides whether the
 * player and other enemies are considered.
 */
using UnityEngine;

public class EnemyDecissionMaking : MonoBehaviour
{
	EnemyBehaviourController _enemyBehaviourControler;
	[SerializeField]
	string enemyName;
	 
	[SerializeField]
	GameObject _nearestEnemyGO;
	[SerializeField]
	GameObject _nearestDotGO;
	[SerializeField]
	public GameObject _playerGO;	
	public GameObject _playerInstance;
	Camera cam; 
	Plane[] planes;
	public Collider2D enemyCollider;
	float _MaxRadius;
	float radiusMultiplier;
	float _nearestOne;
	float defaultRadius;
	[SerializeField]
	float currentRadius;
	[SerializeField]
	public bool thisEnemyVisible;
	[SerializeField]
	Vector2 enemyVelocity;
	[SerializeField]
	float collidersFound;

	void Start()
	{
		InitializeVariables ();
	}

	void InitializeVariables()
	{
		defaultRadius = 5f;
		currentRadius = defaultRadius;
		
		_enemyBehaviourControler = GetComponent<EnemyBehaviourController> ();

		radiusMultiplier = 2;
		_MaxRadius = 10;
		cam = Camera.main;
		enemyCollider = GetComponent<Collider2D> ();
		enemyName = gameObject.name;

		_playerInstance = GameObject.FindWithTag("player");
	}

	void LateUpdate()
	{
		var screenPoint = cam.WorldToViewportPoint (enemyCollider.transform.position);
		// Viewport coordinates run 0 to 1 on screen, so accepting -1 to 2 adds one screen of
		// margin on every side; z above 0 requires the enemy to be in front of the camera.
		thisEnemyVisible = screenPoint.z > 0 && screenPoint.x > -1 && screenPoint.x < 2 && screenPoint.y > -1 && screenPoint.y < 2;
	}

	/// <summary>
	/// From 5 the radius goes to 10 and the scan repeats. A second miss gives 20, above the maximum
	/// of 10, so the radius returns to 5 and the enemy moves randomly, which bounds the recursion.
	/// </summary>
	void IncreaseRadiusAndLookagain(float radius)
	{
		currentRadius = radius * radiusMultiplier;
		if (currentRadius > _MaxRadius)
		{
			currentRadius = defaultRadius;
			_enemyBehaviourControler.MoveRandomly ();
		}
		else
		{
			_NearByObjectLookUP (currentRadius);
		}
	}

	public void _NearByObjectLookUP(float radius)
	{
		_playerGO = null;
		_nearestEnemyGO = null;
		_nearestDotGO = null;

		Collider2D[] colliders = Physics2D.OverlapCircleAll (transform.position, radius);
		collidersFound = colliders.Length;
		if (colliders.Length < 1)
		{
			IncreaseRadiusAndLookagain (radius);
			return;
		}

		// The minimums start at the scan radius because a collider can overlap the circle while
		// its center lies farther out; such centers are never picked.
		_nearestOne = radius;
		float lowestNearbyEnemyDistance = radius;
		float lowestNearbyFoodDistance = radius;
		for (int i = 0; i < colliders.Length; i++)
		{
			// Filtering by name drops this enemy's own collider and also any object sharing its
			// name.
			if (colliders[i].gameObject.name != gameObject.name && !colliders[i].gameObject.CompareTag("border") && colliders[i].gameObject.activeInHierarchy)
			{
				// _nearestOne is the smallest distance seen so far over all kinds; the enemy and
				// food checks below compare the current collider's own distance.
				float _distance = Vector2.Distance (transform.position, colliders [i].gameObject.transform.position);
				if (_nearestOne >= _distance)
				{
					_nearestOne = _distance;
				}

				if (colliders [i].gameObject.CompareTag ("player"))
				{
					// The player and other enemies are targeted only while this enemy is on or
					// near the screen; collectibles are picked regardless.
					if (thisEnemyVisible)
					{
						_playerGO = colliders[i].gameObject;
					} 
					else
					{
						_playerGO = null;
					}
				}
				if(colliders[i].gameObject.CompareTag("enemy"))
				{	
					float _scaleDifference = GetScaleDifference(colliders[i].gameObject);
					if (lowestNearbyEnemyDistance >= _distance && thisEnemyVisible)
					{
						_nearestEnemyGO = colliders[i].gameObject;
						lowestNearbyEnemyDistance = _distance;
					}
				}
				if (colliders[i].gameObject.CompareTag("collectible_dot") || colliders [i].gameObject.CompareTag ("collectible_crystal"))
				{
					if (lowestNearbyFoodDistance >= _distance)
					{
						_nearestDotGO = colliders[i].gameObject;
						lowestNearbyFoodDistance = _distance;
					}
				}
			}
		}

		if (_playerGO != null && _playerGO.name == gameObject.name)
		{
			_playerGO = null;
		}
		if (_nearestEnemyGO != null && _nearestEnemyGO.name == gameObject.name)
		{
			_nearestEnemyGO = null;
		}
		if (_nearestDotGO != null && _nearestDotGO.name == gameObject.name)
		{
			_nearestDotGO = null;
		}

		if (_playerGO == null && _nearestEnemyGO == null && _nearestDotGO == null)
		{
			IncreaseRadiusAndLookagain (radius);
		} 
		else
		{
			TryToInteractWithPlayer ();
		}
	}

	/// <summary>
	/// Sizes are compared as a ratio of at most 1, e.g. scales 2 and 1 give 0.5. When the ratio is
	/// below SCALE_DIFFERENCE_TO_BOUNCE, the enemy attacks a smaller player and flees a bigger one;
	/// at closer sizes it always flees.
	/// </summary>
	public void TryToInteractWithPlayer()
	{
		if (_playerGO != null)
		{
			float _scaleDifference = GetScaleDifference(_playerGO);
			if (_scaleDifference < GlobalConstantManager._instance.SCALE_DIFFERENCE_TO_BOUNCE)
			{
				if (_playerGO.transform.localScale.x < transform.localScale.x)
				{
					AttackTarget (_playerGO);
				}
				else
				{
					RunAwayFromTarget (_playerGO);
				}
			}
			else
			{
				RunAwayFromTarget (_playerGO);
			}
		}
		else
		{
			PlayerNotFoundCompareOtherTargets ();
		}
	}

	/// <summary>
	/// Another enemy of equal or smaller x scale is attacked and a larger one is fled; a
	/// collectible is chased only when no enemy was selected.
	/// </summary>
	private void PlayerNotFoundCompareOtherTargets()
	{
		if (_nearestEnemyGO != null)
		{
			if (_nearestEnemyGO.transform.localScale.x <= transform.localScale.x)
			{
				AttackTarget (_nearestEnemyGO);
			}
			else
			{
				RunAwayFromTarget (_nearestEnemyGO);
			}
		}
		else if (_nearestDotGO != null)
		{
			AttackTarget (_nearestDotGO);
		}
		else if (_nearestEnemyGO == null && _nearestDotGO == null)
		{
			IncreaseRadiusAndLookagain (currentRadius);
		}
	}

	void AttackTarget(GameObject targetGO)
	{
		// The range reaches one unit past the target's center.
		float range = Vector2.Distance(transform.position, targetGO.transform.position)+ 1;
		_enemyBehaviourControler._StartRaycasting (targetGO, range);
	}

	void RunAwayFromTarget(GameObject targetGO)
	{
		float range = Vector2.Distance (transform.position, targetGO.transform.position) + 1;
		_enemyBehaviourControler._shouldRunAway = true;
		_enemyBehaviourControler._StartRaycasting (targetGO, range);
	}

	/// <summary>
	/// Unlike _ResetObj, also restores the default radius and stops raycasting.
	/// </summary>
	public void ResetLookup()
	{
		_nearestEnemyGO = null;
		_nearestDotGO = null;
		_playerGO = null;

		currentRadius = defaultRadius;

		//stop raycast in enemybehaviour controller
		_enemyBehaviourControler._EndRaycasting();
	}

	public void _ResetObj()
	{
		_nearestEnemyGO = null;
		_nearestDotGO = null;
		_playerGO = null;
	}

	/// <summary>
	/// Returns the smaller x scale over the larger, e.g. 1.5 and 3 give 0.5; a null or destroyed
	/// target gives 0.
	/// </summary>
	public float GetScaleDifference(GameObject targetGO)
	{
		if (targetGO)
		{
			float _scaleDifference = GlobalConstantManager._instance.SCALE_DIFFERENCE_TO_BOUNCE;
			float thisScale = transform.localScale.x;
			float otherScale = targetGO.gameObject.transform.localScale.x;
			
			if(thisScale >= otherScale)
			{
				_scaleDifference = otherScale/thisScale;
			}
			else
			{
				_scaleDifference = thisScale/otherScale;
			}
			
			return _scaleDifference;
		}
		return 0f;
	}
}
