/*
 * Plays a list of text animator players one after another. Every player's onTextShowed calls
 * ShowNext, which waits interval seconds (or none when it is not positive) and then replays the
 * next player. Enabling the component or calling Restart hides all players and replays the first,
 * so each player becomes active only when its turn comes.
 */
using Febucci.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimatorPlayerSequnce : MonoBehaviour
{
    public List<TextAnimatorPlayer> textAnimatorPlayers = new List<TextAnimatorPlayer>();
    private int current = 0;
    public float interval = 0.1f;

    private void Awake()
    {
        for (int i = 0; i < textAnimatorPlayers.Count; i++)
        {
            textAnimatorPlayers[i].onTextShowed.AddListener(ShowNext);
        }
    }

    /// <summary>
    /// Also drops any other listeners, leaving ShowNext as the only one on each player, without
    /// adding it twice.
    /// </summary>
    public void ClearAndResetListener()
    {
        for (int i = 0; i < textAnimatorPlayers.Count; i++)
        {
            textAnimatorPlayers[i].onTextShowed.RemoveAllListeners();
            textAnimatorPlayers[i].onTextShowed.AddListener(ShowNext);
        }
    }

    void ShowNext()
    {
        if (interval > 0)
        {
            Invoke("Next", interval);
        }
        else
        {
            Next();
        }
    }

    void Next()
    {
        current++;
        // Past the last player, current stays out of range and the sequence stops until Restart.
        if (current >= textAnimatorPlayers.Count)
        {
            return;
        }
        Restart(textAnimatorPlayers[current]);
    }

    private void OnEnable()
    {
        Restart();
    }

    public void Restart()
    {
        if (textAnimatorPlayers.Count == 0)
        {
            return;
        }
        current = 0;
        foreach (TextAnimatorPlayer go in textAnimatorPlayers)
        {
            go.gameObject.SetActive(false);
        }
        Restart(textAnimatorPlayers[0]);
    }

    void Restart(TextAnimatorPlayer tanimPlayer)
    {
        tanimPlayer.gameObject.SetActive(true);
        // The text is read before clearing so ShowText can replay it from an empty string.
        var s = tanimPlayer.textAnimator.tmproText.text;
        tanimPlayer.StopShowingText();
        tanimPlayer.ShowText("");
        tanimPlayer.ShowText(s);
    }
}
