/// <summary>
/// A step of a level that ObjectiveManager sets up in turn.
/// </summary>
public interface IObjective
{
	void ObjectiveSetup();
	void AfterObjectiveIsComplete();
}

/// <summary>
/// Something the player collects by touching it.
/// </summary>
public interface ICollectable
{
	void PickUp();
}

/// <summary>
/// A vehicle whose stats the upgrade screen raises; false when the stat is at its maximum.
/// </summary>
public interface IGeneralCarUpgradeable
{
	bool UpgradeSpeed(int amount);
	bool UpgradeBrakes(int amount);
	bool UpgradeHandling(int amount);
}
