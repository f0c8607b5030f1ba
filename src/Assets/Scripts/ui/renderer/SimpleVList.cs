/*
 * Rows are kept in _renders and reused. refresh first destroys extra rows from the end, clearing
 * the selection if the selected row was one of them. It then creates any missing rows, stacked
 * downward by the prefab's height. Finally it reassigns renderOrder and data on every row, so
 * reused rows redraw as well. A clicked ARender calls select, which tracks the one selected row.
 */
using System.Collections.Generic;
using UnityEngine;

// A vertical list: one row made from renderPrefab for each item of dataProvider; null clears it.
public class SimpleVList : MonoBehaviour
{
	public GameObject renderPrefab;
	private List<object> _dataProvider;
	private List<ARender> _renders = new List<ARender>();
	private ARender _selected;

	void Awake()
	{
		// A template placed inside the list is hidden so it does not show as an extra row; each
		// clone is activated when it is made.
		if (renderPrefab != null && renderPrefab.transform.parent == transform)
		{
			renderPrefab.SetActive(false);
		}
	}

	public List<object> dataProvider
	{
		get { return _dataProvider; }
		set
		{
			_dataProvider = value;
			refresh();
		}
	}

	private void refresh()
	{
		int n = _dataProvider == null ? 0 : _dataProvider.Count;
		while (_renders.Count > n)
		{
			ARender r = _renders[_renders.Count - 1];
			_renders.RemoveAt(_renders.Count - 1);
			if (r == _selected)
			{
				_selected = null;
			}
			// The row is deactivated first so it disappears this frame, since Destroy only
			// completes at the end of the frame.
			r.gameObject.SetActive(false);
			Destroy(r.gameObject);
		}
		// Row height comes from the prefab's sizeDelta, and is 0 without a RectTransform, which
		// stacks every row at one spot. With h = 80, row 2 sits at y = -160.
		float h = getRenderSize().y;
		for (int i = 0; i < n; i++)
		{
			if (i == _renders.Count)
			{
				GameObject go = Instantiate(renderPrefab, transform);
				go.SetActive(true);
				// A position is set only when a row is created, so reused rows keep their place.
				go.transform.localPosition = new Vector3(0, -i * h, 0);
				ARender r = go.GetComponent<ARender>();
				_renders.Add(r != null ? r : go.AddComponent<ARender>());
			}
			_renders[i].renderOrder = i;
			_renders[i].data = _dataProvider[i];
		}
	}

	public void select(ARender render)
	{
		// Selecting the current row again does nothing; otherwise the old row is deselected before
		// the new one is told.
		if (_selected == render)
		{
			return;
		}
		if (_selected != null)
		{
			_selected.onDisSelect();
		}
		_selected = render;
		render.onSelect();
	}

	public int getRenderNum()
	{
		return _renders.Count;
	}

	public ARender getRender(int index)
	{
		// index must be below getRenderNum(), or the List indexer throws.
		return _renders[index];
	}

	public Vector2 getRenderSize()
	{
		RectTransform rt = renderPrefab == null ? null : renderPrefab.GetComponent<RectTransform>();
		return rt != null ? rt.sizeDelta : Vector2.zero;
	}

	public Vector2 getRenderPos(int index)
	{
		Vector3 p = _renders[index].transform.localPosition;
		return new Vector2(p.x, p.y);
	}
}
