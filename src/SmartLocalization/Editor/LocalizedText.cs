/*
 * Keeps the sibling Text showing the language manager's value for localizedKey. Start subscribes
 * to language changes and fills the text once, and OnDestroy unsubscribes only while a manager
 * instance exists.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
	
namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {

        public string localizedKey = "INSERT_KEY_HERE";
        private Text textObject;

        private void Start()
        {
            textObject = GetComponent<Text>();
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            // Called directly so the text is filled even before any language change happens.
            OnChangeLanguage(languageManager);
        }

        private void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
