/*
 * Keeps a combo count capped at 99, its highest value and a running combo score; Add raises the
 * count, CalcScore multiplies a base score by it, and Clear resets count and score but not
 * maxCombo, which Init also zeroes.
 */
using UnityEngine;

public class Combo : MonoBehaviour {

    /* Constants
    ------------------------------------------------ */
    private readonly int DEF_COMBO_MAX = 99;

    /* Fields
    ------------------------------------------------ */
    private int comboNum = 0;
    private int comboScore = 0;

    /* Properties
    ------------------------------------------------ */
    public int maxCombo { get; set; }

    /* Public Methods
    ------------------------------------------------ */
    public void Init()
    {
        Clear();
        maxCombo = 0;
    }

    public void Clear()
    {
        comboNum = 0;
        comboScore = 0;
    }

    public void Add(int addConboNum)
    {
        comboNum += addConboNum;
        if(comboNum >= DEF_COMBO_MAX) { comboNum = DEF_COMBO_MAX; }
        if (comboNum >= maxCombo) { maxCombo = comboNum; }
    }

    public int Get() { return comboNum; }
    public int GetScore() { return comboScore; }

    public int CalcScore(int orgScore)
    {
        int addConboNum = comboNum;
        // Counts up to 3 use multiplier 1: base 100 at combo 3 gives 100, at combo 4 gives 400.
        if(comboNum <= 3)
        {
            addConboNum = 1;
        }

        int resultScore = orgScore * addConboNum;
        comboScore += resultScore;
        return resultScore;
    }
}
