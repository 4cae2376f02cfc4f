/*
 * Holds the current run's score, gems, enemy kills and place, and survives scene loads as a
 * singleton where the newest instance replaces the old one. Each increase makes ChallengeManager
 * re-check the active challenge, and a score increase also refreshes the score text through
 * UIManager. ResetScores zeroes every counter for a new run.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager _instance;
    int _currentScore;
    int _curentGems;
    int _currentEnemies;
    int _currentPlace;
    [SerializeField]
    int _gameoverPlace;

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
    }

    public void ResetScores()
    {
        _currentScore = 0;
        _curentGems = 0;
        _currentEnemies = 0;
        _currentPlace = 0;
        _gameoverPlace = 0;
    }

    public void _IncreaseScore(int value = 1)
	{
        _currentScore += value;
        UIManager._instance._UpdateScore(_currentScore.ToString());
        ChallengeManager._instance.CheckCurrentChallenge(false);
    }

    public void _IncreaseGems(int value = 1)
    {
        _curentGems += value;
        ChallengeManager._instance.CheckCurrentChallenge(false);
    }

    public void _IncreaseEnemyKills(int value = 1)
    {
        _currentEnemies += value;
        ChallengeManager._instance.CheckCurrentChallenge(false);
    }

    public void _ChangeCurrentPlace(int value)
	{
        _currentPlace = value;
    }

    public int _GetCurrentScore()
	{
        return _currentScore;
	}

    public int _GetCurrentGems()
    {
        return _curentGems;
    }

    public int _GetCurrentEnemies()
    {
        return _currentEnemies;
    }

    public int _GetCurrentPlace()
    {
        return _currentPlace;
    }

    public int GameoverPlace { get => _gameoverPlace; set => _gameoverPlace = _currentPlace; }

    public int _GetBestScore()
    {
        int highscore = LocalPlayerPrefs._instance.Highscore;
        // The saved highscore is kept only when it is strictly greater; otherwise the current
        // score is stored. For example, saved 40 and current 55 stores and returns 55, and a tie
        // at 40 writes 40 again.
        if(highscore > _currentScore)
		{
            return highscore;
        }
        else
		{
            LocalPlayerPrefs._instance.Highscore = _currentScore;
            return _currentScore;
		}
    }
}
