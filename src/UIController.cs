using UnityEngine;

//garage ui panels
public class UIController : MonoBehaviour {

	public GameObject tos_panel;								//terms of service panel

	//show the terms panel
	public void ShowTos() {
		tos_panel.SetActive( true );
	}
}
