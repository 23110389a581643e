/*
 * One row of level globes. MainMenu tells it how many globes are unlocked and which one is
 * selected. Its three button handlers send the matching level index back to MainMenu.ViewLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TerrariumMenuItem : MonoBehaviour 
{
	public MainMenu mainMenu;
	public GameObject[] Globes;

	[HideInInspector]
	public int StartingLevelIndex;

	/// <summary>
	/// Unlocks the first numUnlocked globes and locks the rest. Zero or a negative value locks all
	/// of them, and a value above the globe count unlocks all of them.
	/// </summary>
	public void SetLevelStatus(int numUnlocked) 
	{
		int i = 0;
		// set all unlocked
		for(; i < numUnlocked && i < Globes.Length; i++) 
		{
			Globes[i].GetComponent<Terrarium>().SetAsUnlocked(true);
		}
		// set all locked
		for(; i < Globes.Length; i++) 
		{
			Globes[i].GetComponent<Terrarium>().SetAsUnlocked(false);
		}
	}

	/// <summary>
	/// An out-of-range index leaves the current selection untouched.
	/// </summary>
	public void SetSelectedLevel(int level) 
	{
		if(level < 0 || level >= Globes.Length)
		{
			return;
		}
		ClearSelectedLevel();
		Globes[level].GetComponent<Terrarium>().SetAsSelected(true);
	}	

	public void ClearSelectedLevel()
	{
		for(int i = 0; i < Globes.Length; i++) 
		{			
			Globes[i].GetComponent<Terrarium>().SetAsSelected(false);
		}
	}

	/// <summary>
	/// StartingLevelIndex is set by MainMenu, so the second row's first button views level 3.
	/// </summary>
	public void Terrarium1Pressed() 
	{
		SoundSystem.PlayButtonHighlightSound();
		mainMenu.ViewLevel(StartingLevelIndex);
	}

	public void Terrarium2Pressed() 
	{
		SoundSystem.PlayButtonHighlightSound();
		mainMenu.ViewLevel(StartingLevelIndex + 1);
	}

	public void Terrarium3Pressed() 
	{
		SoundSystem.PlayButtonHighlightSound();
		mainMenu.ViewLevel(StartingLevelIndex + 2);
	}

}
