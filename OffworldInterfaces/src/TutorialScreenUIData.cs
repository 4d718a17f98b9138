using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LansaNix.Binding;

/// <summary>
/// Fields are exposed to LansaNix as bindable properties for the tutorial menu.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct TutorialScreenUIData
{
    public string title;
    public List<UIButton> buttonTutorials;
    public UIButton buttonBack;

    public TutorialScreenUIData(string title, List<UIButton> buttonTutorials, UIButton buttonBack)
    {
        this.title = title;
        this.buttonTutorials = buttonTutorials;
        this.buttonBack = buttonBack;
    }
}
