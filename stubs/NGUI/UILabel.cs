// Stand-in for NGUI's UILabel (UI toolkit; written from the game's calls, not NGUI's code).
public class UILabel : UIWidget
{
    public string text = "";
}
