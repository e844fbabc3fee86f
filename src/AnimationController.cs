using UnityEngine;

/// <summary>
/// Plays the player's clips for PlayerLogicManager's (state, action) pairs.
/// Clip name rule (the AnimationEventSetting data uses the same names):
///   family prefix of the state: "" for the sword states, "longblade_" for the _L states,
///   "twohands_" for the _D states, "" for the shared ones (SHOOT, SHOOT_BACK, MOVESHOOT, XUANYUN);
///   then the action name without "ACTION_" and "_", in lower case;
///   then "back" for the attack recovery states (*_BACK) when the action does not already end so.
///   (STATE_ATTACK, ACTION_ATTACK_1) "attack1", (STATE_ATTACK_L_BACK, ACTION_ATTACK_1)
///   "longblade_attack1back", (STATE_ATTACK_D_SKILL, ACTION_SKILL_5_B) "twohands_skill5b",
///   (STATE_SHOOT_BACK, ACTION_SHOOT_BACK) "shootback". Hurt: "hurt", "longblade_hurt", "twohands_hurt".
/// A pair whose clip the Animation lacks plays nothing.
/// </summary>
public class AnimationController : MonoBehaviour {

	public Animation animationTarget;

	private Renderer[] _renderers;
	private Color[] _colors;
	private float _flashTime;

	public static string ClipName (PlayerLogicManager.LState state, PlayerLogicManager.LAction action) {
		string s = state + "_";
		string clip = action.ToString().Substring(7).Replace("_", "").ToLower();
		if (s.EndsWith("_BACK_") && !clip.EndsWith("back"))
			clip += "back";
		if (s.Contains("_L_"))
			return "longblade_" + clip;
		if (s.Contains("_D_"))
			return "twohands_" + clip;
		return clip;
	}

	public void SetAni (PlayerLogicManager.LState state, PlayerLogicManager.LAction action) {
		string clip = ClipName(state, action);
		if (animationTarget[clip] && !animationTarget.IsPlaying(clip))
			animationTarget.Play(clip);
	}

	// A skill state has only skill clips: (STATE_ATTACK_SKILL, ACTION_IDLE) is not the idle loop.
	public bool AniIsPlaying (PlayerLogicManager.LState state, PlayerLogicManager.LAction action) {
		return (!state.ToString().Contains("SKILL") || action.ToString().Contains("SKILL")) && animationTarget.IsPlaying(ClipName(state, action));
	}

	/// <summary>
	/// Tints every renderer's material for flashTime seconds, then puts the colours back. A flash
	/// while one runs is ignored.
	/// </summary>
	public void SetFlash (Color flashColor, float flashTime) {
		if (_flashTime > 0)
			return;
		_flashTime = flashTime;
		_renderers = gameObject.GetComponentsInChildren<Renderer>();
		_colors = new Color[_renderers.Length];
		for (int i = 0; i < _renderers.Length; i++) {
			_colors[i] = _renderers[i].material.color;
			_renderers[i].material.color = flashColor;
		}
	}

	void Update () {
		if (_flashTime > 0) {
			_flashTime -= Time.deltaTime;
			if (_flashTime <= 0)
				for (int i = 0; i < _renderers.Length; i++)
					_renderers[i].material.color = _colors[i];
		}
	}
}
