/*
 * Loads the Sounds resources folder into a static name-keyed table at Start; the static PlaySound
 * then plays a clip by name at the world origin.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
	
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
        try
        {
            if(Enabled)
            {
		        // A missing name, or a call made before Start has run, throws here, and the empty
		        // catch drops the exception silently.
		        AudioSource.PlayClipAtPoint(sounds[name], Vector3.zero);
            }
        }
        catch
        {
        }
	}
}
