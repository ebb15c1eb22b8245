/*
 * Loads every clip from the Music resources folder at Start. Whenever the attached AudioSource
 * falls silent while the static Enabled flag is set, Update starts a random clip, and clearing
 * Enabled stops playback.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayerScript : MonoBehaviour
{
	private List<AudioClip> sounds;
	public static bool Enabled = true;
	private bool looped;
	
	
	void Start () {
		sounds = new List<AudioClip>();
		LoadSounds();
		PlayRandomTrack();
	}

	void LoadSounds()
	{
		var objs = Resources.LoadAll("Music");
		foreach (var obj in objs)
		{
			var sound = (AudioClip)obj;
			sounds.Add(sound);
		}
	}
	
	void Play(int i)
	{
		if(Enabled)
		{
			try 
			{
				GetComponent<AudioSource>().clip = sounds[i];	
				// Turning looping off lets the clip end, so Update chooses the next track.
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().Play();			
			}
			catch
			{
				
			}
		}
	}
	
	void Update () {
		if(!Enabled)
		{
			GetComponent<AudioSource>().Stop();
		}
		else if(!GetComponent<AudioSource>().isPlaying)
		{
			PlayRandomTrack();
		}
	}
	
	void PlayRandomTrack()
	{
		Play(Random.Range(0, sounds.Count));
	}
}
