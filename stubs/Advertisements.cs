// Stand-in for Unity Ads: no ad network is reached; showing an ad only writes a line.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show() => System.Console.WriteLine("An ad was shown.");
    }
}
