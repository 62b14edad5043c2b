using UnityEngine;

// The grid of GUIRRItems of one RRItemType; shows its empty note while the grid holds none.
public class GUIRRItemCollection : MonoBehaviour
{
	public Transform itemGrid;
	public GameObject emptyNote;

	public void UpdateCollection()
	{
		emptyNote.SetActive(itemGrid.childCount == 0);
	}
}
