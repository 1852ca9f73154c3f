/// <summary>
/// Item id constants for the money and repair items.
/// </summary>
public class SpecialItemId
{
    public const int Money = 1001001;
    public const int Repair = 2001001;
}
