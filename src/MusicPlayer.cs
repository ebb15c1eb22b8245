/*
 * Loads every asset under the Resources "Music" folder as an audio clip and plays a random one
 * without looping. Each frame it stops playback while the static Enabled flag is false; otherwise
 * it starts another random track once the source falls silent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour {
	public static bool Enabled = true;
	private List<AudioClip> sounds;
	
	private bool looped;
	
	void Start () {
		sounds = new List<AudioClip>();

		LoadSounds();
		
		PlayRandomTrack();
	}
	
	private void LoadSounds()
	{
		UnityEngine.Object[] objs = Resources.LoadAll("Music");
		foreach(UnityEngine.Object obj in objs)
		{
			AudioClip sound = (AudioClip)obj;
			sounds.Add(sound);
		}
	}
	
	private void Play(int i)
	{
		if(Enabled)
		{
			// With no clips, Random.Range(0, 0) returns 0 and indexing throws. The empty catch
			// then leaves the source silent.
			try
			{
				GetComponent<AudioSource>().clip = sounds[i];
				GetComponent<AudioSource>().loop = false;
				
				GetComponent<AudioSource>().Play();
			}
			catch
			{}
		}
	}
	
	void Update () {
		
		if(!Enabled)
		{
			GetComponent<AudioSource>().Stop();
		}
		else
		{
			if(!GetComponent<AudioSource>().isPlaying)
			{
				PlayRandomTrack();
			}
		}
	}
	
	private void PlayRandomTrack()
	{
		Play(UnityEngine.Random.Range(0, sounds.Count));
	}
}
