/*
 * In the editor, names the first child after its distance from this object, rounded to one decimal
 * (12.34 becomes 12.3), and draws a grey line between them.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Ruler : MonoBehaviour {

	// Update is called once per frame
	public void  Update (){
		if (Application.isEditor) {
			var distVal = Mathf.Round (Vector3.Distance (transform.GetChild(0).transform.position, transform.position) * 10) / 10;
			transform.GetChild(0).gameObject.name = distVal.ToString();
		}
	}
	
	
	public void OnDrawGizmos (){
		Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 1);
		Gizmos.DrawLine(transform.GetChild(0).transform.position, transform.position);
	}
}
