/*
 * Audio manager that owns four sound-effect channels and one looping background-music source, all
 * added as AudioSource components in Awake. Background tracks are looked up by label in a
 * dictionary built from BackgroundMusicList and faded by coroutines. Sound effects go to a channel
 * that already holds the clip, else to a free channel, else to a busy one that is taken over.
 * Other scripts reach it through the static Instance, which the first instance to wake claims and
 * clears when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SoundManager : MonoBehaviour {

	private const int _sfxChannelsNumber = 4;

	private static SoundManager _instance = null;
	public static SoundManager Instance{
		get{
			return _instance;
		}
	}

	public BackgroundMusicList _backgroundMusicList;

	public bool _enableBGM = true;
	public bool EnableBGM{
		get{
			return _enableBGM;
		}
		set{
			// Only a change of state has an effect: turning BGM off stops a playing track, and
			// turning it on resumes the current clip.
			if(_enableBGM && !value){//关闭
				if(_bgmSource != null && _bgmSource.isPlaying){
					_bgmSource.Stop();
				}
			}else if(!_enableBGM && value){//打开
				if(_bgmSource != null){
					_bgmSource.Play();
				}
			}
			_enableBGM = value;
		}
	}

	private bool _enableSFX = true;

	public float _sfxVolume = 1.0f;
	public float _bgmVolume = 0.5f;

	private Dictionary<string, AudioClip> _dictionary;
	private AudioSource _bgmSource;
	private AudioSource[] _sfxChannel;

	void Awake(){
		 // 如果不存在，那么创建一个				
		if(_instance == null || !_instance){
			_instance = this;
			
			_sfxChannel = new AudioSource[_sfxChannelsNumber];
			for(int i = 0; i < _sfxChannelsNumber; ++i){
				_sfxChannel[i] = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
				_sfxChannel[i].volume = _sfxVolume;
				_sfxChannel[i].priority = 128;
			}
			
			_bgmSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			_bgmSource.loop = true;
			_bgmSource.volume = _bgmVolume;
			_bgmSource.playOnAwake = false;
			_bgmSource.priority = 100;
			
			BuildDictionary();
		}				
	}
	
	void Start(){
		// The stored scene index picks the opening track. Index 1 uses a fade time of 0, so its
		// track starts at full volume at once, and an index outside 1 to 4 plays nothing.
		int sceneIndex = PlayerPrefs.GetInt("Scene");
		switch(sceneIndex){
			case 1:
				PlayBGM("BG1", 0f);
			break;
			case 2:
				PlayBGM("BG2", 0.7f);
			break;
			case 3:
				PlayBGM("BG3", 0.7f);
			break;
			case 4:
				PlayBGM("BG4", 0.7f);
			break;
		}
	}
	
	void OnDestroy(){
		if(_instance == this)_instance = null;
	}
	
	void BuildDictionary(){
		int labelLength = _backgroundMusicList.BackgroundMusicLabel.Length;
		int clipsLength = _backgroundMusicList.BackgroundMusic.Length;
		
		// If the array lengths differ, the dictionary is never created, and a repeated label makes
		// Add throw.
		if(labelLength == clipsLength){
			_dictionary = new Dictionary<string, AudioClip>();
			for(int i = 0; i < labelLength; ++i){
				_dictionary.Add(_backgroundMusicList.BackgroundMusicLabel[i], _backgroundMusicList.BackgroundMusic[i]);
			}
		}
	}
	
	public void PlayBGM(string clipName, float fadeTime){
		// While BGM is disabled, these requests are dropped rather than queued.
		if(_enableBGM){
			StartCoroutine(PlayBGMWithFade(clipName, fadeTime));
		}
	}

	public void StopBGM(float fadeTime){
		if(_enableBGM){
			StartCoroutine(StopBGMWithFade(fadeTime));
		}
	}
	
	IEnumerator StopBGMWithFade(float fadeTime){
		if(_bgmSource.isPlaying){
			float time = fadeTime;
			while(time > 0.0f){
				// Volume falls linearly: with fadeTime 0.7 and volume 0.5, after 0.35 seconds it
				// is 0.35 / 0.7 × 0.5 = 0.25.
				_bgmSource.volume = time / fadeTime * _bgmVolume;
				time -= Time.deltaTime;
				yield return null;
			}
			_bgmSource.Stop();
		}
	}
	
	IEnumerator PlayBGMWithFade(string clipName, float fadeTime){
		// clipName must be a label from the list, because the indexer throws for an unknown name.
		AudioClip clip = _dictionary[clipName];
		if(clip){
			float time = 0.0f;
			if(_bgmSource.isPlaying){
				time = fadeTime;
				while(time > 0.0f){
					_bgmSource.volume = (time / fadeTime) * _bgmVolume;
					time -= Time.deltaTime;
					yield return null;
				}
				_bgmSource.Stop();
			}
			
			if(_bgmSource.isPlaying)
				_bgmSource.Stop();

			_bgmSource.clip = clip;
						
			_bgmSource.Play();
						
			// Starting at one frame's delta avoids a silent first frame; volume climbs to the
			// full bgm volume.
			time = Time.deltaTime;
			while(time < fadeTime){
				_bgmSource.volume = (time / fadeTime) * _bgmVolume;
				time += Time.deltaTime;
				yield return null;
			}
			_bgmSource.volume = _bgmVolume;
		}
	}
	
	public void StopSFX(AudioClip audioToStop){
		for(int i = 0; i < _sfxChannelsNumber; ++i){
			if(_sfxChannel[i].clip == audioToStop){
				_sfxChannel[i].Stop();
			}
		}
	}

	private int GetClipPriority(AudioClip clip){
		// Every clip gets 200, which Unity ranks as less important than the 128 set on the
		// channels in Awake.
		int priority = 200;
		return priority;
	}

	public AudioSource PlaySoundEffect(AudioClip clip){
		return PlaySoundEffect(clip, false);
	}
	
	public AudioSource PlaySoundEffect(AudioClip clip, bool loop){
		if(_enableSFX && clip){
			int freeChannel = 0;
			int priorityChannel = 0;
			for(; freeChannel < _sfxChannelsNumber; ++freeChannel){
				// Any looping channel that is still playing is stopped unless the new clip is
				// named xunhuan, which lets that loop keep running alongside other effects.
				if(_sfxChannel[freeChannel].loop && clip.name != "xunhuan" && _sfxChannel[freeChannel].isPlaying){
					_sfxChannel[freeChannel].Stop();
				}
			}
			// A channel already holding this clip is reused.
			for(freeChannel = 0;freeChannel < _sfxChannelsNumber; ++freeChannel){
				if(_sfxChannel[freeChannel].clip == clip){
					// A matching channel that is still playing is returned as it is, with its loop
					// flag left unchanged.
					if(!_sfxChannel[freeChannel].isPlaying){
						_sfxChannel[freeChannel].Play();
					}					
					return _sfxChannel[freeChannel];
				}
			}
			
			freeChannel = 0;
			for(; freeChannel < _sfxChannelsNumber; ++freeChannel){
				if(!_sfxChannel[freeChannel].isPlaying){
					_sfxChannel[freeChannel].clip = clip;
					_sfxChannel[freeChannel].loop = loop;
					_sfxChannel[freeChannel].priority = GetClipPriority(clip);
					_sfxChannel[freeChannel].Play();
					return _sfxChannel[freeChannel];
				} else {
					// During the scan, priorityChannel keeps the busy channel with the largest
					// priority value, which Unity treats as least important. Ties keep the lower
					// index, so when every channel is at 200, channel 0 is taken over.
					if(_sfxChannel[priorityChannel].priority < _sfxChannel[freeChannel].priority){
						priorityChannel = freeChannel;	
					}
				}
			}
			
			if(freeChannel == _sfxChannelsNumber){
				_sfxChannel[priorityChannel].Stop();
				_sfxChannel[priorityChannel].clip = clip;
				_sfxChannel[priorityChannel].loop = loop;
				_sfxChannel[priorityChannel].priority = GetClipPriority(clip);
				_sfxChannel[priorityChannel].Play();
				return _sfxChannel[priorityChannel];
			}
		}
		// Reached when SFX is off or the clip is missing.
		return null;
	}
}
