// Stand-in for NGUI's UIGrid (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Cells per row; 0 puts every child in one row.
    public int maxPerLine;
    // Lays the children out at the next Update.
    public bool repositionNow;

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Places the active children in rows from the top left, in child order.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform.Children)
        {
            if (child.gameObject.activeSelf)
            {
                int column = maxPerLine > 0 ? i % maxPerLine : i;
                int row = maxPerLine > 0 ? i / maxPerLine : 0;
                child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
                i++;
            }
        }
    }
}
