/*
 * Callback signatures reporting success for Twitter access-token, request-token and tweet-posting
 * operations.
 */
namespace Twitter
{
	public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);

	public delegate void PostTweetCallback(bool success);

	public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
}
