/// <summary>
/// Holds a pack's name alongside its display name.
/// </summary>
public class Package
{
    public string name;
    public string displayName;

    public Package(string _name, string _displayName)
    {
        name = _name;
        displayName = _displayName;
    }
}
