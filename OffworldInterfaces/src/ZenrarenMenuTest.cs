/*
 * Registers with the GuiEventHandler on the same GameObject and records when its GUI has loaded;
 * the listener callbacks take no action.
 */
using UnityEngine;
using LansaNix;
using LansaNix.Binding;

public class ZenrarenMenuTest : MonoBehaviour, IGuiListener
{
    private GuiEventHandler guiEventHandler = null;
    /// <summary>
    /// Set by onGuiLoaded and never cleared. Update tests it together with the Escape key.
    /// </summary>
    private bool isGuiLoaded = false;

    void Start()
    {
        guiEventHandler = GetComponent<GuiEventHandler>();
        guiEventHandler.addListener(this);
    }

    void Update()
    {
        // Input.GetKey is true on every frame the key is held, not only when it is first pressed.
        if(Input.GetKey(KeyCode.Escape) && isGuiLoaded)
        {

        }
    }

    public void onGuiLoaded()
    {
        isGuiLoaded = true;
    }

    public void onGuiReloaded()
    {
    }

    public void setCursorState(string cursorState)
    {
    }
    
    public void onButtonClick(int userData1, int userData2, int userData3)
    {
    }

    public void onButtonRightClick(int userData1, int userData2, int userData3)
    {
    }

    public void onInputChange(GetInputData inputValue)
    {
    }

    public void onHover(int userData1, int userData2, int userData3)
    {
    }


    public void onSubmitText(string text)
    {
    }

    public void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text)
    {
    }

}
