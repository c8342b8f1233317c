using UnityEngine;
using System.Linq;

/// <summary>
/// Plays a random clip of Manager.AllAudioClips whose name starts with SoundFileTag when its sound is
/// happening, then waits WaitBetweenClips seconds after the clip before it plays again.
/// </summary>
public class SoundMachine : MonoBehaviour {
	
	public bool Happening;
	public string SoundFileTag;
	public float WaitBetweenClips;
	public bool Playing;
	
	Manager manager;
	AudioSource source;
	float waitCounter;
	
	void Start () {
		manager = GameObject.Find("Manager").GetComponent<Manager>();
		source = GetComponent<AudioSource>();
	}
	
	void Update () {
		if (Happening && !Playing){
			var clips = manager.AllAudioClips.Where(c => c.name.StartsWith(SoundFileTag)).ToList();
			if (clips.Count > 0){
				source.clip = clips[Random.Range(0, clips.Count)];
				source.Play();
				Playing = true;
				waitCounter = 0;
			}
			Happening = false;
		} else if (Playing){
			if (!source.isPlaying){
				waitCounter += Time.deltaTime;
				if (waitCounter >= WaitBetweenClips){
					Playing = false;
				}
			}
		} else if (source.isPlaying){
			// Playing was set false from outside: the clip stops.
			source.Stop();
		}
	}
}
