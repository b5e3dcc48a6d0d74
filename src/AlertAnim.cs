/// <summary>
/// Direction of an alert animation: In is 0, Out is 1.
/// </summary>
public enum AlertAnim
{
    In,
    Out
}
