/// <summary>
/// Card rarities; the names are the strings stored in Card.Type.
/// </summary>
public enum CardType
{
    common,
    uncommon,
    rare
}
