/*
 * On each enable, chooses the VideoPlayer clip at the same position in clipList that the current
 * language index has in languageIndexs. If the language is not listed, it falls back to the first
 * clip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class VideoLocalization : MonoBehaviour
{
    public List<int> languageIndexs = new List<int>();
    public List<VideoClip> clipList = new List<VideoClip>();
    private VideoPlayer player;

    private void Awake()
    {
        player = GetComponent<VideoPlayer>();
    }

    private void OnEnable()
    {
        if (this.languageIndexs.Contains(Define.systemValue.languageIndex))
        {
            int index = this.languageIndexs.IndexOf(Define.systemValue.languageIndex);
            player.clip = clipList[index];
        }
        else
        {
            player.clip = clipList[0];
        }
    }
}
