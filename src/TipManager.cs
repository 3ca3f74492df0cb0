/*
 * Shows a text on tipObj and counts 1.5 seconds down in Update, hiding the tip at zero; a new tip
 * restarts the count, and unscaled time keeps the count running while timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short tip and hides it again after 1.5 s.
/// </summary>
public class TipManager : MonoBehaviour
{
    public static TipManager ins;

    public GameObject tipObj;
    public Text tipTxt;
    float hideTime;

    void Awake()
    {
        ins = this;
    }

    public void ShowText(string text)
    {
        tipTxt.text = text;
        tipObj.SetActive(true);
        hideTime = 1.5f;
    }

    void Update()
    {
        if (hideTime > 0)
        {
            hideTime -= Time.unscaledDeltaTime;
            if (hideTime <= 0)
            {
                tipObj.SetActive(false);
            }
        }
    }
}
