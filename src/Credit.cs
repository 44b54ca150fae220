/*
 * Credits screen with a hidden button sequence: buttons 0, 1 and 2 once each in order, then button
 * 3 twice, sets money, life and the stored stage to 50. A wrong press on the first three buttons
 * resets everything through Init, which also runs on each enable.
 */
using UnityEngine;

public class Credit : MonoBehaviour {
    public tk2dUIItem btn_0, btn_1, btn_2, btn_3;
    private bool _0, _1, _2, _3;
    private int _0Count, _1Count, _2Count, _3Count;

    void OnEnable() {
        btn_0.OnClick += _0Clear;
        btn_1.OnClick += _1Clear;
        btn_2.OnClick += _2Clear;
        btn_3.OnClick += _3Clear;
        Init();
    }
    void OnDisable() {
        btn_0.OnClick -= _0Clear;
        btn_1.OnClick -= _1Clear;
        btn_2.OnClick -= _2Clear;
        btn_3.OnClick -= _3Clear;
    }
    private void Init() {
        _0 = false;
        _1 = false;
        _2 = false;
        _3 = false;
        _0Count = 0;
        _1Count = 0;
        _2Count = 0;
        _3Count = 0;
    }
    private void _0Clear() {
        _0Count++;
        // A repeat press makes _0Count 2 and resets the chain here.
        if(_0Count == 1 && _0 == false)
            _0 = true;
        else
            Init();
    }
    private void _1Clear() {
        _1Count++;
        if(_0Count == 1 && _0 == true && _1 == false && _1Count == 1)
            _1 = true;
        else
            Init();
    }
    private void _2Clear() {
        _2Count++;
        if(_1Count == 1 && _1 == true && _2 == false && _2Count == 1)
            _2 = true;
        else
            Init();
    }
    private void _3Clear() {
        _3Count++;
        // Presses of button 3 never reset: the first leaves _3Count at 1, the second reaches 2 and
        // pays, and later ones do nothing.
        if(_2Count == 1 && _2 == true && _3 == false && _3Count == 2) {
            _3 = true;
            MoneyData.SetValue("1000000");
            LifeData.SetValue("10");
            PlayerPrefs.SetString("stage".Encryption(), "50".Encryption());
        }
    }
}
