/// <summary>
/// One hero/ally level row from CharacterStats; every value is kept encrypted.
/// </summary>
public class CharData {
	public string dataLevel;
	public string dataMaxHP;
	public string dataAttackDamage;
	public string dataArrowDamage;
	public string dataAttackdelayTime;
	public string dataShotdelayTime;
	public string dataPrice;
}
