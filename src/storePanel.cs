/*
 * Slides a store panel in on Start and out again through the static outStore; when that tween
 * ends, des clears GameController's store flag, re-enables its buttons and destroys the panel.
 */
using UnityEngine;

public class storePanel : MonoBehaviour {

	private Transform outStoreButton;
	/// <summary>
	/// Static so that outStore can reach it; it holds the most recently started instance.
	/// </summary>
	private static GameObject storePanels;

	void Start () {
		outStoreButton = FindChild ("outStore");
		storePanels = gameObject;
		storePanels.MoveTo ("position", new Vector3 (79.6123f, 9f, 0), "time", 0.5f, "EaseType", iTween.EaseType.easeOutBack);
		outStoreButton.ScaleTo ("scale", new Vector3(0.95f,1.05f,1), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);
	}

	public static void outStore(){
		storePanels.MoveTo ("position", new Vector3 (79.6123f, 787.9578f, 0), "time", 0.5f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "des", "oncompletetarget", storePanels);
	}

	private void des(){
		GameController controller = GameObject.Find ("GameController").GetComponent<GameController> ();
		controller.Store_open = false;
		controller.UIController.databg_str = "out";
		controller.set_button_true ();
		Destroy (gameObject);
	}

	private Transform FindChild (string childName) {
		// Includes the object itself and returns the first child whose name matches, or null if
		// none does.
		Transform[] allChildren = gameObject.GetComponentsInChildren<Transform> ();
		foreach (Transform child in allChildren) {
			if(child.gameObject.name == childName){
				return child;
			}
		}
		return null;
	}

}
