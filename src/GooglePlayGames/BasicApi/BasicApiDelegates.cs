/*
 * Callbacks for encrypting or decrypting byte buffers and for handling received multiplayer
 * invitations.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
	public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
