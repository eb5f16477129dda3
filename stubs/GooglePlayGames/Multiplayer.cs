// Stand-in for the Google Play Games plug-in's types that the commit's delegates name.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch { }

    public class Invitation { }
}
