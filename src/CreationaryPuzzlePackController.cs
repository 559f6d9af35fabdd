/*
 * Copies each pack's enabled flag into a selector at start. When clicked, it writes the selections
 * back, saves, rebuilds the puzzle set and then removes itself.
 */
using UnityEngine;

public class CreationaryPuzzlePackController : MonoBehaviour
{
	public CreationaryPuzzlePackSelector[] packs;
	
	void Start()
	{
		for (int i = 0; i < packs.Length; i++)
		{
			packs[i].SetSelected(CreationaryMain.PuzzleLists[i].enabled);
			packs[i].puzzlePackName.text = CreationaryMain.PuzzleLists[i].name;
		}
	}
	
	void Update ()
	{
	}
	
	void OnMouseDown()
	{
		bool atLeastOne = false;
		for (int i = 0; i < packs.Length; i++)
		{
			CreationaryMain.PuzzleLists[i].enabled = packs[i].GetSelected();
			
			if (packs[i].GetSelected()) atLeastOne = true;
		}
		
		if (!atLeastOne)
		{
			// With nothing selected, the first pack is forced on.
			CreationaryMain.PuzzleLists[0].enabled = true;
		}
		
		CreationaryMain.SavePuzzleConfig();
		CreationaryMain.SetupPuzzles();
		
		Destroy(gameObject);
	}
}
