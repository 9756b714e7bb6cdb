/// <summary>
/// String keys shared by the code that triggers EventCentre events and the code that subscribes to
/// them.
/// </summary>
public static class EventName
{
    public const string 狮吼功 = "狮吼功";
    public const string 点击电话 = "点击电话";
    public const string 接听电话 = "接听电话";
}
