// Stands in for NGUI's UISprite: an atlas image widget; here it keeps the sprite's name (nothing is drawn).
public class UISprite : UIWidget
{
	public string spriteName { get; set; }
}
