using UnityEngine;
using System.Collections;

/// <summary>
/// The first class the engine starts, on an object of the title level beside KBPings, kept across
/// level loads. It holds the settings and the round state that every level reads, the puzzle
/// packs, and the pools that NextPuzzle draws from.
/// </summary>
public class CreationaryMain : MonoBehaviour
{
	public static bool musicOn = true;
	public static bool onKewlbox;
	
	public static int CurrentPuzzle;
	public static int CurrentDifficulty = CreationaryModel.DIFFICULTY_EASY;
	public static int CurrentAssetPack;
	public static string CurrentPuzzleName;
	public static string CurrentCategory;
	public static int POINT_MULTIPLIER = 1;
	
	public static CreationaryPuzzleList[] PuzzleLists;
	public static string[] PUZZLE_PACK_FILES;
	public static AssetBundle[] PUZZLE_PACKS;
	
	public static GameObject puzzleScreen;
	public static GameObject rulesScreen;
	public static GameObject aboutScreen;
	public static GameObject gameMenu;
	
	/// <summary>
	/// The die sides that name a category; "Random" and "Random2" pick one of these.
	/// </summary>
	public static readonly string[] CATEGORIES = { "Things", "Buildings", "Vehicles", "Nature" };
	
	// Set by the level.
	public TextAsset puzzlePackList;
	public GameObject puzzleScreenPrefab;
	public GameObject rulesScreenPrefab;
	public GameObject aboutScreenPrefab;
	public GameObject gameMenuPrefab;
	public GameObject gameCountdownPrefab;
	public GameObject gameMessagingPrefab;
	
	private static CreationaryMain mInstance;
	private static Hashtable mPools;
	
	public static CreationaryMain GetInstance()
	{
		return mInstance;
	}
	
	void Awake()
	{
		mInstance = this;
		puzzleScreen = puzzleScreenPrefab;
		rulesScreen = rulesScreenPrefab;
		aboutScreen = aboutScreenPrefab;
		gameMenu = gameMenuPrefab;
		onKewlbox = Application.absoluteURL.IndexOf("kewlbox.com") >= 0;
		DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		Hashtable[] packs = new XMLParser().ParseString(puzzlePackList.text);
		PuzzleLists = new CreationaryPuzzleList[packs.Length];
		PUZZLE_PACK_FILES = new string[packs.Length];
		PUZZLE_PACKS = new AssetBundle[packs.Length];
		
		for (int i = 0; i < packs.Length; i++)
		{
			CreationaryPuzzleList list = new CreationaryPuzzleList();
			list.id = int.Parse((string)packs[i]["id"]);
			list.name = (string)packs[i]["name"];
			list.filename = (string)packs[i]["filename"];
			foreach (string category in CATEGORIES)
			{
				list.lists[category] = ((string)packs[i][category]).Split(',');
			}
			list.enabled = PlayerPrefs.GetInt("PuzzlePack" + i, 1) == 1;
			
			PuzzleLists[i] = list;
			PUZZLE_PACK_FILES[i] = list.filename;
		}
		
		SetupPuzzles();
		KBPings.GetInstance().Init();
	}
	
	public static void SavePuzzleConfig()
	{
		for (int i = 0; i < PuzzleLists.Length; i++)
		{
			PlayerPrefs.SetInt("PuzzlePack" + i, PuzzleLists[i].enabled ? 1 : 0);
		}
	}
	
	public static void SetupPuzzles()
	{
		mPools = new Hashtable();
		foreach (string category in CATEGORIES)
		{
			FillPool(category);
		}
	}
	
	/// <summary>
	/// Takes a die side's name and returns the next puzzle of its category as "pack_level".
	/// </summary>
	public static string NextPuzzle(string _category)
	{
		POINT_MULTIPLIER = (_category == "Random2") ? 2 : 1;
		if (_category == "Random" || _category == "Random2")
		{
			_category = CATEGORIES[Random.Range(0, CATEGORIES.Length)];
		}
		CurrentCategory = _category;
		
		// Five puzzles to a difficulty.
		CurrentPuzzle++;
		if (CurrentPuzzle > 5)
		{
			CurrentPuzzle = 1;
			CurrentDifficulty++;
		}
		
		ArrayList pool = (ArrayList)mPools[_category];
		if (pool.Count == 0)
		{
			pool = FillPool(_category);
		}
		string puzzle = (string)pool[0];
		pool.RemoveAt(0);
		return puzzle;
	}
	
	/// <summary>
	/// The category's puzzles of every enabled pack, shuffled.
	/// </summary>
	private static ArrayList FillPool(string _category)
	{
		ArrayList pool = new ArrayList();
		for (int i = 0; i < PuzzleLists.Length; i++)
		{
			if (!PuzzleLists[i].enabled) continue;
			foreach (string level in (string[])PuzzleLists[i].lists[_category])
			{
				pool.Insert(Random.Range(0, pool.Count + 1), i + "_" + level);
			}
		}
		mPools[_category] = pool;
		return pool;
	}
}
