// Stands in for NGUI 2.x's UIInput: a text input box that shows its text through a UILabel. `current`
// is the box being submitted while its submit callback runs (set by whoever delivers the submit).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	/// <summary>The label that shows the text.</summary>
	public UILabel label;

	string mText = "";

	/// <summary>The box's text; it is the label's text when a label is set, so the two stay in step.</summary>
	public string text
	{
		get { return label != null ? label.text : mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}
}
