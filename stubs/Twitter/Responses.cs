// Stand-in for the Twitter plug-in's responses that the commit's delegates name.
namespace Twitter
{
    public class AccessTokenResponse { }

    public class RequestTokenResponse { }
}
