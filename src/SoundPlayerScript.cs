/*
 * Builds the same static sound table as SoundPlayer, kept separately; here PlaySound has no catch,
 * so a missing name or a call before Start throws to the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayerScript : MonoBehaviour {
	
	static Dictionary<string,AudioClip> sounds;

	public static bool Enabled = true;


	// Use this for initialization
	void Start ()
	{
		sounds = new Dictionary<string, AudioClip>();
		LoadSounds();
	}
	
	void LoadSounds()
	{
		var objs = Resources.LoadAll("Sounds");
		foreach (var obj in objs)
		{
			var sound = (AudioClip)obj;
			sounds.Add(sound.name, sound);
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public static void PlaySound(string name)
	{
		if(Enabled)
		{
			AudioSource.PlayClipAtPoint(sounds[name], Vector3.zero);
		}
	}
}
