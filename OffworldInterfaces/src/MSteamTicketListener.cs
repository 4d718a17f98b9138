/*
 * Receives the Steam response to an encrypted app ticket request.
 */
using Steamworks;


public interface MSteamTicketListener {
    void OnEncryptedAppTicketResponse(EncryptedAppTicketResponse_t result);
}
