// Event reward kinds, numbered as TGlobalEnum.SYSMAIL_TYPE, whose values TTools.RewardIconSpriteName receives.
public enum EVENTREWARD_TYPE
{
    Diamond = 1,
    Coin = 2,
    COMPANION = 3,
    MONSTER = 5,
    FRIEND = 6,
    POWER = 7,
}
