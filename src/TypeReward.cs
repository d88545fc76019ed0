/// <summary>
/// Two reward kinds: Simple is 0 and Premium is 1.
/// </summary>
public enum TypeReward
{
    Simple,
    Premium
}
