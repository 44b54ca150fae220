/*
 * Holds the hit points of the player's gate, set to twice the player's max HP, and switches the
 * game to lose when they run out.
 */
using UnityEngine;

public class PlayerGateManager : MonoBehaviour {

    public tk2dUIProgressBar pgb_HP;
    public int hp;
	
	int maxHp;
	
	void Start()
	{
		maxHp = int.Parse(GameInterface.inst.managerPlayer.mData.dataMaxHP.Descryption()) * 2;
		hp = maxHp;
	}
	
    public void Hit(int damage)
    {
        hp -= damage;

		pgb_HP.gameObject.SetActive(true);
        pgb_HP.GetComponent<HpViewer>().OnView();
        // With a player max HP of 50, maxHp is 100; a hit of 30 leaves 70 and a bar of 0.7.
        pgb_HP.Value = (float)hp / (float)maxHp;

        // The state check lets the loss fire once, because it moves gameState away from game.
        if (hp <= 0 && GameInterface.inst.gameState == GAMESTATE.game)
		{
			GameInterface.inst.managerPlayer.eff_Blood.gameObject.SetActive(true);
			GameInterface.inst.managerPlayer.eff_Blood.OnEffect(0);
            GameInterface.inst.gameState = GAMESTATE.lose;
        }
    }
}
