/// <summary>
/// Menu panels sharing the card grid. Customization is the default, so a new UIController draws
/// turret cards; Cust is the same panel under a shorter name.
/// </summary>
public enum Panel
{
    Customization,
    Shop,
    Cust = Customization
}
