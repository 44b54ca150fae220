/// <summary>
/// Holds one skill level's values, with every field kept as a string.
/// </summary>
public class SkillDataArr {
	public string id;
	public string level;
	public string damage;
	public string cooldown;
	public string duringtime;
	public string price;
}
