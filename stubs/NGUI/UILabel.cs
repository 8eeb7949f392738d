// Stands in for NGUI's UILabel: a text widget; here it keeps the text (nothing is drawn).
public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
