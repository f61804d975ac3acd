using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating text showing what a pickup gave, e.g. "+5".
/// </summary>
public class BonusEff : MonoBehaviour
{
    public Text TextValue;

    public void InitCoinsEff(int value)
    {
        TextValue.text = "+" + value;
    }

    public void InitHealthEff(int value)
    {
        TextValue.text = "+" + value;
    }
}
