/*
 * Builds a scrolling list of file entries from a string array, stacks them vertically by a fixed
 * spacing and hides entries outside the view box given by size. The scrollbar drives the list
 * through OnScroll, which moves the top position and re-runs the layout. Selection is kept here so
 * only one entry is highlighted, and the chosen entry is read back through SelectedItem.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FileList : MonoBehaviour 
{
	public Scrollbar scrollbar;

	public GameObject listItemPrefab;
	public GameObject items;
	public float spacing = -1.2f;

	public Vector3 size;

	private List<FileListItem> listItems = new List<FileListItem>();

	private float top;
	private float height;

	private FileListItem selectedItem;

	public virtual void Start()
	{
		scrollbar.Register(OnScroll);
	}

	public virtual void OnDestroy()
	{
		scrollbar.Unregister(OnScroll);
	}

	public virtual void LoadFiles(string[] sequences)
	{ 
		// Old entries are destroyed first so a reload never appends to a previous list.
		Clear();

		// instantiate sequences and inject text
		foreach (string file in sequences)
		{
			GameObject go = (GameObject)Instantiate(listItemPrefab, items.transform.position, items.transform.rotation); 
			go.transform.parent = items.transform; // nest the item
			FileListItem listItem = go.GetComponent<FileListItem>();
			listItem.Init(file);
			listItems.Add(listItem); // add it to the list 
		}

		ArrangeListItems();
	}

	public virtual void OnScroll(float position)
	{
		// Uses height from the last layout; with 10 items at -1.2 height is -12, and with size.y
		// -5 a full scroll gives top 7.
		top = Mathf.Lerp(0, -(height - size.y), position);
		ArrangeListItems();
	}

	public virtual void ArrangeListItems()
	{
		float offset = top;
		// Spacing is negative by default, so height is negative and items run downward from top.
		height = listItems.Count * spacing;
		// arrange items in list
		foreach (FileListItem item in listItems)
		{
			Vector3 position = item.transform.localPosition;
			position.y = offset;
			item.transform.localPosition = position;

			// The offset is advanced before the test, so each item is checked at the point where
			// the next one begins.
			offset += spacing;

			// test bounds
			item.Show(offset <= 0 && offset >= size.y);
		}
	}

	public virtual void SelectListItem(FileListItem selectedListItem)
	{
		foreach (FileListItem item in listItems)
		{
			if (item == selectedListItem)
			{
				item.Select(true);
			}
			else
			{
				item.Select(false);
			}
		}
		selectedItem = selectedListItem;
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(size / 2, size);
	}

	public virtual void Clear()
	{
		foreach (FileListItem item in listItems)
		{
			Destroy(item.gameObject);
		}

		listItems.Clear();
	}

	public virtual FileListItem SelectedItem
	{
		get { return selectedItem; }
	}
}
