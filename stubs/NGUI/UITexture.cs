// Stand-in for NGUI's UITexture (UI toolkit; written from the game's calls, not NGUI's code).
public class UITexture : UIWidget
{
}
