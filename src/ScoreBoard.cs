/*
 * Keeps every racer's score keyed by name and shows a ranked list of up to six rows under
 * _parentRect. Rows are created from the entry prefab as new names arrive. Output rewrites them
 * after each change, giving the local player's name color 0 and everyone else color 6. While a
 * game runs, it also reports the player's place to ScoreManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class ScoreBoard : MonoBehaviour
{
	public static ScoreBoard _instance;
	Dictionary<string, int> scoreboard = new Dictionary<string, int>();
	// ASSIGNED IN EDITOR
	public Image entry;
	public Sprite background;
	public RectTransform _parentRect;
	string PlayerName;

	public int playerPosition = 100;
	List<Text> scorePlace = new List<Text>();
	List<Text> scoreName = new List<Text>();
	int totalentries = 6;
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

	void Start()
	{
		PlayerName = LocalPlayerPrefs._instance.PlayerName;
	}

	public void _RemoveEnemy(string name)
	{
		if (scoreboard.ContainsKey(name))
		{
			scoreboard.Remove(name);
			Output();
		}
	}

	public void _UpdateLeaderboard(string name, int score)
	{
		if (!scoreboard.ContainsKey(name))
		{
			scoreboard.Add(name, score);

			// Only six rows are ever created; later names are still stored and ranked but get no
			// row.
			if (totalentries > 0)
			{
				Image tempImage = Instantiate(entry);
				tempImage.gameObject.name = totalentries.ToString();
				// The prefab's child 1 holds the name text and child 0 holds the place text.
				scoreName.Add(tempImage.transform.GetChild(1).GetComponent<Text>());
				scorePlace.Add(tempImage.transform.GetChild(0).GetComponent<Text>());
				tempImage.rectTransform.SetParent(_parentRect, false);
				totalentries--;
			}
		}
		else
		{
			// A known name only gets its new score.
			scoreboard[name] = score;
		}
		Output();
	}

	void Output()
	{
		var myList = scoreboard.OrderByDescending(pair => pair.Value);
		bool foundPlayerPoints = false;
		int index = 0;
		foreach (KeyValuePair<string, int> pair in myList)
		{
			if (index < scorePlace.Count)
			{
				scorePlace[index].text = (index + 1).ToString();
				scoreName[index].text = pair.Key;
				scorePlace[index].color = GlobalConstantManager._instance._Colors[6].Color_Value;
				scoreName[index].color = GlobalConstantManager._instance._Colors[6].Color_Value;

				if (pair.Key == PlayerName)
				{
					playerPosition = index + 1;
					foundPlayerPoints = true;
					scorePlace[index].color = GlobalConstantManager._instance._Colors[0].Color_Value;
					scoreName[index].color = GlobalConstantManager._instance._Colors[0].Color_Value;
				}
			}
			// When the player ranks below the visible rows, the last row is overwritten with the
			// player's real place. For example, eighth of nine racers shows "8" in row six.
			if (!foundPlayerPoints)
			{
				if (pair.Key == PlayerName)
				{
					playerPosition = index + 1;
					scorePlace.Last().text = (index + 1).ToString();
					scoreName.Last().text = pair.Key;
					scorePlace.Last().color = GlobalConstantManager._instance._Colors[0].Color_Value;
					scoreName.Last().color = GlobalConstantManager._instance._Colors[0].Color_Value;
				}
			}

			// This runs on each pass of the loop, so the value ScoreManager holds at the end is
			// the player's place from the last pass.
			if (GameManager._instance._gameRunning)
			{
				ScoreManager._instance._ChangeCurrentPlace(playerPosition);
			}
			index++;
		}
	}
}
