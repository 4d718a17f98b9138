using UnityEngine;
using System.Collections.Generic;
using LansaNix;
using LansaNix.Binding;

/// <summary>
/// Binding attributes expose all fields to LansaNix script, so renaming fields changes the names
/// seen on the UI side.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct GameResourceData
{
    /// <summary>
    /// The list is passed by reference and not copied.
    /// </summary>
    public List<AddResourceInfo> resources;

    public GameResourceData(List<AddResourceInfo> resources)
    {
        this.resources = resources;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct AddResourceInfo
{
    public string resourceName;
    public int amount;
    public int price;

    public AddResourceInfo(string resourceName, int amount, int price)
    {
        this.resourceName = resourceName;
        this.amount = amount;
        this.price = price;
    }
}
