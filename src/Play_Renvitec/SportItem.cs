/// <summary>
/// Plain data holder pairing an integer ID with name and icon strings.
/// </summary>
public class SportItem
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
}
