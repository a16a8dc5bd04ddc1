/*
 * Shows the runner's countdown on its panel and drains the stamina bar. ShowCounting turns the
 * panel on and writes the text, OffCountingPanel hides it, and DecreaseStamina lowers the fill by
 * a per-second rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	public GameObject countingPanel;
	public Text countingText;
	public Image staminaBar;
	public float runningStaminaDrop = 0.01f;
	public float flyingStaminaDrop = 0.05f;

	/// <summary>
	/// Shows the whole seconds left, rounded up: 2.4 s left shows 3.
	/// </summary>
	public void ShowCounting (float remainingTime) {
		countingPanel.SetActive (true);
		countingText.text = Mathf.CeilToInt (remainingTime).ToString ();
	}

	public void OffCountingPanel () {
		countingPanel.SetActive (false);
	}

	public void DecreaseStamina (bool isFlying) {
		// The rate is per second. Running for 0.2 s costs 0.01 × 0.2 = 0.002, and fillAmount stays
		// clamped to 0..1.
		staminaBar.fillAmount -= (isFlying ? flyingStaminaDrop : runningStaminaDrop) * Time.deltaTime;
	}
}
