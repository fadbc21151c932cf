/*
 * While the menu controller's state is nonzero, pulses this button every 3.2 seconds, growing it
 * to 1.4 and back to 1.2, but only when the button is enabled and its third child is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class ButtonsPop : MonoBehaviour {

	private MenuController control;

	void Start(){
		control = GameObject.Find("GM").GetComponent<MenuController>();

		StartCoroutine(ButtonPop());
	}

	IEnumerator ButtonPop(){

		while (true) {

			// Polls every 0.1 seconds while the state is 0, so the first pulse comes about 1.2
			// seconds after the state changes.
			if (control.menuState == 0) {
				yield return new WaitForSeconds(.1f);
				continue;
			}

			yield return new WaitForSeconds(1.2f);

			if (gameObject.GetComponent<Button>().enabled && !gameObject.transform.GetChild(2).gameObject.activeSelf) {
				transform.DOScale(1.4f, .3f);
				yield return new WaitForSeconds(.2f);
				transform.DOScale(1.2f, .3f);
			}

			yield return new WaitForSeconds(2f);
		}
	}
}
