using System.Collections.Generic;
using System.Linq;
using LansaNix;
using LansaNix.Binding;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Solrovio binds every public field; GameOptionsFilter is a List, so it stays null until assigned.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UILobbyFilterOptions {
    public UIButton FilterOnOff;
    public UIPullDownList MaxPlayersFilter;
    public UIPullDownList AIPlayersFilter;
    public UIPullDownList MapSizeFilter;
    public UIPullDownList TerrainTypeFilter;
    public UIPullDownList ResourceMinFilter;
    public UIPullDownList ResourcePresenceFilter;
    public UIPullDownList LatitudeFilter;
    public UIPullDownList GameSpeedFilter;
    public List<UIPullDownList> GameOptionsFilter;
    public UIPullDownList LobbyTypeFilter;
}
