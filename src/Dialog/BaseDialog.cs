/*
 * This is the base for modal dialogs. On wake it marks the current panel as a dialog. Closing, by
 * call or by the Escape key, sets the panel back to CurrentPanel.Donald and destroys the dialog
 * object.
 */
using UnityEngine;
using Util;
using Entity;
namespace Dialog
{
	public class BaseDialog : MonoBehaviour
	{
		// Use this for initialization
		protected void Awake ()
		{
			Debug.Log ("currentPanel ------> " + this.name);
			GameManager.Instance.CurrentPanel = Entity.TitleBar.CurrentPanel.Dialog;

		}

		public void closeDialog ()
		{
			GameManager.Instance.CurrentPanel = Entity.TitleBar.CurrentPanel.Donald; 		

			Destroy (gameObject);
			Debug.Log ("closeDialog");

		}

		// Update is called once per frame
		void Update ()
		{
			if (Input.GetKeyUp (KeyCode.Escape)) {
				closeDialog ();			
			}
		}
	}

}
