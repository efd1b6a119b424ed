using UnityEngine;

/// <summary>
/// One tile or item on the board.
/// </summary>
public class BoxItem
{
	private GameObject box;

	/// <summary>
	/// Places the box at local (x, y); i and j are its row and column.
	/// </summary>
	public BoxItem(float x, float y, GameObject box, int i, int j)
	{
		this.box = box;
		box.transform.localPosition = new Vector3(x, y, box.transform.localPosition.z);
	}

	public GameObject getBox()
	{
		return box;
	}

	/// <summary>
	/// Shows the value: its number for a tile, the item's name for an item, nothing for 0.
	/// </summary>
	public void setStateBox(int value)
	{
		box.GetComponent<UISprite>().spriteName = value > 0 ? "" + value : value == 0 ? "" : itemName(value);
	}

	/// <summary>
	/// A locked goal shows as the goal; its lock is an overlay of its own.
	/// </summary>
	static string itemName(int value)
	{
		switch (value) {
		case Contants.TRAP: return "trap";
		case Contants.WOOD: return "wood";
		case Contants.GIFT: return "gift";
		case Contants.CANDY: return "candy";
		case Contants.CAKE1: return "cake1";
		case Contants.CAKE2: return "cake2";
		case Contants.GLUE: return "glue";
		case Contants.BOOM: return "boom";
		case Contants.HAMMER: return "hammer";
		case Contants.KEY: return "key";
		case Contants.COIN: return "coin";
		case Contants.FINAL:
		case Contants.FINALLOCK: return "goal";
		}
		return "item" + (-value);
	}

	/// <summary>
	/// Slides the box to local (x, y) over time seconds.
	/// </summary>
	public void setTranformPosition(float x, float y, float time)
	{
		TweenPosition slide = box.GetComponent<TweenPosition>();
		slide.from = box.transform.localPosition;
		slide.to = new Vector3(x, y, slide.from.z);
		slide.duration = time;
		slide.ResetToBeginning();
		slide.PlayForward();
	}

	/// <summary>
	/// Plays the box's scale tween once: the pop of a merged tile.
	/// </summary>
	public void animMation()
	{
		TweenScale pop = box.GetComponent<TweenScale>();
		pop.ResetToBeginning();
		pop.PlayForward();
	}
}
