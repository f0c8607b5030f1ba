/*
 * A base class for list rows. Assigning data calls onSetData, which by default calls refreshView
 * for subclasses to fill in. Pointer down, up and click events are forwarded to overridable hooks.
 * A click asks the nearest SimpleVList above the row to select it, and the list then calls
 * onSelect or onDisSelect on its rows.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// A row of a list: setting data shows it; a click selects it in its list.
public class ARender : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	/// <summary>
	/// SimpleVList sets this to the row's index in its data, before it assigns the data.
	/// </summary>
	public int renderOrder;
	private object _data;

	public object data
	{
		get { return _data; }
		set
		{
			_data = value;
			onSetData();
		}
	}

	protected virtual void onSetData()
	{
		refreshView();
	}

	protected virtual void refreshView()
	{
	}

	public virtual void onClickRender()
	{
		SimpleVList list = GetComponentInParent<SimpleVList>();
		// A row that is not under a SimpleVList ignores the click.
		if (list != null)
		{
			list.select(this);
		}
	}

	public virtual void onSelect()
	{
	}

	public virtual void onDisSelect()
	{
	}

	protected virtual void onMouseDown()
	{
	}

	protected virtual void onMouseUp()
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		onMouseDown();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		onMouseUp();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		onClickRender();
	}
}
