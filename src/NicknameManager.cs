/*
 * Supplies names drawn at random from a fixed list, with no repeats until the pool is refilled.
 * _initializeLists builds the master list and copies it into a draw pool. _GetRandomName picks and
 * removes one pool entry and refills the pool from the master list when one or none remain.
 * Initialization runs in both Awake and Start, so the pool is fresh once startup finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class NicknameManager : MonoBehaviour {

	public static NicknameManager _instance;

	/// <summary>
	/// Master list, rebuilt on each initialization and otherwise never changed.
	/// </summary>
	public List<string> _nickNames;
	/// <summary>
	/// Draw pool; each entry is removed once it is drawn.
	/// </summary>
	public List<string> _randomNickNames;

	void Awake () 
	{
		if (_instance == null) {

			_instance = this;
			DontDestroyOnLoad(gameObject);

		} else {

			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);

		}
		_initializeLists();
    }
    void Start()
    {
        _initializeLists();
    }

    void Update()
	{
	}
	public void _initializeLists ()
	{
		// New lists are created on every call, so any earlier draws are discarded.
		_nickNames = new List<string> ();
		_randomNickNames = new List<string> ();
		_nickNames.Add("name1");
		_nickNames.Add ("ThoR");
		_nickNames.Add ("_Madzia_");
		_nickNames.Add ("Batlatus");
		_nickNames.Add ("Team Bro");
		_nickNames.Add ("Sumo KinG");
		_nickNames.Add ("**Classy**");
		_nickNames.Add ("Timbo");
		_nickNames.Add ("MMG");
		_nickNames.Add ("Bauda");
		_nickNames.Add ("hessellus");
		_nickNames.Add ("noob");
		_nickNames.Add ("Sir");
		_nickNames.Add ("BroArmy");
		_nickNames.Add ("Monstre");
		_nickNames.Add ("Shark");
		_nickNames.Add ("Bud");
		_nickNames.Add ("Genie");
		_nickNames.Add ("Darlin");
		_nickNames.Add ("Bobo");
		_nickNames.Add ("Bash");
		_nickNames.Add ("Gilly");
		_nickNames.Add ("Tank");
		_nickNames.Add ("DoDo");
		_nickNames.Add ("$$$Pyro$$$");
		_nickNames.Add ("Ziggy");
		_nickNames.Add ("Ox");
		_nickNames.Add ("Frosty");
		_nickNames.Add ("MO_fall");
		_nickNames.Add ("FeatureFunky");
		_nickNames.Add ("ProseTA");
		_nickNames.Add ("MyCosMan");
		_nickNames.Add ("pusHpha");
		_nickNames.Add ("@XtraTai@");
		_nickNames.Add ("Enroisc");
		_nickNames.Add ("MoonTop");
		_nickNames.Add ("aBBoTTi");
		_nickNames.Add ("IffyAlly");
		_nickNames.Add ("Sup?");
		_nickNames.Add ("PsychDrummer");
		_nickNames.Add ("ORCepTER");
		_nickNames.Add ("Bilbo");
		_nickNames.Add ("!!! Rampage !!!");
		_nickNames.Add ("PlotBe");
		_nickNames.Add ("JoTaStu");
		_nickNames.Add ("***MVP***");
		_nickNames.Add ("LeeRoy!!!");
		_nickNames.Add ("2cool4u");
		_nickNames.Add ("Born2Bite");
		_nickNames.Add ("PiraBolt");
		_nickNames.Add ("El_Scrub");
		_nickNames.Add ("Friends?");
		_nickNames.Add ("Rusty Maya");
		_nickNames.Add ("NATAlaka");
		_nickNames.Add ("lol");
		_nickNames.Add ("[Jumbo]");
		_nickNames.Add ("GEMINI");
		_nickNames.Add ("ioio");
		_nickNames.Add ("*tutora*");
		_nickNames.Add ("*momo*");
		_nickNames.Add ("Lee Almighty");
		_nickNames.Add ("The KING");
		_nickNames.Add (",,..--..,,");
		_nickNames.Add ("Bee Nice");
		_nickNames.Add ("(o.o)");
		_nickNames.Add (":)");
		_nickNames.Add ("juve76");
		_nickNames.Add ("doge");
		_nickNames.Add ("Kinia");
		_nickNames.Add ("OKE");
		_nickNames.Add ("totti");
		_nickNames.Add ("Zombie");
		_nickNames.Add ("ArcadeGO");
		_nickNames.Add ("Disputed");
		_nickNames.Add ("La rageuse '-'");
		_nickNames.Add ("asdfgh");
		_nickNames.Add ("Won Won");
		_nickNames.Add ("Sziszka");
		_nickNames.Add ("The Weeknd");
		_nickNames.Add ("Wojak");
		_nickNames.Add ("FOxySTrong");


		// Fills the empty pool with every master name.
		RandomizeNames ();
	}

	void RandomizeNames()
	{

			
			// Appends in list order without shuffling, so randomness comes only from the index
			// chosen in _GetRandomName. A refill adds to any entry still in the pool.
			for(int i=0;i<_nickNames.Count;i++)
			{
			
				_randomNickNames.Add(_nickNames[i]);
			}


	}

	public string _GetRandomName()
	{

        // Random.Range with int arguments excludes the maximum, so the index runs from 0 to
        // Count-1. The refill below keeps the pool from emptying after initialization.
        int currentValue = Random.Range(0, _randomNickNames.Count);
        string tmp = _randomNickNames[currentValue];
        _randomNickNames.RemoveAt(currentValue);
        // For example, with 81 master names the 80th draw leaves 1 entry, and the refill grows the
        // pool to 82.
        if ( _randomNickNames.Count <=1)
        {
            RandomizeNames();
        }
        return tmp;

	}
		

}
