/*
 * Asset holding music labels and audio clips in two public arrays, each also exposed through a
 * getter-only property.
 */
using UnityEngine;

[AddComponentMenu("游戏音乐数据/背景数据")]
public class BackgroundMusicList : ScriptableObject {

    public string[] _backgroundMusicLabel;
    public AudioClip[] _backgroundMusic;

    public string[] BackgroundMusicLabel {
        get { return _backgroundMusicLabel; }
    }

    public AudioClip[] BackgroundMusic {
        get { return _backgroundMusic; }
    }
}
