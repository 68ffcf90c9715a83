// Stand-in for the ad SDK's adapter component (it can't be had here): says what it was asked.
public class AdMobAndroidAddAdapter : UnityEngine.MonoBehaviour
{
	public void OnFinalScore() { System.Console.WriteLine("AdMobAndroidAddAdapter.OnFinalScore"); }
}
