using UnityEngine;

/// <summary>
/// The title screen: its buttons go through the menu's dispatch; it adds only the title music,
/// played from this object's AudioSource.
/// </summary>
public class CreationaryTitleController : CreationaryMenuController
{
	void Start()
	{
		if (CreationaryMain.musicOn)
			StartMusic();
	}
	
	public void StartMusic()
	{
		audio.Play();
	}
	
	public void StopMusic()
	{
		audio.Stop();
	}
}
