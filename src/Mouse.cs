using UnityEngine;

/// <summary>
/// The mouse or the cat on the board.
/// </summary>
public class Mouse
{
	private GameObject mouse;

	/// <summary>
	/// Places the animal at world (x, y).
	/// </summary>
	public Mouse(float x, float y, GameObject animal)
	{
		mouse = animal;
		mouse.transform.position = new Vector3(x, y, mouse.transform.position.z);
	}

	public GameObject getMouse()
	{
		return mouse;
	}

	public void setMouse(GameObject animal)
	{
		mouse = animal;
	}

	/// <summary>
	/// Walks the animal to world (x, y) in 0.5 s, within the 0.55 s after which the coroutine
	/// named method, started here on the game, switches the walk off and frees the swipes.
	/// </summary>
	public void setTranformPosition(float x, float y, string method)
	{
		TweenPosition walk = mouse.GetComponent<TweenPosition>();
		walk.from = mouse.transform.localPosition;
		walk.to = walk.from + new Vector3(x, y, mouse.transform.position.z) - mouse.transform.position;
		walk.duration = 0.5f;
		walk.ResetToBeginning();
		walk.PlayForward();
		GameProcess.getInstance().StartCoroutine(method);
	}
}
