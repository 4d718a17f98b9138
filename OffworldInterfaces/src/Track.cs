/*
 * Records which player owns a track and which edges it links, with lookups by edge ID (a linear
 * scan over the list) or by the edge reference itself.
 */
using UnityEngine;
using System.Collections.Generic;
using OffworldInterfaces;

public class Track 
{
	private PlayerType trackOwner = PlayerType.NONE;
	private List<Edge> connectedEdges = new List<Edge>();
	
	/* Track */
	public Track(PlayerType owner)
	{
		trackOwner = owner;
	}

	public PlayerType Owner
	{
		get { return trackOwner; }
	}
    
	public List<Edge> ConnectedEdges
	{
		get { return connectedEdges; }
	}
    
	public bool ConnectedToEdge(int edgeID)
	{
		foreach (Edge edge in connectedEdges)
		{
			if (edge.ID == edgeID)
			{
                return true;
			}
		}
		return false;
	}
    
	public bool ConnectedToEdge(Edge edge)
	{
		return connectedEdges.Contains(edge);
	}

	/// <summary>
	/// Duplicates are not checked, so adding the same edge twice stores it twice.
	/// </summary>
	public void AddEdge(Edge edge)
	{
		connectedEdges.Add(edge);
	}
}
