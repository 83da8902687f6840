// Stand-in for Febucci's Text Animator (Febucci.UI): no letter effects or typewriter; a shown text appears at once
// in its TextMesh Pro text and onTextShowed fires on the next frame. Not Febucci's code.
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Febucci.UI
{
    public class TextAnimator : MonoBehaviour
    {
        public TMP_Text tmproText => GetComponent<TMP_Text>();
    }

    public class TextAnimatorPlayer : Core.TAnimPlayerBase { }
}

namespace Febucci.UI.Core
{
    public abstract class TAnimPlayerBase : MonoBehaviour
    {
        public UnityEvent onTextShowed = new UnityEvent();
        bool showing;

        public TextAnimator textAnimator
        {
            get
            {
                TextAnimator animator = GetComponent<TextAnimator>();
                return animator != null ? animator : gameObject.AddComponent<TextAnimator>();
            }
        }

        public void ShowText(string text)
        {
            textAnimator.tmproText.text = text;
            showing = true;
        }

        public void StopShowingText() => showing = false;

        void Update()
        {
            if (!showing)
                return;
            showing = false;
            onTextShowed.Invoke();
        }
    }
}

namespace Febucci.UI.Examples
{
    // Shows its object's text through the TextAnimatorPlayer again each time it is enabled or restarted.
    public class SetTextOnEnable : MonoBehaviour
    {
        void OnEnable() => Restart();

        public void Restart()
        {
            TextAnimatorPlayer player = GetComponent<TextAnimatorPlayer>();
            if (player != null)
                player.ShowText(GetComponent<TMP_Text>().text);
        }

        public void Clear()
        {
            TextAnimatorPlayer player = GetComponent<TextAnimatorPlayer>();
            if (player != null)
                player.ShowText("");
        }
    }
}
