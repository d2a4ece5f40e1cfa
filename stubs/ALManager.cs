// Stand-in for the ad network's SDK behind FeaturesManager.alManager: it shows no ad, it only
// counts the ads it would have served, and serves none before Begin.
public class ALManager
{
	bool begun;

	public int adsServed { get; private set; }

	public void Begin()
	{
		begun = true;
	}

	public void RequestAd()
	{
		if (begun)
		{
			adsServed++;
		}
	}
}
