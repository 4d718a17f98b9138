/*
 * Shows the logo sprite mapped to the current UI language, falling back to the first mapping.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UILogoLocalizer : MonoBehaviour {
    [Serializable]
    public class LogoMapping
    {
        public OffworldInterfaces.LanguageType language;
        public Sprite logo;
    }
    
    public Image imageLogo;
    public LogoMapping[] logoMappings;
    
    private OffworldInterfaces.LanguageType currentLanguage;
    private bool isDirty { get { return currentLanguage != TextManager.CurrentLanguage || (GetSprite() != imageLogo.sprite); } }

    /// <summary>
    /// Checks every FixedUpdate and reassigns when the language changed or the image's sprite no
    /// longer matches.
    /// </summary>
    void FixedUpdate () {
        if( isDirty && logoMappings.Length > 0) {
            currentLanguage = TextManager.CurrentLanguage;
            imageLogo.sprite = GetSprite();
        }
    }
    
    Sprite GetSprite() {
        if( ArrayUtilities.IsEmpty(logoMappings) )
        {
            return null;
        }

        // A language with no mapping gets the first entry's logo.
        LogoMapping mapping = logoMappings.Where(x => x.language == currentLanguage).DefaultIfEmpty(logoMappings[0]).First();
        return mapping.logo;
    }
}
