namespace KGFUtils.Settings
{
	/// <summary>
	/// Kinds of things a class can be; nothing calls through them yet.
	/// </summary>
	public interface IBuyable
	{
	}

	public interface IUpgradeSpeed
	{
	}

	public interface IUpgradeBrakes
	{
	}

	public interface IUpgradeHandling
	{
	}

	public interface IKillable
	{
	}
}
