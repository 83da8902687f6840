// Stand-in for Lean Localization's localized components (Lean.Localization): they show the phrase of their
// TranslationName on enable and whenever the language changes. Not Lean's code.
using TMPro;
using UnityEngine;

namespace Lean.Localization
{
    public abstract class LeanLocalizedBehaviour : MonoBehaviour
    {
        [SerializeField]
        string translationName;
        public string FallbackText;

        public string TranslationName
        {
            get => translationName;
            set { translationName = value; UpdateLocalization(); }
        }

        void OnEnable()
        {
            LeanLocalization.OnLocalizationChanged += UpdateLocalization;
            UpdateLocalization();
        }

        void OnDisable() => LeanLocalization.OnLocalizationChanged -= UpdateLocalization;

        public void UpdateLocalization()
        {
            if (!string.IsNullOrEmpty(translationName))
                UpdateTranslation(LeanLocalization.GetTranslationText(translationName, string.IsNullOrEmpty(FallbackText) ? null : FallbackText));
        }

        protected abstract void UpdateTranslation(string text);
    }

    public class LeanLocalizedTextMeshProUGUI : LeanLocalizedBehaviour
    {
        protected override void UpdateTranslation(string text) => GetComponent<TextMeshProUGUI>().text = text;
    }

    public class LeanLocalizedTextMeshPro : LeanLocalizedBehaviour
    {
        protected override void UpdateTranslation(string text) => GetComponent<TextMeshPro>().text = text;
    }
}
