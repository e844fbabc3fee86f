/*
 * Holds scene references for one achievement entry's status object and text fields, with no
 * behaviour of its own.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour 
{

	public GameObject IsGotIt;
	public SpriteText TxtName;
    public SpriteText NowCount;
    public SpriteText Points;
    public SpriteText Target;
    public SpriteText TargetCount;

}
