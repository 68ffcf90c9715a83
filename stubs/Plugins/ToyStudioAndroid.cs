// Stand-in for the publisher SDK's more-games page (it can't be had here): says what it was asked.
public static class ToyStudioAndroid
{
	public static void showMoreGamesPage() { System.Console.WriteLine("ToyStudioAndroid.showMoreGamesPage"); }
}
