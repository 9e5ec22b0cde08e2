// Stand-in for the ad network SDKs: one UGHAdNetwork.AdNetwork for any network name, logging what it would show.
using UnityEngine;

public class AdNetworkStandIn : UGHAdNetwork.AdNetwork
{
	public string Network;

	private bool _ready;
	private bool _bannerShown;

	public AdNetworkStandIn(string network)
	{
		Network = network;
	}

	public override void Initialize()
	{
		_ready = true;
		Debug.Log(Network + ": initialized");
	}

	public override void ShowInterstitial()
	{
		Debug.Log(Network + ": interstitial shown");
	}

	public override bool BannerReady
	{
		get { return _ready; }
	}

	public override void ToggleBanner(bool? show = null)
	{
		_bannerShown = show ?? !_bannerShown;
		Debug.Log(Network + ": banner " + (_bannerShown ? "shown" : "hidden"));
	}

	public override bool RewardVideoReady
	{
		get { return _ready; }
	}

	public override void ShowRewardVideo()
	{
		Debug.Log(Network + ": reward video shown");
	}
}
