using UnityEngine;

/// <summary>
/// A short-lived coin or diamond effect that removes itself; the counters show the new totals.
/// </summary>
public class CurrencyEffect : MonoBehaviour
{
    public enum CurrencyType { coin, diamond }

    public static void PlayEffect(CurrencyType type, int num, Vector3 pos, float delay = 0)
    {
        GameObject effect = new GameObject(type + "Effect" + num);
        effect.transform.position = pos;
        Destroy(effect, delay + 1f);
        GameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
    }
}
