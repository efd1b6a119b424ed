// The engine's part of one round, on the stand-ins of stubs/: builds in code the scene objects
// that GameProcess expects (no engine scene file, no art: a sprite is its name), sets the round as
// the menu would, delivers swipes and button presses, runs frames, and prints the screen as text
// (the renderer's part).
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Scene
{
	public GameProcess game;
	GameObject[][] cells = new GameObject[3][];
	float[] spacing = { 140, 140, 115 };

	/// <summary>
	/// Starts a round: map 0 and up a numbered level with its cells and star requirements (the
	/// two lines of a level file), -2 endless and -3 the cake round, which need none. The game
	/// object is wired while inactive and then activated, so that OnEnable starts the round.
	/// </summary>
	public static Scene start(int map, string cellLine, string starLine)
	{
		Engine.reset();
		GameControl.mapChosse = map;
		if (cellLine != null) {
			GameControl.dataList = new ArrayList();
			foreach (string cell in cellLine.Split(','))
				GameControl.dataList.Add(int.Parse(cell));
			GameControl.starList = new ArrayList(starLine.Split(','));
		}
		Scene scene = new Scene();
		scene.build();
		scene.game.gameObject.SetActive(true);
		Engine.run(1.5f);
		return scene;
	}

	static GameObject make(string name, GameObject parent, bool active = true)
	{
		GameObject made = new GameObject(name);
		if (parent != null)
			made.transform.parent = parent.transform;
		made.SetActive(active);
		return made;
	}

	static UILabel label(string name, GameObject parent)
	{
		return make(name, parent).AddComponent<UILabel>();
	}

	static T tween<T>(GameObject owner, UITweener.Style style, float duration) where T : UITweener, new()
	{
		T added = owner.AddComponent<T>();
		added.enabled = false;
		added.style = style;
		added.duration = duration;
		return added;
	}

	static GameObject boxPrefab(string name, GameObject parent)
	{
		GameObject box = make(name, parent);
		box.AddComponent<UISprite>();
		tween<TweenPosition>(box, UITweener.Style.Once, 0.1f);
		TweenScale pop = tween<TweenScale>(box, UITweener.Style.Once, 0.2f);
		pop.from = new Vector3(1.2f, 1.2f, 1);
		pop.to = new Vector3(1, 1, 1);
		tween<TweenRotation>(box, UITweener.Style.PingPong, 0.1f);
		make("Child", box, false).AddComponent<UISprite>();
		return box;
	}

	void build()
	{
		GameObject root = make("Game", null, false);
		game = root.AddComponent<GameProcess>();
		root.AddComponent<AudioSource>();
		game.mouseControl = animal("CrazyMice", root);
		game.catControl = animal("CrazyCat", root);

		GameObject[] modes = new GameObject[3];
		game.parent = new GameObject[3];
		for (int k = 0; k < 3; k++) {
			int n = k + 4;
			modes[k] = make("Mode" + n, null, false);
			cells[k] = new GameObject[n * n];
			for (int c = 0; c < n * n; c++) {
				cells[k][c] = make("Cell" + c, modes[k]);
				cells[k][c].transform.localPosition = new Vector3((c % n - (n - 1) / 2f) * spacing[k], ((n - 1) / 2f - c / n) * spacing[k], 0);
			}
			game.parent[k] = make("Tiles", modes[k]);
		}
		game.mode4 = modes[0];
		game.mode5 = modes[1];
		game.mode6 = modes[2];
		game.valueForegrouneBoxX4 = cells[0];
		game.valueForegrouneBoxX5 = cells[1];
		game.valueForegrouneBoxX6 = cells[2];

		// Prefabs stand under an inactive holder: they stay out of the frame loop, and their
		// clones, which have no parent, are active.
		GameObject prefabs = make("Prefabs", null, false);
		game.boxPrefabs = boxPrefab("Box", prefabs);
		game.itemBoxPrefabs = boxPrefab("ItemBox", prefabs);
		game.holeLock = make("HoleLock", prefabs);
		game.holeLock.AddComponent<UISlider>();
		game.target = make("Target", prefabs);
		game.target.AddComponent<UIButton>();
		game.target.AddComponent<UISprite>();
		game.starParticle = make("StarParticle", prefabs);
		game.hammer = make("Hammer", prefabs);
		game.boom = make("Boom", prefabs);
		game.fight = make("Fight", prefabs);
		game.trap = make("Trap", prefabs);

		game.dialogObject = make("DialogResult", null, false);
		GameObject bag = make("Bag", game.dialogObject);
		bag.AddComponent<TweenAlpha>();
		make("BtnReplay", bag);
		make("Result", bag).AddComponent<UISprite>();
		make("BtnNext", bag);
		make("Child", make("HighScore", bag));
		game.star = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			game.star[i] = make("Star" + i, bag, false);
			game.star[i].AddComponent<UISprite>();
		}
		game.lbScoreDialog = label("Score", bag);
		game.lbHighScoreDialog = label("HighScore", bag);
		game.mouseResult = make("MouseResult", null, false);
		game.mouseResult.AddComponent<Animator>();

		game.dialogPause = make("DialogPause", null, false);
		bag = make("Bag", game.dialogPause);
		bag.AddComponent<TweenAlpha>();
		make("BtnReplay", bag);
		game.dialogDescript = make("DialogDescript", null, false);
		bag = make("Bag", game.dialogDescript);
		for (int i = 1; i <= 5; i++) {
			GameObject star = make("Star" + i, bag);
			label("Child", star);
			make("Check", star, false);
		}
		game.DialogBonus = make("DialogBonus", null, false);
		game.hammerBonus = bonus("HammerBonus");
		game.boomBonus = bonus("BoomBonus");
		game.keyBonus = bonus("KeyBonus");
		game.helpGame = make("Help", null, false);
		game.mainMenu = make("MainMenu", null, false);
		game.continueButton = make("Continue", null, false);

		game.labelMonneey = make("Money", null);
		game.labelMonneey.AddComponent<UILabel>();
		GameObject addMoney = make("AddMonney", game.labelMonneey, false);
		addMoney.AddComponent<TweenAlpha>();
		addMoney.AddComponent<TweenPosition>();
		game.lbAddScore = make("AddScore", null, false);
		game.lbAddScore.AddComponent<UILabel>();
		tween<TweenPosition>(game.lbAddScore, UITweener.Style.Once, 0.5f);
		tween<TweenAlpha>(game.lbAddScore, UITweener.Style.Once, 0.5f);
		game.countItem = new GameObject[3];
		for (int i = 0; i < 3; i++)
			game.countItem[i] = label("Count" + i, null).gameObject;
		game.lbScore = label("Score", null);
		game.lbHighScore = label("HighScore", null);
		game.lbLevel = label("Level", null);
		game.sliderTime = make("Time", null, false).AddComponent<UISlider>();
		game.UIBackground = make("Background", null).AddComponent<UISprite>();
		game.camera = make("Camera", null);
		tween<TweenPosition>(game.camera, UITweener.Style.PingPong, 0.05f);
		game.practicleCamera = make("Particles", null);
	}

	static GameObject animal(string name, GameObject root)
	{
		GameObject made = make(name, root, false);
		made.AddComponent<Animator>();
		tween<TweenPosition>(made, UITweener.Style.Once, 0.5f);
		return made;
	}

	GameObject bonus(string name)
	{
		GameObject made = make(name, game.DialogBonus);
		tween<TweenPosition>(made, UITweener.Style.Once, 1);
		make("Child", made, false).AddComponent<UISprite>();
		return made;
	}

	/// <summary>
	/// One command, then 1.5 s of frames: up, down, left or right (a swipe, as FingerGestures
	/// delivers it), press NAME (a button's message to the game), target CELL (a click on the
	/// bomb or hammer target on that cell, row * size + column), or wait SECONDS (frames for that
	/// long instead).
	/// </summary>
	public void command(string line)
	{
		string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float seconds = 1.5f;
		switch (word[0]) {
		case "up":
		case "down":
		case "left":
		case "right":
			game.Emit(Enum.Parse<FingerGestures.SwipeDirection>(word[0], true), 1000);
			break;
		case "press":
			game.gameObject.SendMessage(word[1]);
			break;
		case "target":
			Transform target = tiles().FindChild(word[1]);
			if (target == null || target.GetComponent<UIButton>() == null)
				throw new ArgumentException("no target on cell " + word[1]);
			target.gameObject.SendMessage("OnClick");
			break;
		case "wait":
			seconds = float.Parse(word[1], CultureInfo.InvariantCulture);
			break;
		default:
			throw new ArgumentException("unknown command: " + line);
		}
		Engine.run(seconds);
	}

	int mode()
	{
		return game.mode4.activeSelf ? 0 : game.mode5.activeSelf ? 1 : game.mode6.activeSelf ? 2 : -1;
	}

	Transform tiles()
	{
		return game.parent[Math.Max(mode(), 0)].transform;
	}

	bool on(int k, int cell, Vector3 position)
	{
		Vector3 at = cells[k][cell].transform.position;
		return Math.Abs(at.x - position.x) < spacing[k] / 2 && Math.Abs(at.y - position.y) < spacing[k] / 2;
	}

	/// <summary>
	/// What a cell shows: M the mouse, C the cat, the sprite of the tile on it, . when empty, #
	/// when the cell is hidden; @ marks a target on it and +lock a lock that still shows.
	/// </summary>
	string show(int k, int cell)
	{
		if (!cells[k][cell].activeSelf)
			return "#";
		string shown = "";
		if (game.mouseControl.activeInHierarchy && on(k, cell, game.mouseControl.transform.position))
			shown = "M";
		if (game.catControl.activeInHierarchy && on(k, cell, game.catControl.transform.position))
			shown += "C";
		string marks = "";
		foreach (Transform box in tiles()) {
			if (!on(k, cell, box.position))
				continue;
			if (box.GetComponent<UIButton>() != null)
				marks = "@";
			else if (shown == "" && box.GetComponent<UISprite>().spriteName != "")
				shown = box.GetComponent<UISprite>().spriteName;
			Transform holeLock = box.FindChild("HoleLock(Clone)");
			if (holeLock != null && holeLock.GetComponent<UISlider>().value > 0.05f)
				shown += "+lock";
		}
		return (shown == "" ? "." : shown) + marks;
	}

	static string text(GameObject shown)
	{
		return shown.GetComponent<UILabel>().text;
	}

	/// <summary>
	/// The labels, the board one row a line, then one line for each dialog that shows.
	/// </summary>
	public string screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("level " + game.lbLevel.text + "  score " + game.lbScore.text + "  high " + game.lbHighScore.text + "  coins " + text(game.labelMonneey) + (game.lbAddScore.activeSelf ? "  " + text(game.lbAddScore) : ""));
		s.AppendLine("bomb " + text(game.countItem[0]) + "  hammer " + text(game.countItem[1]) + "  key " + text(game.countItem[2]));
		int k = mode();
		for (int row = 0; k >= 0 && row < k + 4; row++) {
			for (int column = 0; column < k + 4; column++)
				s.Append(show(k, row * (k + 4) + column).PadRight(10));
			s.AppendLine();
		}
		if (game.dialogDescript.activeSelf) {
			s.Append("description:");
			for (int i = 1; i <= 5; i++) {
				Transform star = game.dialogDescript.transform.FindChild("Bag").FindChild("Star" + i);
				s.Append((i > 1 ? " |" : "") + (star.FindChild("Check").gameObject.activeSelf ? " [x] " : " [ ] ") + star.FindChild("Child").GetComponent<UILabel>().text);
			}
			s.AppendLine();
		}
		if (game.DialogBonus.activeSelf)
			s.AppendLine("bonus: a bomb, a hammer and a key");
		if (game.dialogPause.activeSelf)
			s.AppendLine("pause" + (game.dialogPause.transform.FindChild("Bag").FindChild("BtnReplay").gameObject.activeSelf ? ": replay" : ""));
		if (game.dialogObject.activeSelf) {
			Transform bag = game.dialogObject.transform.FindChild("Bag");
			s.Append("result " + bag.FindChild("Result").GetComponent<UISprite>().spriteName + "  score " + game.lbScoreDialog.text + "  high " + game.lbHighScoreDialog.text + "  stars");
			foreach (GameObject star in game.star)
				s.Append(star.activeSelf ? " " + star.GetComponent<UISprite>().spriteName : "");
			foreach (string button in new[] { "BtnNext", "BtnReplay" })
				s.Append(bag.FindChild(button).gameObject.activeSelf ? "  " + button : "");
			s.Append(bag.FindChild("HighScore").FindChild("Child").gameObject.activeSelf ? "  new high score" : "");
			foreach (string animation in new[] { "win", "cry", "injury", "glue" })
				s.Append(game.mouseResult.activeSelf && game.mouseResult.GetComponent<Animator>().GetBool(animation) ? "  mouse " + animation : "");
			s.AppendLine();
		}
		if (game.sliderTime.gameObject.activeSelf)
			s.AppendLine("countdown " + game.sliderTime.value.ToString("0.00", CultureInfo.InvariantCulture));
		if (game.helpGame.activeSelf)
			s.AppendLine("help");
		if (Application.loadedLevel >= 0)
			s.AppendLine("scene " + Application.loadedLevel + " asked for");
		return s.ToString();
	}
}
