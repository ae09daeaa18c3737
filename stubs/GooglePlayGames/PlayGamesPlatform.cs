// Stand-in for the Google Play Games plugin for Unity: GooglePlayGames.PlayGamesPlatform.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate() { } // TODO fill
        public void SignOut() { } // TODO fill
    }
}
