using UnityEngine;

/// <summary>
/// The codes of the board's items, the countdown, and the player's saved state.
/// </summary>
public class Contants
{
	// In level data -1 is the mouse, -999 the cat and -1000 a hole in the board. Every code from
	// -3 to -26 but WOOD, GIFT and GLUE is a collectible; -8 to -26 are plain ones.
	public const int TRAP = -2;
	public const int WOOD = -3;
	public const int GIFT = -4;
	public const int CANDY = -5;
	public const int CAKE1 = -6;
	public const int CAKE2 = -7;
	public const int GLUE = -16;
	public const int BOOM = -27;
	public const int HAMMER = -28;
	public const int KEY = -29;
	public const int COIN = -30;
	public const int FINAL = -31;
	public const int FINALLOCK = -32;

	/// <summary>
	/// The seconds of the out-of-moves countdown.
	/// </summary>
	public static float time;

	public int getCoint()
	{
		return PlayerPrefs.GetInt("Coint");
	}

	public void addCoint(UILabel label, int n)
	{
		PlayerPrefs.SetInt("Coint", getCoint() + n);
		label.text = "" + getCoint();
	}

	public int getItem(int code)
	{
		return PlayerPrefs.GetInt("Item" + code);
	}

	public void addItem(int code)
	{
		setItem(getItem(code) + 1, code);
	}

	public void setItem(int count, int code)
	{
		PlayerPrefs.SetInt("Item" + code, count);
	}

	/// <summary>
	/// "" before any win, else "n_m": n of the first three stars, m 5 for the fourth, 4 for the
	/// fifth, 6 for both and 0 for neither.
	/// </summary>
	public string getStarValue(int map)
	{
		return PlayerPrefs.GetString("Star" + map);
	}

	/// <summary>
	/// Keeps the stars earned before: the larger n, and the fourth and fifth stars from either.
	/// </summary>
	public void saveStar(int map, int n, int m)
	{
		string before = getStarValue(map);
		if (before != string.Empty) {
			string[] value = before.Split('_');
			int m0 = int.Parse(value[1]);
			n = System.Math.Max(n, int.Parse(value[0]));
			bool fourth = m == 5 || m == 6 || m0 == 5 || m0 == 6;
			bool fifth = m == 4 || m == 6 || m0 == 4 || m0 == 6;
			m = fourth && fifth ? 6 : fourth ? 5 : fifth ? 4 : 0;
		}
		PlayerPrefs.SetString("Star" + map, n + "_" + m);
	}

	/// <summary>
	/// Adds n to the saved count of that collectible.
	/// </summary>
	public void setArchiment(int code, int n)
	{
		PlayerPrefs.SetInt("Archiment" + code, PlayerPrefs.GetInt("Archiment" + code) + n);
	}

	/// <summary>
	/// The label of one star requirement "kind-b-c", naming the number that the game compares.
	/// </summary>
	public string getRequire(int kind, int b, int c)
	{
		switch (kind) {
		case 0:
			return c == 0 ? "Reach the goal" : "Score " + c;
		case 1:
			return "Collect " + b + " coins";
		case 2:
			return "Make " + c + " " + b + " times";
		case 3:
			return "Open " + b + " gifts";
		case 4:
			return "Take " + c + " steps";
		case 5:
			return "Play " + b + " seconds";
		case 6:
			return "Beat the cat";
		}
		return "";
	}

	public static int randomGift()
	{
		int[] gifts = { BOOM, HAMMER, KEY, COIN };
		return gifts[Random.Range(0, gifts.Length)];
	}

	/// <summary>
	/// The merged value, but about one merge in ten a coin or a gift instead.
	/// </summary>
	public static int generateItem(int value)
	{
		switch (Random.Range(0, 20)) {
		case 0:
			return COIN;
		case 1:
			return GIFT;
		}
		return value;
	}

	/// <summary>
	/// The merged value, but about one merge in ten a coin instead.
	/// </summary>
	public static int generateItemModeEatCake(int value)
	{
		return Random.Range(0, 10) == 0 ? COIN : value;
	}
}
