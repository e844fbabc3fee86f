/*
 * Reads a text asset of event records at Start and attaches AnimationEvents to the clips of this
 * object's Animation, then passes those events on to a receiver found under the parent. Start
 * splits the text into four-token records (clip name, frame, function name, string parameter) and
 * looks each clip up by name. It converts the frame to seconds with the clip's frame rate and adds
 * an event only for the five function names that have matching relay methods below. The static
 * list of handled clips is shared by every instance, so a clip that already got events on one
 * object is skipped on later ones.
 */
using UnityEngine;
using System;
using System.Collections;

public class AnimationEventSetting : MonoBehaviour {
    public TextAsset _eventData;

    private IAnimationEventReceiver _eventReceiver;
    /// <summary>
    /// Shared across all instances for the life of the program. Clips are added only after Start's
    /// loop ends, so every record for the same clip within one Start is still applied.
    /// </summary>
    private static ArrayList _clipsWithEvents = new ArrayList();

	// Use this for initialization
	public void Start () {
        //the text to parse
        string text = _eventData.text;
        if (text == null) return;

        // The receiver is looked up under the parent, preferring a PlayerLogicManager and falling
        // back to an EnemyController; both are used through IAnimationEventReceiver.
        GameObject gameObj = transform.parent.gameObject;
        if (gameObj != null) {
            _eventReceiver = gameObj.GetComponentInChildren<PlayerLogicManager>();
            if (_eventReceiver == null) {
                _eventReceiver = gameObj.GetComponentInChildren<EnemyController>();
            }
        }
        Animation animStat = GetComponent<Animation>();
        if (animStat == null) {
            return;
        }

        ArrayList eventList = new ArrayList();
        ArrayList clipsSet = new ArrayList();
        this.ParseUserProperties(ref eventList, text);
        // Records are read in steps of four, and the check below skips a trailing record with
        // fewer than four tokens.
        for (int index = 0; index < eventList.Count; index+=4) {
            if (eventList.Count > index + 3) {
                string animClipName = (string)eventList[index];
                // int.Parse throws FormatException on a non-numeric frame token.
                int curFrame = int.Parse((string)eventList[index+1]);
                string funcName = (string)eventList[index+2];
                string funcParam = (string)eventList[index+3];

                AnimationClip clip = FindClipWithName(this.gameObject, animClipName);
                if (clip == null || _clipsWithEvents.Contains(clip)) {
                    continue;
                }
                if (!clipsSet.Contains(clip)) {
                    clipsSet.Add(clip);
                }
                // This converts frames to seconds: frame 15 at 30 fps gives 0.5. A time past the
                // clip's end is pulled back to 0.1 seconds before the end.
                float t = curFrame / clip.frameRate;
                if (t > clip.length) {
                    t = clip.length - 0.1f;
                }
                // Only these names are attached, and each matches one of the public relay methods
                // at the bottom.
                if (funcName.Equals("StartPlaySFX") ||
                    funcName.Equals("StartAttack") || 
                    funcName.Equals("StopAttack") ||
                    funcName.Equals("StartSkill") ||
                    funcName.Equals("CanAttack")) {
                    AnimationEvent _event = new AnimationEvent();
                    _event.functionName = funcName;
                    _event.stringParameter = funcParam;
                    _event.time = t;
                    clip.AddEvent(_event);
                }
            }
        }
        _clipsWithEvents.AddRange(clipsSet);
	}
	//---------------------
	// Internal Functions
	//---------------------
	AnimationClip FindClipWithName (GameObject go, string clipToFind) {
		// Returns the clip whose name equals clipToFind exactly from the states of go's Animation,
		// or null when there is no Animation or no match.
		Animation mAnimation = go.GetComponent<Animation> ();
		// First, find an animation clip in the AnimationState
		if (mAnimation == null) {
			return null;
		}
		foreach (AnimationState childState in mAnimation) {
			if (childState.clip.name == clipToFind) {
				return childState.clip;
			}
		}
		return null;
	}

    //parse the user properties in text
    void ParseUserProperties(ref ArrayList result, string properties) {
        // Splitting on newline, slash and space with empty entries removed turns
        // "Attack/12/StartAttack/0" into four tokens. Records are then taken four at a time in
        // order.
        char[] separator = new char[]{'\n', '/', ' '};//the chars to split text
        string[] eventArr = properties.Split(separator,
            StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < eventArr.Length; i+=4) {
            if (eventArr[i] != string.Empty) {//next param
                for (int j = 0; j < 4; j++) {
                    if (i + j < eventArr.Length) {
                        result.Add(eventArr[i + j]);
                    }
                }
            } else {//next line of data
                continue;
            }
        }
    }

    /// <summary>
    /// Each relay below is the target of an AnimationEvent added in Start, and it does nothing when
    /// no receiver was found.
    /// </summary>
    public void StartAttack(string param) {
        if (_eventReceiver != null) {
            _eventReceiver.StartAttack(param);
        }
    }
    public void StopAttack(string param) {
        if (_eventReceiver != null) {
            _eventReceiver.StopAttack(param);
        }
    }
    public void CanAttack(string param) {
        if (_eventReceiver != null) {
            _eventReceiver.CanAttack(param);
        }
    }
    public void StartSkill(string param) {
        if (_eventReceiver != null) {
            _eventReceiver.StartSkill(param);
        }
    }
    public void StartPlaySFX(string param) {
        if (_eventReceiver != null) {
            _eventReceiver.StartPlaySFX(param);
        }
    }
}
