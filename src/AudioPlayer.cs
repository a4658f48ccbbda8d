using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays clips from Resources/Sounds by name. One source handles one-shots, one the main loop, and
/// child objects handle named loops.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour {

	public static AudioPlayer Instance;


	/// <summary>
	/// One shot sounds source
	/// </summary>
	public AudioSource oneShotSoundsSource;

	/// <summary>
	/// Loop sounds source
	/// </summary>
	public AudioSource loopSoundSource;

	/// <summary>
	/// all sources at scene
	/// </summary>
	public AudioSource[] sources;


	private bool isSoundMuted;

	//==================================================
	private Dictionary<string,AudioClip> sounds = new Dictionary<string, AudioClip>();
	//loop objects
	private SortedList<string,GameObject> loopObjectsList = new SortedList<string,GameObject>();



	//==================================================
	void Awake () 
	{
		// Sounds load in Awake, so other scripts can play them from Start.
		Instance = this;

		//get all sounds
		GetAllSounds();

	}

	// Use this for initialization
	void Start()
    {

    }

	//=========================
	float delayedLoopPlay = 0f;//delayed looped
	float delayedPlay = 0f;//delayed play

	
	AudioClip delayedLoopClip;
	AudioClip delayedClip;
	
	bool canStop = false;

	// Update is called once per frame
	void Update ()
	{
			// The delay counts down only while canStop is set. StopLoopSound clears it, which
			// cancels a pending loop.
			if (delayedLoopPlay > 0f && canStop)
			{
				delayedLoopPlay -= Time.deltaTime;

				//play
				if (delayedLoopPlay <= 0f)
				{
					delayedLoopPlay = 0f;

					// Called with no delay and no postfix, so the clip goes to the main loop
					// source and is skipped if that source is already playing.
					PlayLoopSound(delayedLoopClip);
				}
			}
	}
	

	//===============

	//get all sounds from disk
	void GetAllSounds()
	{
		//all music
		Object[] _v = Resources.LoadAll("Sounds");
		if (_v.Length > 0)
		{						
			foreach (Object _s in _v)
			{
				// Every asset under Sounds must be an AudioClip or this cast throws. A repeated
				// name makes Add throw.
				AudioClip _a = (AudioClip)_s;
				sounds.Add(_a.name,_a);				
			}
			
		}
		else
		{
			Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
		}
	}


	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="clipName">Clip name.</param>
	public void PlaySound(string clipName) {
		
		//if clip not null
		if (!string.IsNullOrEmpty(clipName))
		{			
			//only if sounds contain key(the sound)
			if (sounds.ContainsKey(clipName))
			{					
				oneShotSoundsSource.PlayOneShot(sounds[clipName]);
			}
			else
			{				
				Debug.LogWarning("Can't find audioclip with name : "+clipName);
			}		
			
		}
		else
		{					
			Debug.LogWarning("Audioclip not attached to script");
		}
		
	}
	
	
	
	/// <summary>
	/// Plays a sound.
	/// </summary>
	/// <param name="clip">The AudioClip you want to play</param>
	public void PlaySound(AudioClip clip)
	{
		
		
		//if clip not null
		if (clip)
		{			
			//only if sounds contain key(the sound)
			if (sounds.ContainsKey(clip.name))
			{
				//our sound can play?
				if (!oneShotSoundsSource.isPlaying)
				{

					// Dropped, not queued, while another one-shot is still playing. The string
					// overload has no such check.
					oneShotSoundsSource.PlayOneShot(sounds[clip.name]);

				}
			}
			else
			{
				
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}		
			
		}
		else
		{
			
			Debug.LogWarning("Audioclip not attached to script");
		}
		
	}


	public void PlayLoopSound(AudioClip clip,float delay = 0f,string postfix = "")
	{
		//if clip not null
		if (clip)
		{
			//only if sounds contain key(the sound)
			if (sounds.ContainsKey(clip.name))
			{
				//no delay
				if (delay == 0f)
				{
					//but not created loop object
					if (postfix == string.Empty)
					{	
						//our sound can play?
						if (!loopSoundSource.isPlaying)
						{
							// A new clip is ignored while the main loop plays, so call
							// StopLoopSound first to switch.
							loopSoundSource.clip = sounds[clip.name];
							loopSoundSource.loop = true;
							
							loopSoundSource.Play();
						}
					}
					else
					{
					   CreateLoopObject(clip,postfix);

					}
				}
				else
				{
					// A delayed request replaces any pending one and ignores postfix.
					delayedLoopPlay = delay;
					delayedLoopClip = clip;
					canStop = true;
				}
			}
			else
			{
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}		
			
		}
		else
		{
			Debug.LogWarning("Audioclip not attached to script");
		}
	}
	
	/// <summary>
	/// The postfix is the key. Adding a second loop with the same postfix throws.
	/// </summary>
	void CreateLoopObject(AudioClip _clip,string _postfix)
	{
		//create empty object
		GameObject _o = new GameObject();
		_o.transform.parent = this.transform;
		_o.AddComponent<AudioSource>();
		_o.name = "LoopSoundObject_" +_postfix;
		
		//add some settings
		_o.GetComponent<AudioSource>().clip = sounds[_clip.name];
		_o.GetComponent<AudioSource>().loop = true;
		
		//play
		_o.GetComponent<AudioSource>().Play();
		
		
		//store to list :)
		loopObjectsList.Add(_postfix,_o);
		
	}

	
	//can stop music ?
	public void StopLoopSound(string postfix = "")
	{
		if (postfix == string.Empty)
		{
			loopSoundSource.Stop();
			loopSoundSource.loop = false;
			
			loopSoundSource.clip = null;
			
			//stop sound if it not playing
			StopDelayedSound();

		}
		else if (loopObjectsList.ContainsKey(postfix))
		{
			// Destroying the object stops its source and frees the postfix for reuse.
			Destroy(loopObjectsList[postfix].gameObject);
			loopObjectsList.Remove(postfix);
			
		}
		
	}
	
	void StopDelayedSound()
	{
		if (canStop)
		{
			canStop = false;
			
			delayedLoopPlay = 0f;
			delayedLoopClip = null;
		}
		
	}

	//==========

	public void MuteSounds(bool flag)
	{
		//do for all sources
		foreach (AudioSource _a in sources)
		{
			// Only the listed sources are muted. CreateLoopObject never adds its sources here.
			_a.mute = flag;
		}
	}
	
	/// <summary>
	/// Affects only the main loop source, not the named loop objects.
	/// </summary>
	public void SetLoopPitch(float value)
	{
		loopSoundSource.pitch = value;
	}
	
	/// <summary>
	/// The volume goes to the main loop and to every named loop object.
	/// </summary>
	public void SetLoopVolume(float value)
	{
		//main loop
		loopSoundSource.volume = value;
		
		//or to loop objects
		if (loopObjectsList.Count > 0)
		{
			foreach (GameObject _o in loopObjectsList.Values)
			{
				_o.GetComponent<AudioSource>().volume = value;
			}
		}
		
	}
}
