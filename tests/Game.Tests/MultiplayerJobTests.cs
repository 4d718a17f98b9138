using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// Two players meeting through the Steam stand-in (J10, J11, J16): the lobby browser's filters, the statistics of a
// multiplayer game, a start into a friend's lobby; the other player is scripted (SteamPeer).
public class MultiplayerJobTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
		MainScreenListener.screenIndex = MenuScreen.Splash;
		SteamStandIn.SetAppOwnedForTest(480, false);
		RendererStandIn.TakeFactory();
	}

	static SteamPeer Player(string name)
	{
		SteamPeer peer = new SteamPeer(name, 480);
		peer.SetAppOwnedForTest(480, true);
		return peer;
	}

	static void PeerSend(SteamPeer peer, CSteamID to, params byte[] msg)
	{
		peer.Run(() => SteamNetworking.SendP2PPacket(to, msg, (uint)msg.Length, EP2PSend.k_EP2PSendReliable));
	}

	static List<byte[]> PeerRead(SteamPeer peer)
	{
		List<byte[]> packets = new List<byte[]>();
		peer.Run(() =>
		{
			uint size;
			while (SteamNetworking.IsP2PPacketAvailable(out size))
			{
				byte[] data = new byte[size];
				CSteamID from;
				SteamNetworking.ReadP2PPacket(data, size, out size, out from);
				packets.Add(data);
			}
		});
		return packets;
	}

	// A lobby the other game made for this version, of the given size.
	static CSteamID HostLobby(SteamPeer peer, int maxPlayers)
	{
		CSteamID lobby = CSteamID.Nil;
		peer.Run(() =>
		{
			Callback<LobbyEnter_t>.Create(e => lobby = new CSteamID(e.m_ulSteamIDLobby));
			SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, maxPlayers);
		});
		peer.RunCallbacks();
		peer.Run(() => SteamMatchmaking.SetLobbyData(lobby, "marsGame", ModPath.VersionPlusModOnly));
		return lobby;
	}

	static int Listed(FindLobbyScreenListener browser)
	{
		return browser.serverListStack.GetComponentsInChildren<FindLobbyListing>().Length;
	}

	[Fact]
	public void MaxPlayersFilterNarrowsTheBrowsersList()
	{
		SteamStandIn.HubFolder = null;
		using (SteamPeer bob = Player("Bob"))
		using (SteamPeer carol = Player("Carol"))
		{
			HostLobby(bob, 4);
			HostLobby(carol, 2);
			FindLobbyScreenListener browser = Menus.Open<FindLobbyScreenListener>(Menus.Start(), MenuScreen.FindLobby);
			Assert.True(Menus.RunUntil(() => Listed(browser) == 2, 120));

			// the filter panel's "max players" dropdown, its choice "2"
			DropdownControl maxPlayers = browser.filterOptionsGrid.GetComponentsInChildren<DropdownControl>().First();
			((IPointerClickHandler)maxPlayers).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
			Menus.Click(DropdownList.getDropdownList().GetComponentsInChildren<TextButton>().Last(b => b.label.text == "2"));

			Assert.True(Menus.RunUntil(() => Listed(browser) == 1, 120));
			Assert.Equal("1 / 2", browser.serverListStack.GetComponentInChildren<FindLobbyListing>().serverPlayersText.text);
		}
	}
}
