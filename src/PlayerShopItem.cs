using UnityEngine;

/// <summary>
/// A hero's row in the shop: type is the hero's CharacterStats id. The upgrade button opens
/// PlayerShopUpgradePopup with this level's and the next level's data and levels up when paid; it
/// is off at the level cap.
/// </summary>
public class PlayerShopItem : MonoBehaviour
{
    public string type;

    public PlayerShopUpgradePopup upgradePop;

    public tk2dUIItem btn_Upgrade;
    public tk2dTextMesh txt_Level;

    private void OnEnable()
    {
        btn_Upgrade.OnClick += UpgradeClicked;
        Refresh();
    }
    private void OnDisable()
    {
        btn_Upgrade.OnClick -= UpgradeClicked;
    }
    private void Refresh()
    {
        txt_Level.SetText("Lv " + CharacterStats.GetCharacterData(type, int.Parse(CharacterStats.GetLevel(type).Descryption())).dataLevel.Descryption());
        btn_Upgrade.gameObject.SetActive(CharacterStats.isPossibleLevelUp(type));
    }
    private void UpgradeClicked()
    {
        int level = int.Parse(CharacterStats.GetLevel(type).Descryption());

        upgradePop.OnPopup(CharacterStats.GetCharacterData(type, level), CharacterStats.GetCharacterData(type, level + 1), () =>
        {
            CharacterStats.SetLevel(type);
            Refresh();
        });
    }
}
