// Stand-in for the ad service: shows no ad, prints one line and counts it.
using System;

public class AdsManager
{
	public static AdsManager Instance = new AdsManager ();
	public int shown;

	public void ShowHeyzapInterstitial ()
	{
		shown++;
		Console.WriteLine ("ad: interstitial asked for (stand-in, none shown)");
	}
}
