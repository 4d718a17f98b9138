// Stand-in for the Steamworks enum EChatRoomEnterResponse: the answer to a lobby join, in LobbyEnter_t.m_EChatRoomEnterResponse.
namespace Steamworks
{
	public enum EChatRoomEnterResponse
	{
		k_EChatRoomEnterResponseSuccess = 1,
		k_EChatRoomEnterResponseDoesntExist = 2,
		k_EChatRoomEnterResponseNotAllowed = 3,
		k_EChatRoomEnterResponseFull = 4,
	}
}
