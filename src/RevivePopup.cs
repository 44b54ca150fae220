/*
 * Offers a revive after the player falls. OK spends a life to restart the player, revive them
 * through the skill, and either finish as a win or resume play. With no lives it opens the blood
 * shop instead. NO plays the blood effect and closes. txt_Count follows LifeData changes while
 * open. A package offer is shown on top unless PlayerPrefs "PackagePopup" is nonzero.
 */
using UnityEngine;
using Prime31;

public class RevivePopup : MonoBehaviour
{

    public tk2dTextMesh txt_Count;
    public tk2dUIItem btn_OK;
    public tk2dUIItem btn_NO;
    public GameObject go_BuyBlood;
    public BloodEffect eff_Blood;
    public Player player;
    public Skill_Immotal skill;
    public GameObject go_Win;

    public tk2dUIProgressBar [] pgb_Skill;
    public tk2dUIProgressBar [] pgb_Unit;

    public GameObject PackagePopup; 

    public tk2dUIItem BuyPackage;
    public tk2dUIItem ClosePackage;

    private void OnEnable()
    {
        btn_NO.OnClick += NoClicked;
        btn_OK.OnClick += OkClicked;
        LifeData.OnValueChangeDelegate += ChangeValue;

        ClosePackage.OnClick += PackagePopupClose;
        BuyPackage.OnClick += BuyClicked;

        // The package offer appears on every enable while the key is missing or 0; no shown code
        // writes that key.
        if (PlayerPrefs.GetInt("PackagePopup", 0) == 0)
        {
            PackagePopup.SetActive(true);
        }
        else
        {
            PackagePopup.SetActive(false);
        }

        // With no lives, txt_Count keeps whatever text it had before.
        if (LifeData.GetValue() == "0")
        {
            
        }
        else
        {
            txt_Count.SetText("x " + LifeData.GetValue());
        }
    }

    void ChangeValue(string val)
    {
        txt_Count.SetText("x " + val);
    }

    private void OnDisable()
    {
        btn_NO.OnClick -= NoClicked;
        btn_OK.OnClick -= OkClicked;
        ClosePackage.OnClick -= PackagePopupClose;
        BuyPackage.OnClick -= BuyClicked;

        LifeData.OnValueChangeDelegate -= ChangeValue;
    }

    void OkClicked()
    {
        if (LifeData.GetValue() == "0")
        {
            // The revive popup stays open behind the shop, so a purchase that raises the life
            // count updates txt_Count through ChangeValue.
            go_BuyBlood.SetActive(true);
        }
        else
        {
            LifeData.SetValue("-1");

            // Turning the player object off and on again reruns its OnDisable and OnEnable, which
            // resets it before the skill revive.
            player.gameObject.SetActive(false);
            player.gameObject.SetActive(true);

            skill.Revive();

            // If every enemy was already cleared, the revive ends the stage as a win instead of
            // resuming play.
            if (MonoSingleton<GameInterface>.inst.managerEnemyRespawner.CheckWin())
            {
                MonoSingleton<GameInterface>.inst.gameState = GAMESTATE.win;
                go_Win.SetActive(true);
            }
            else
            {
                MonoSingleton<GameInterface>.inst.gameState = GAMESTATE.game;
                
                // Skill and unit gauges are set to full so they are usable right away;
                // RespawnButton accepts a press only when its gauge is exactly 1.
                for (int i = 0; i < pgb_Skill.Length; i++)
                {
                    pgb_Skill[i].Value = 1;
                }

                for(int s = 0; s < pgb_Unit.Length; s++)
                {
                    pgb_Unit[s].Value = 1;
                }
            }

            gameObject.SetActive(false);
            
        }
    }

    void NoClicked()
    {        
        eff_Blood.gameObject.SetActive(true);
        eff_Blood.OnEffect(0);

        gameObject.SetActive(false);
    }
    
    void BuyClicked()
    {
        GoogleIAB.purchaseProduct("com.zenlalix.deletedad");
        PackagePopupClose();
    }

    void PackagePopupClose()
    {
        PackagePopup.SetActive(false);
    }
}
