/*
 * A string-to-string dictionary mapping each action name to its saved hotkey text.
 */
using System.Collections.Generic;

using OffworldInterfaces;

public class ActionKeyBindings : Dictionary<string, string>
{
    public ActionKeyBindings()
    {
    }
}
