/// <summary>
/// Plain classes that the version reply and the bulletin reply are deserialized into.
/// </summary>
public class VersionObject
{
    public string P { get; set; }
    public string D { get; set; }
    public string M { get; set; }
}

[UnityEngine.SerializeField]
public class Message
{
    public string message;
    public bool active;
}
