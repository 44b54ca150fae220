using UnityEngine;
using System.Collections;

/// <summary>
/// A dropped money or point item from EnemyRespawner's rc_Money/rc_Point pools. Collected when
/// tapped or by itself after fLifeTime; it then hides, back in its pool.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public enum TYPE { money, point }

    public TYPE type;
    public tk2dUIItem btn_Item;
    public float fLifeTime = 3f;

    private string value;

    private void OnEnable()
    {
        btn_Item.OnClick += Collect;
    }

    private void OnDisable()
    {
        btn_Item.OnClick -= Collect;
    }

    /// <summary>
    /// Shows the item at position, holding value (plain text, e.g. an enemy's point value).
    /// </summary>
    public void DropItem(Vector3 position, string value)
    {
        this.value = value;
        transform.position = position;
        gameObject.SetActive(true);
        StartCoroutine(AutoCollect());
    }

    private IEnumerator AutoCollect()
    {
        yield return new WaitForSeconds(fLifeTime);
        Collect();
    }

    /// <summary>
    /// Money adds its value to the stage's clear prize; points go to PointTimer.
    /// </summary>
    private void Collect()
    {
        if (type == TYPE.money)
        {
            GameDataManager data = MonoSingleton<GameDataManager>.inst;
            data.clearPrize = (int.Parse(data.clearPrize.Descryption()) + int.Parse(value)).ToString().Encryption();
        }
        else
        {
            PointTimer.UsePoint(-float.Parse(value));
        }
        gameObject.SetActive(false);
    }
}
