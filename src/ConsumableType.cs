/// <summary>
/// The coin packs are keyed as Money and bought as consumibleMoney: one kind under two names.
/// </summary>
public enum ConsumableType
{
    Money,
    consumibleMoney = Money,
    noAds
}
