/*
 * Same show and hide pattern: OnEnter activates the GameObject, and the close button, wired in
 * Awake, calls OnExit to deactivate it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastSpeedPanel : BasePanel {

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
