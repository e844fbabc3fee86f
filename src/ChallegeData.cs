/*
 * Holds the scene references for one map entry in the challenge list.
 */
using UnityEngine;

public class ChallegeData : MonoBehaviour {
    public SpriteText CName;
    public UIButton ImgNew;
    public UIButton ImgLock;
    public UIButton[] Img;
    public UIButton BtnGo;
    public GameObject ComingSoon;
}
