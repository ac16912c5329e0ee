/// <summary>
/// Members a pin script exposes: an adjustable amount, its node, and one action.
/// </summary>
public interface IPin
{
    float ActionAmount { get; set; }

    Node parentNode { get; }

    void PerformAction();
}
