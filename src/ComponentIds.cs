/// <summary>
/// Holds the component count and the name and type lookup arrays sized by it, currently
/// zero-length.
/// </summary>
public static class ComponentIds
{
    public const int TotalComponents = 0;
    public static readonly string[] componentNames = new string[TotalComponents];
    public static readonly System.Type[] componentTypes = new System.Type[TotalComponents];
}
