/*
 * Picks one clip at random from songs and plays it on this object's audio source at start.
 */
using UnityEngine;
using System.Collections.Generic;

public class musicControl : MonoBehaviour {


	public List<AudioClip> songs = new List<AudioClip>();


	// Use this for initialization
	void Start ()
	{
		audio.clip = songs [Random.Range (0, songs.Count)];
		audio.Play ();
	}
	

}
