/// <summary>
/// Mini-game lock state: unlocked, or locked pending one of five conditions.
/// </summary>
public enum EMiniGameLockType {
    Unlocked,
    LockedForProgress,
    LockedForVideo,
    LockedForCoins,
    LockedForInApps,
	LockedForPeriodOfTime
}
