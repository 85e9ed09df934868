/*
 * Shows a name in a Text label and writes to the label only when the name actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameScore : MonoBehaviour
{
    public Text namee;

    private string _name = string.Empty;
    public void SetName(string name)
    {
        if (!_name.Equals(name))
        {
            namee.text = name;
            _name = name;
        }
    }
}
