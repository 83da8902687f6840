/*
 * Displays one already translated statistics line in its text field.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatisticDicSlot : MonoBehaviour
{
    public TextMeshProUGUI text;
    
    public  void Refresh(string tranlated)
    {
        text.text = tranlated;
    }
}
