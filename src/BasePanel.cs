/*
 * Base for UI panels; each hook is an empty virtual that subclasses override.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour {
	public virtual void OnEnter() {
	}

	public virtual void OnExit() {
	}
	
	public virtual void UpdatePanel() {
	}

	public virtual void UpdateCoin(double coin) {

	}
	
}
