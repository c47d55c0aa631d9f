public class AppVersion
{
	public static bool IsFreeVersion
	{
		get { return KMGlobalVar.isFreeVersion; }
	}

	/// <summary>
	/// True in the free build until the full version or the basic-level unlock has been bought.
	/// </summary>
	public static bool IsFreeVersionOrUnpurchased()
	{
		return IsFreeVersion && !ScoreManager.HasBuyFullVersion()
			&& ScoreManager.GetHasBuyIAP(ScoreManager.IAPUnlockBasicLevelsKey) != 1;
	}
}
