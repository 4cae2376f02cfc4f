/*
 * Supplies random choices for the game: color indices, tattoo indices and spawn positions. Colors
 * and tattoos come from pools of indices that are drawn without replacement and refilled once one
 * entry or none is left. Positions are drawn inside the configured world bounds and redrawn by
 * recursion until they keep their distance from the player, from collectible dots and, for
 * enemies, from other enemies. The component survives scene loads, and a newer instance destroys
 * the older one's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomnessManager : MonoBehaviour
{
    public static RandomnessManager _instance;
    public DotSpawner _DotSpawnerRef;
    public Transform _playerTransform;
    float _distanceDelta;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(_instance.gameObject);
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        // This is the minimum spacing between a new position and any collectible dot.
        _distanceDelta = GlobalConstantManager._instance.GAP_BETWEEN_CLONS;
        RandomizeColors();
        RandomizeTattoos();
    }

    void Start()
	{
        // Awake already filled the pool, so it is emptied first to hold each "playerCol" index once.
        randomColorNumbers.Clear();
        RandomizeColors();
    }

    List<int> randomColorNumbers = new List<int>();
    void RandomizeColors()
	{
        Colors[] colors = GlobalConstantManager._instance._Colors;
        for (int colorID = 0; colorID < colors.Length; colorID++)
		{
            // Only entries tagged "playerCol" enter the pool, so no other color can come from
            // _GetRandomColor.
            if (colors[colorID].Color_Tag == "playerCol")
			{
                randomColorNumbers.Add(colorID);
            }
        }
    }

    public int _GetRandomColor()
	{
        // Picks and removes one index. With an empty pool, Random.Range(0, 0) gives 0 and the
        // indexer throws, so at least one "playerCol" color is required.
        int value = Random.Range(0, randomColorNumbers.Count);
        int returnValue = randomColorNumbers[value];
        randomColorNumbers.RemoveAt(value);
        // A refill appends the whole set to what is left. For example, with colors 2, 4 and 5,
        // after drawing 2 and 4 the pool holds 5 and then 2, 4 and 5 again.
        if(randomColorNumbers.Count <= 1)
		{
            RandomizeColors();
		}

        return returnValue;
    }

    void RandomizeTattoos()
    {
        TattooList[] tattoos = TattooManager._instance._tattoosList;
        for (int tattooID = 0; tattooID < tattoos.Length; tattooID++)
        {
            // The player's selected tattoo is left out, so a random tattoo never matches it at the
            // time of the refill.
            if (tattooID != LocalPlayerPrefs._instance.SelectedTattoo)
            {
                randomTattooNumbers.Add(tattooID);
            }
        }
    }

    List<int> randomTattooNumbers = new List<int>();
    public int _GetRandomTattoo()
	{
        int value = Random.Range(0, randomTattooNumbers.Count);
        int returnValue = randomTattooNumbers[value];
        randomTattooNumbers.RemoveAt(value);
        // Uses the same refill rule as colors. SelectedTattoo is read again on each refill.
        if (randomTattooNumbers.Count <= 1)
        {
            RandomizeTattoos();
        }

        return returnValue;
    }

    public Vector2 _GetRandomPOS(bool isEnemy = false)
    {
        Vector2 position = _GetRandomVector();
        bool POSFound = true;
        _playerTransform = PlayerController._instance.transform;
        // Enemies must land at least 30 units from the player; a nearer point skips the spacing
        // checks and is redrawn at the end.
        if (isEnemy && Vector2.Distance(_playerTransform.position, position) < 30)
        {
            POSFound = false;
        }

        if (POSFound)
        {
            // Any spawned object tagged "collectible_dot" closer than _distanceDelta, or for
            // enemies any "enemy" closer than 15, rejects the point, and a fresh one is drawn by
            // recursion.
            for (int i = 0; i < DotSpawner._instance._spawnedPos.Count; i++)
            {
                GameObject t = DotSpawner._instance._spawnedPos[i];
                if (t.CompareTag("collectible_dot"))
                {
                    if (Vector2.Distance(t.transform.position, position) < _distanceDelta)
                    {
                        return _GetRandomPOS(isEnemy);
                    }
                }
				else if (isEnemy && t.CompareTag("enemy"))
				{
                    if (Vector2.Distance(t.transform.position, position) < 15)
                    {
                        return _GetRandomPOS(isEnemy);
                    }
                }
            }
        }

        if (POSFound)
        {
            return position;
        }
        else
        {
            return _GetRandomPOS(isEnemy);
        }
    }

    public Vector2 _ResetEnemyPos()
    {
        Vector2 finalVector;
        bool isPossible = true;
        int attempts = 0;
        _playerTransform = PlayerController._instance.transform;
        attempts = 0;
        do
        {
            float xPos = Random.Range(GlobalConstantManager._instance.MAX_NEGATIVE_X, GlobalConstantManager._instance.MAX_POSITIVE_X);
            float yPos = Random.Range(GlobalConstantManager._instance.MAX_NEGATIVE_Y, GlobalConstantManager._instance.MAX_POSITIVE_Y);
            finalVector = new Vector2(xPos, yPos);
            attempts += 1;
            // Viewport x and y between -1 and 2 in front of the camera cover the visible screen
            // plus one screen-size margin on each side. A point inside that band sets isPossible
            // to false.
            Vector3 POS = Camera.main.WorldToViewportPoint(finalVector);
            if (POS.z > 0 && POS.x > -1 && POS.x < 2 && POS.y > -1 && POS.y < 2)
            {
                isPossible = false;
            }
            // After 100 draws the loop ends and returns the last point wherever it lies.
            if (attempts > 100)
            {
                isPossible = true;
            }
        } while (!isPossible);
        return finalVector;
    }

    public Vector2 _GetRandomVector()
    {
        // The 5 unit margin keeps points off the bounds; with X bounds of -100 and 100, x falls
        // between -95 and 95.
        float deathDelta = 5;
        return new Vector2(Random.Range(GlobalConstantManager._instance.MAX_NEGATIVE_X + deathDelta, GlobalConstantManager._instance.MAX_POSITIVE_X - deathDelta), Random.Range(GlobalConstantManager._instance.MAX_NEGATIVE_Y + deathDelta, GlobalConstantManager._instance.MAX_POSITIVE_Y - deathDelta));
    }
}
