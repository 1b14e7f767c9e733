/// <summary>
/// The rewarded ads; ToString() is the name handed to the ad service.
/// </summary>
public enum AdType
{
    GetCoin,
    GetCurrencyCoin,
    GetCurrencyJewel,
    AddAutoTime,
    AddRotateTipTime,
    RichBox,
    FlyBox,
    FreeCarLevelUp,
    EarnCoinSpeed,
    ExchangeJewel,
    ShopGetCar,
    CarUpgrade,
    LevelUpgrade,
    UnlockCharactor,
    SignIn,
    Lottery,
    Offline,
    GetTicket,
    TryCar,
    WinLevelGame,
    DistanceFinish,
    Reborn,
    GuideFinish_1,
    GuideFinish_2
}
