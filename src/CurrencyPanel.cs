/*
 * A panel that shows itself by activating its GameObject and hides by deactivating it, from OnExit
 * or the close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyPanel : BasePanel {

    public Button closeBtn;

    void Awake() {
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    private void CloseBtnClick() {
        OnExit();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }
}
