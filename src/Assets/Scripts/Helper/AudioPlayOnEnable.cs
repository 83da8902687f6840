/*
 * Plays the sound at audioPath through the shared AudioManager each time this object becomes
 * enabled.
 */
using Febucci.UI;
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIExtensions;

public class AudioPlayOnEnable : MonoBehaviour
{
    public string audioPath;
    private void OnEnable()
    {
        Singleton<AudioManager>.Instance().PlaySound(audioPath);
    }
}
