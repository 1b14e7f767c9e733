/// <summary>
/// The two tabs of the shop.
/// </summary>
public enum ContentType
{
    Car,
    Prop
}
