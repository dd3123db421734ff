/// <summary>
/// Four kinds of unlock: a minigame or one of three costume conditions.
/// </summary>
public enum UnlockType
{
    MiniGame = 0,
    ChallengeCostume = 1,
    AllChallengesCostume = 2,
    AllGamesCostume = 3,
}
