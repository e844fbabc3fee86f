/*
 * Maps sound names to the clips assigned in the inspector and plays each one in two ways: once at
 * the main camera with PlayClipAtPoint and once through a SoundManager channel. Every playback
 * depends on the scene's SFX switch. The dying loop started by Dieing is stopped by StopDieing
 * through SoundManager's clip matching.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

	/// <summary>
	/// Needs at least three clips, because voices are picked from indices 0 to 2.
	/// </summary>
	public AudioClip[] playerVoice;
	public AudioClip _damegeClip;

	public AudioClip attack;
	public AudioClip birth;
	public AudioClip die;
	public AudioClip laugh;
	public AudioClip run;
	public AudioClip knock_back;

	public AudioClip audioClip1;
	public AudioClip audioClip2;
	public AudioClip audioClip3;
	public AudioClip audioClip4;
	public AudioClip audioClip5;
	public AudioClip audioClip6;

	public AudioClip audioClipSkill1_01;
	public AudioClip audioClipSkill1_02;
	public AudioClip audioClipSkill1_03;
	public AudioClip audioClipSkill1_04;
	
	public AudioClip audioClipSkill2;
	public AudioClip audioClipSkill2_02;
	
	public AudioClip audioClipSkill3;
	public AudioClip audioClipSkill3_02;
	
	public AudioClip audioClipSkill4;
	
	public AudioClip audioClipSkill5;
	
	public AudioClip audioClipShootPrepare;
	public AudioClip audioClipShoot;
	
	public AudioClip xiangzi;
	public AudioClip dandan;
	public AudioClip dieing;
	public AudioClip relive;
	public AudioClip upgrade;

	public void PlaySound(string Name){
		AudioClip clip = null;
		switch(Name){
		case "playerVoice":
			// Range(0, 100) yields 0 to 99, so 21 of the 100 values pass and the normal voice
			// plays about 21% of the time. The final voice always plays.
			int rnd = Random.Range(0, 100);
			if(rnd <= 20){
				clip = playerVoice[Random.Range(0, 3)];
			}
			break;
		case "playerfinalVoice":
			clip = playerVoice[Random.Range(0, 3)];
			break;
		case "birth":
			clip = birth;
			break;
		// Several names share a clip: bark and laugh both use laugh, and the plain, _01 and
		// hitground names reuse the same skill clips.
		case "bark":
			clip = laugh;
			break;
		case "relive":
			clip = relive;
			break;
		case "upgrade":
			clip = upgrade;
			break;
		case "laugh":
			clip = laugh;
			break;
		case "knock_back":
			clip = knock_back;
			break;
		case "run":
			clip = run;
			break;
		case "xiangzi":
			clip = xiangzi;
			break;
		case "dandan":
			clip = dandan;
			break;
		case "die":
			clip = die;
			break;
		case "attack":
			clip = attack;
			break;
		
		case "attack1":
			clip = audioClip1;
			break;
		case "attack2":
			clip = audioClip2;
			break;
		case "attack3":
			clip = audioClip3;
			break;
		case "attack4":
			clip = audioClip4;
			break;
		case "attack5":
			clip = audioClip5;
			break;
		case "attack6":
			clip = audioClip6;
			break;
		
		case "skill1_01":
			clip = audioClipSkill1_01;
			break;
		case "skill1_02":
			clip = audioClipSkill1_02;
			break;
		case "skill1_03":
			clip = audioClipSkill1_03;
			break;
		case "skill1_04":
			clip = audioClipSkill1_04;
			break;
			
		case "skill2":
			clip = audioClipSkill2;
			break;
		case "skill2_01":
			clip = audioClipSkill2;
			break;
		case "skill2_02":
			clip = audioClipSkill2_02;
			break;
		case "hitground":
			clip = audioClipSkill2;
			break;
			
		case "skill3":
			clip = audioClipSkill3;
			break;
		case "skill3_01":
			clip = audioClipSkill3;
			break;
		case "skill3_02":
			clip = audioClipSkill3_02;
			break;
			
		case "skill4":
			clip = audioClipSkill4;
			break;
		case "skill4_01":
			clip = audioClipSkill4;
			break;
			
		case "skill5":
			clip = audioClipSkill5;
			break;
		case "skill5_01":
			clip = audioClipSkill5;
			break;
			
		case "shootprepare":
			clip = audioClipShootPrepare;
			break;
		case "shoot":
			clip = audioClipShoot;
			break;
			
		// An unknown name leaves clip null, so nothing plays.
		default:
			break;
		}
		if(clip != null && SceneManager.Instance()._enableSFX){
			AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
			// This clip is renamed xunhuan and looped. SoundManager checks for that name so that
			// later effects do not stop this loop.
			if(clip == audioClipSkill1_03){
				clip.name = "xunhuan";
				SoundManager.Instance.PlaySoundEffect(clip, true);
			}else{
				SoundManager.Instance.PlaySoundEffect(clip);
			}
		}
	}
	
	public void OnDamage(){
		// Nothing plays if no damage clip is assigned.
		if(_damegeClip != null && SceneManager.Instance()._enableSFX){
			AudioSource.PlayClipAtPoint(_damegeClip, Camera.main.transform.position);
			SoundManager.Instance.PlaySoundEffect(_damegeClip);
		}
	}
	
	public void Dieing(){
		if(dieing != null && SceneManager.Instance()._enableSFX){
			AudioSource.PlayClipAtPoint(dieing, Camera.main.transform.position);
			// The clip loops on its channel, so it keeps sounding until StopDieing runs or another
			// effect stops the looping channels.
			SoundManager.Instance.PlaySoundEffect(dieing, true);
		}
	}
	
	public void StopDieing(){
		if(dieing != null && SceneManager.Instance()._enableSFX){
			// StopSFX stops every channel whose clip is dieing.
			SoundManager.Instance.StopSFX(dieing);
		}
	}
}
