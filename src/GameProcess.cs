/*
 * Runs one round of a 2048-style sliding-tile board on which a mouse, and on some boards a cat,
 * walks among numbered tiles and item cells. OnEnable either prepares a numbered level from
 * GameControl.dataList and shows its goal dialog, or builds a random special board and starts play
 * at once; init then fills three parallel grids: valueBox for cell contents, valuePositionMouse
 * for animal markers and boxControl for tile objects. Each swipe goes from Emit to valueAnimalRun,
 * which asks checkAnimalRun whether each animal can step, slides every row or column in its own
 * coroutine, and then moves the animals through mouseRun. When all line coroutines have finished,
 * generateNumber spawns a tile and flags a full board. Update turns the flags set along the way
 * into a countdown, a win or lose dialog, and star results built from the round's counters.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameProcess : MonoBehaviour
{
	
	public GameObject camera;
	public UISprite UIBackground;

	public AudioClip boomClip, thunderClip, generateClip;
	private GameObject bi;
	/// <summary>
	/// Side length of the square board, shared as a static. init sets it to the square root of the
	/// foreground cell count, so a 25-cell layout gives 5. Every row and column index in this class
	/// is derived from it.
	/// </summary>
	[HideInInspector]
	public static int totalBox = 4;
	public GameObject[] countItem, item, star;
	public GameObject starParticle;
	public UISlider sliderTime;
	public GameObject labelMonneey;
	public GameObject practicleCamera;
	public GameObject hammer, boom, fight, trap, target;
	private GameObject effectObject;
	
	public GameObject mouseControl, catControl;
	
	private Animator mouseAnim, catAnim;
	/// <summary>
	/// Static gate on swipes. mouseRun clears it when an animal starts a step, and stopRunMouse or
	/// stopRunCat set it back after 0.55 seconds, so Emit and slideBox ignore input while a step
	/// animation runs.
	/// </summary>
	[HideInInspector]
	public static bool isCheckMouseMove = true;
	private Mouse crazyMice, crazyCat;
	/// <summary>
	/// Animal positions are flat cell indices, row * totalBox + column; currentEnemyPos is -1 when
	/// the board has no cat. countTurn counts the row or column coroutines that have finished for
	/// the current slide.
	/// </summary>
	private int currentPos, currentEnemyPos, countTurn;
	private bool check2048 = false;
	/// <summary>
	/// Tile objects parallel to valueBox; a slot is null when its cell is empty. swapBox moves a
	/// slot together with its value, and the slot is cleared whenever a tile is destroyed or flung
	/// away.
	/// </summary>
	private BoxItem[,] boxControl;
	public AudioClip loseClip, winClip, trapClip, glueClip;
	
	/// <summary>
	/// Indexed by the number of cells a tile slides, minus one, and passed to setTranformPosition.
	/// A tile sliding three cells gets 0.16, and a merging tile always uses the last entry, 0.3.
	/// </summary>
	private float[] velocity = new float[] { 0.08f, 0.12f, 0.16f, 0.2f, 0.24f, 0.3f };
	/// <summary>
	/// The slide coroutines read index 2, which is 0, so each tile step yields until a later frame
	/// instead of waiting a fixed time.
	/// </summary>
	private float[] valueDelay = new float[] { 0.03f, 1, 0 };
	/// <summary>
	/// In valueBox, positive numbers are tiles, 0 is empty, -1000 is a hidden cell and other
	/// negatives are item codes from Contants. In valuePositionMouse, -1 marks a cell where an
	/// animal stands or has reserved its next cell, and 0 marks any other cell; slides and spawns
	/// treat a negative marker as occupied.
	/// </summary>
	private int[,] valueBox, valuePositionMouse;
	private bool checkGen, checkLose, checkGenerate = true, isLose, isCheck, isCheckPosition;
	/// <summary>
	/// Scratch list of free cell indices, filled and then cleared within each generateNumber call.
	/// </summary>
	ArrayList valueNULL = new ArrayList();
	public static bool isHaveCat = false;
	private bool isHaveStarCat = false;
	private bool isHoleLock, isCheckUnLock;
	private Contants constants = new Contants();
	private int posXLock, posYLock;
	private int checkMouseRunGame;
	private float timeCount, timeStar;
	private float xPositionAfter, yPositionAfter;
	
	private float xPositionBefore, yPositionBefore;
	private int totalScoreTurn;
	private int countGenerateCake;
	private int statePosition;
	
	/// <summary>
	/// LOSE keeps its default of 0 and WIN is 1. isResult holds one of them, and on numbered levels
	/// Update reads it to choose which dialog to show.
	/// </summary>
	private  int LOSE, WIN = 1, isResult;
	private Sound soundManager;
	public GameObject boxPrefabs, itemBoxPrefabs;
	public GameObject[] parent;
	private GameObject boxParent;
	private GameObject[] box;
	public GameObject [] valueForegrouneBoxX4;
	public GameObject [] valueForegrouneBoxX5;
	public GameObject [] valueForegrouneBoxX6;
	public GameObject mode4, mode5, mode6;
	/// <summary>
	/// Set to the most recently enabled component in OnEnable; getInstance returns it, or null
	/// before any OnEnable has run.
	/// </summary>
	private static GameProcess INSTANCE;
	
	public GameObject mainMenu;
	public GameObject helpGame;
	public GameObject dialogObject;
	public GameObject continueButton;
	public GameObject holeLock;
	public GameObject hammerBonus, boomBonus, keyBonus;
	public GameObject lbAddScore;
	public GameObject dialogPause;
	public GameObject DialogBonus, dialogDescript;
	public GameObject mouseResult;
	public UILabel lbScoreDialog, lbHighScoreDialog;
	public UILabel lbLevel;
	/// <summary>
	/// Maps each tile value made by a merge to the number of times it was made this round; star
	/// goals of kind 2 compare against it.
	/// </summary>
	Hashtable countImport = new Hashtable();
	private Animator animMouseResult;
	private bool isEatCake, checkTime;
	private float valueHoleLock;

	public UILabel lbScore;
	public UILabel lbHighScore;
	/// <summary>
	/// Per-round counters for star goals: coins picked up, gifts opened and animal steps taken.
	/// </summary>
	private int countLoot, countOpen, countMouseTurn;
	private bool isMouseRunGenerate;
	ArrayList arrBoom = new ArrayList();
	private bool isBoom;
	/// <summary>
	/// Guards for the achievement checks after merges; each check runs only while its matching
	/// entry is 0.
	/// </summary>
	int[] arch = new int[14];
	
	void Awake()
	{
		
		
	}
	/// <summary>
	/// Static accessor for the GameProcess that was last enabled.
	/// </summary>
	public static GameProcess getInstance(){
		return INSTANCE;
	}
	void Start()
	{
		
		
	}
	
	
	
	/// <summary>
	/// Runs each time the object is enabled. A negative mapChosse selects a special mode, which
	/// builds a random 5x5 board and starts play at once. A value of 0 or more selects a numbered
	/// level whose layout is already in GameControl.dataList and first shows its goal dialog. The
	/// item counters are refreshed in both cases.
	/// </summary>
	void OnEnable()
	{
		soundManager = new Sound();
		INSTANCE = this;
		check2048 = false;
		if (GameControl.mapChosse >= 0) {
			initBox ();
			showDescription();
		} else {
			
			mouseResult.SetActive(false);
			// -2 is labelled EndLess; every other negative value is labelled EatCake.
			if(GameControl.mapChosse==-2)
				lbLevel.text = "EndLess";
			else
				lbLevel.text = "EatCake";
			labelMonneey.GetComponent<UILabel>().text=""+constants.getCoint();
			lbHighScore.text = ""+PlayerPrefs.GetInt("high"+GameControl.mapChosse);
			initBoxSpecial ();
			
			playGame();
		}
		animMouseResult= mouseResult.GetComponent<Animator>();
		
		// Labels 0, 1 and 2 show the boom, hammer and key stock; addItem and the item handlers use
		// the same indices.
		countItem[0].GetComponent<UILabel>().text = "" + constants.getItem(Contants.BOOM);
		countItem[1].GetComponent<UILabel>().text = "" + constants.getItem(Contants.HAMMER);
		countItem[2].GetComponent<UILabel>().text = "" + constants.getItem(Contants.KEY);
		
		
	}
	/// <summary>
	/// Fills the goal dialog. Each of the five rows gets its text from getRequire, using the three
	/// dash-separated fields of the matching starList entry, and starts unchecked. The saved result
	/// for this level then re-checks the rows already earned.
	/// </summary>
	void showDescription(){
		for (int i=0;i<5;i++){
			dialogDescript.transform.FindChild("Bag").transform.FindChild("Star"+(i+1)).FindChild("Child").GetComponent<UILabel>().text="" +
				constants.getRequire(int.Parse(((string)GameControl.starList[i]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[0]),
                                     int.Parse(((string)GameControl.starList[i]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[1]),
                                     int.Parse(((string)GameControl.starList[i]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[2]));
			dialogDescript.transform.FindChild("Bag").transform.FindChild("Star"+(i+1)).FindChild("Check").gameObject.SetActive(false);
		}
		// The saved value has the form count_extra. The first part checks rows Star1 up to that
		// count, and the second part uses the same extra codes as returnStar. For example, "2_6"
		// checks Star1, Star2, Star4 and Star5. An empty string checks nothing.
		string starValue = constants.getStarValue(GameControl.mapChosse);
		Debug.LogError(starValue);
		if (starValue!=string.Empty) {
			for (int i=0;i<int.Parse(starValue.Split(new string[]{"_"},System.StringSplitOptions.RemoveEmptyEntries)[0]);i++){
				dialogDescript.transform.FindChild("Bag").transform.FindChild("Star"+(i+1)).FindChild("Check").gameObject.SetActive(true);
				Debug.LogError("Star"+(i+1));
			}
			int valueExtra = int.Parse(starValue.Split(new string[]{"_"},System.StringSplitOptions.RemoveEmptyEntries)[1]);
			// Extra code 5 means only the fourth goal was met, 4 means only the fifth, and 6 means
			// both.
			if (valueExtra==5){
				dialogDescript.transform.FindChild("Bag").transform.FindChild("Star"+4).FindChild("Check").gameObject.SetActive(true);
				
			}else if (valueExtra==4){
				dialogDescript.transform.FindChild("Bag").transform.FindChild("Star"+5).FindChild("Check").gameObject.SetActive(true);
			}else if (valueExtra==6){
				dialogDescript.transform.FindChild("Bag").transform.FindChild("Star"+4).FindChild("Check").gameObject.SetActive(true);
				dialogDescript.transform.FindChild("Bag").transform.FindChild("Star"+5).FindChild("Check").gameObject.SetActive(true);
			}
		}
		
		
		mouseResult.SetActive(false);
		dialogDescript.SetActive(true);
		// Levels are shown one-based, so mapChosse 0 displays 1.
		lbLevel.text = ""+(GameControl.mapChosse+1);
		labelMonneey.GetComponent<UILabel>().text=""+constants.getCoint();
		lbHighScore.text = ""+PlayerPrefs.GetInt("high"+GameControl.mapChosse);
		
		
	}
	/// <summary>
	/// Starts play on the board prepared by initBox or initBoxSpecial. init must run before the
	/// mouse object is shown, because init creates crazyMice. The cat object is shown only if init
	/// found a cat cell.
	/// </summary>
	void playGame(){
		GameControl.isStartGame = true;
		dialogDescript.SetActive (false);
		init();
		GameControl.isTouch = true;
		crazyMice.getMouse().gameObject.SetActive(true);
		
		if(isHaveCat)
			transform.FindChild("CrazyCat").gameObject.SetActive(true);
	}
	/// <summary>
	/// Hides the result dialog and clears the tiles. removeAllBox must run before isStartGame is
	/// cleared, because it does nothing once that flag is false.
	/// </summary>
	void OnDisable()
	{
		if (dialogObject != null) {
			dialogObject.SetActive(false);
		}
		removeAllBox();
		GameControl.isStartGame = false;
		mode4.SetActive (false);
		mode5.SetActive (false);
		mode6.SetActive (false);
	}
	/// <summary>
	/// Destroys every tile object and nulls its slot, but only while a round is marked as started;
	/// the value grids are left unchanged.
	/// </summary>
	void removeAllBox(){
		if (GameControl.isStartGame) {
			for (int i=0;i<totalBox;i++){
				for (int j=0;j<totalBox;j++){
					if (boxControl[i,j] != null) {
						Destroy(boxControl[i,j].getBox());
						boxControl[i,j] = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts on every init but acts only while the FirstTime preference is not 1, and sets it at
	/// once. It blocks touch, hides the animals and shows the bonus dialog. After 2 seconds it
	/// flies one boom, hammer and key icon and credits each item a second later through addItem.
	/// After 2 more seconds it closes the dialog and restores touch and the animals.
	/// </summary>
	IEnumerator showBonusItem()
	{

		if (PlayerPrefs.GetInt ("FirstTime") != 1) {
			PlayerPrefs.SetInt("FirstTime",1);
			GameControl.isTouch = false;
			DialogBonus.SetActive (true);
			crazyMice.getMouse().SetActive (false);
			if (isHaveCat) {
				crazyCat.getMouse().SetActive (false);
			}
			yield return new WaitForSeconds (2f);
			hammerBonus.transform.FindChild ("Child").GetComponent<UISprite> ().depth = 8;
			hammerBonus.transform.FindChild ("Child").gameObject.SetActive (true);
			hammerBonus.GetComponent<TweenPosition> ().enabled = true;
			StartCoroutine (deleteItem (hammerBonus, 1f));
			boomBonus.transform.FindChild ("Child").GetComponent<UISprite> ().depth = 8;
			boomBonus.transform.FindChild ("Child").gameObject.SetActive (true);
			boomBonus.GetComponent<TweenPosition> ().enabled = true;
			StartCoroutine (deleteItem (boomBonus, 1f));
			keyBonus.transform.FindChild ("Child").GetComponent<UISprite> ().depth = 8;
			keyBonus.transform.FindChild ("Child").gameObject.SetActive (true);
			keyBonus.GetComponent<TweenPosition> ().enabled = true; 
			StartCoroutine (deleteItem (keyBonus, 1f));
			StartCoroutine (addItem (Contants.BOOM, 0));
			StartCoroutine (addItem (Contants.HAMMER, 1));
			StartCoroutine (addItem (Contants.KEY, 2));
			yield return new WaitForSeconds (2f);
			DialogBonus.SetActive (false);
			GameControl.isTouch = true;
			crazyMice.getMouse().SetActive (true);
			if (isHaveCat) {
				crazyCat.getMouse().SetActive (true);
			}
		}
		
		
		
		
		
		
	}

	/// <summary>
	/// Picks the layout for a numbered level from the cell count in dataList. 16 cells use the 4x4
	/// foreground set, 25 use the 5x5 set, and any other count uses the 6x6 set with a smaller 100
	/// by 110 tile prefab. The chosen array decides totalBox in init.
	/// </summary>
	void initBox()
	{
		if (GameControl.dataList.Count == 16) {
			mode4.SetActive (true);
			mode5.SetActive (false);
			mode6.SetActive (false);
			box = valueForegrouneBoxX4;
			boxParent = parent [0];
			boxPrefabs.GetComponent<UISprite> ().width = 124;
			boxPrefabs.GetComponent<UISprite> ().height = 136;
		} else if (GameControl.dataList.Count == 25) {
			mode4.SetActive (false);
			mode5.SetActive (true);
			mode6.SetActive (false);
			box = valueForegrouneBoxX5;	
			boxParent = parent [1];
			boxPrefabs.GetComponent<UISprite> ().width = 124;
			boxPrefabs.GetComponent<UISprite> ().height = 136;
		} else {
			mode4.SetActive (false);
			mode5.SetActive (false);
			mode6.SetActive (true);
			box = valueForegrouneBoxX6;	
			boxParent = parent [2];
			boxPrefabs.GetComponent<UISprite> ().width = 100;
			boxPrefabs.GetComponent<UISprite> ().height = 110;
		}
		
	}

	/// <summary>
	/// Moves a special mode on to a new board. It stops input and the mouse and cat step
	/// coroutines, adds one to this mode's Special counter in PlayerPrefs, clears the tiles, builds
	/// a fresh random board and restarts play.
	/// </summary>
	void nextSpecialGame()
	{
		GameControl.isTouch = false;
		crazyMice.getMouse().SetActive(false);
		crazyMice.getMouse().GetComponent<TweenPosition>().Play(false);
		crazyMice.getMouse().GetComponent<TweenPosition>().enabled=false;
		crazyMice.setMouse(null);
		StopCoroutine("stopRunMouse");
		if (isHaveCat) {
			StopCoroutine("stopRunCat");
		}
		mode4.SetActive(false);
		mode5.SetActive(false);
		mode6.SetActive(false);
		int score = PlayerPrefs.GetInt("Special"+GameControl.mapChosse);
		score++;
		PlayerPrefs.SetInt("Special"+GameControl.mapChosse,score);
		dialogObject.SetActive (false);
		removeAllBox();
		initBoxSpecial();
		playGame();
		
	}
	/// <summary>
	/// Builds a random 5x5 board in dataList: 25 zeros, the mouse code -1 in cell 0, two tiles of 2
	/// and, for mapChosse -3 only, one candy.
	/// </summary>
	void initBoxSpecial(){
		mode4.SetActive (false);
		mode5.SetActive (true);
		mode6.SetActive (false);
		box = valueForegrouneBoxX5;	
		boxParent = parent [1];
		boxPrefabs.GetComponent<UISprite> ().width = 124;
		boxPrefabs.GetComponent<UISprite> ().height = 136;
		GameControl.dataList = new ArrayList();
		for (int i = 0; i < 25; i++) {
			
			GameControl.dataList.Add (0);
		}
		GameControl.dataList [0] = -1;
		// The integer RandomRange excludes its upper bound, so the tiles land in cells 1 to 11 and
		// 13 to 23, and the candy in cells 1 to 23.
		int positionTile1 = UnityEngine.Random.RandomRange (1, 12);
		int positionTile2 = UnityEngine.Random.RandomRange (13, 24);
		// Insert shifts later entries one place right rather than replacing a zero, so the list
		// grows past 25 entries; init reads only the first totalBox * totalBox of them.
		GameControl.dataList.Insert (positionTile1, 2);
		GameControl.dataList.Insert (positionTile2, 2);
		int positionCandy = UnityEngine.Random.RandomRange (1, 24);
		Debug.LogError ("--" + GameControl.mapChosse);
		if (GameControl.mapChosse == -3) {
			// Rolls again until the candy index differs from both tile indices.
			while (true) {
				if (positionCandy != positionTile1 && positionCandy != positionTile2) {
					break;
				}
				positionCandy = UnityEngine.Random.RandomRange (1, 24);
			}
			GameControl.dataList.Insert (positionCandy, Contants.CANDY);
			Debug.LogError ("--" + positionCandy);
		}
		UIBackground.spriteName = "playBg2";
		
	}

	/// <summary>
	/// Resets all per-round state and rebuilds the grids from GameControl.dataList. box must
	/// already be set by initBox or initBoxSpecial, because totalBox is taken from box.Length.
	/// </summary>
	void init()
	{
		
		soundManager.playAudio(audio);
		countImport = new Hashtable();
		camera.GetComponent<TweenPosition>().enabled=false;
		mouseResult.SetActive(false);
		
		timeStar = 0;
		
		catControl.SetActive(false);
		// The win and lose dialogs each add a new TweenScale to mouseResult, so the previous one
		// is removed here.
		Destroy(mouseResult.GetComponent<TweenScale>());
		isBoom = false;
		clearBoom();
		totalBox = (int)Mathf.Sqrt(box.Length);
		countLoot = 0;
		countOpen = 0;
		countMouseTurn = 0;
		countGenerateCake = 0;
		countImport.Clear();
		isResult = WIN;
		GameControl.score = 0;
		isLose = false;
		valueNULL.Clear();
		checkLose = false;
		isCheck = false;
		isCheckMouseMove = true;
		isCheckPosition = false;
		isHaveCat = false;
		isHaveStarCat = false;
		isMouseRunGenerate = false;
		isEatCake = false;
		isHoleLock = false;
		isCheckUnLock = false;
		posXLock = -1;
		posYLock = -1;
		currentEnemyPos = -1;
		checkMouseRunGame = 0;
		// Fresh grids sized to the board; valueBox, valuePositionMouse and boxControl always share
		// these dimensions.
		valueBox = new int[totalBox, totalBox];
		valuePositionMouse = new int[totalBox, totalBox];
		
		boxControl = new BoxItem[totalBox, totalBox];
		int valueCell = 0;
	
		for (int i = 0; i < totalBox; i++) {
			for (int j = 0; j < totalBox; j++) {
				// Data codes: -1 is the mouse start and -999 is the cat start, which also sets
				// both cat flags and builds crazyCat at that cell. Any other value is stored as
				// the cell's content. Both animal cells get the -1 marker and an empty value.
				valueCell = (int)GameControl.dataList [(i * totalBox) + j];
				box [i * totalBox + j].SetActive(true);
				boxControl [i, j] = null;
				if (valueCell == -1) {
					valueBox [i, j] = 0;
					currentPos = i * totalBox + j;
					valuePositionMouse [i, j] = valueCell;
				} else if (valueCell == -999) {
					valueBox [i, j] = 0;
					currentEnemyPos = i * totalBox + j;
					valuePositionMouse [i, j] = -1;
					isHaveCat = true;
					isHaveStarCat=true;
					crazyCat = new Mouse (box [currentEnemyPos].transform.position.x, box [currentEnemyPos].transform.position.y, catControl);
					catAnim = crazyCat.getMouse ().GetComponent<Animator> ();
					catControl.SetActive (false);
					 
				} else {
					
					valuePositionMouse [i, j] = 0;
					valueBox [i, j] = valueCell;
					
				}
				// Tile objects are built for every data value other than 0 and -1.
				if (valueCell != 0 && valueCell != -1) {
					
					initStateBox (i, j);
				}
			}
		}
		
		// The mouse is built after the loop, because currentPos is known only once the -1 cell has
		// been read.
		crazyMice = new Mouse (box [currentPos].transform.position.x, box [currentPos].transform.position.y, mouseControl);
		mouseAnim = crazyMice.getMouse ().GetComponent<Animator> ();
		
		StopCoroutine ("showDialogWin");
		for (int i=0; i<star.Length; i++) {
			star [i].SetActive (false);
		}
		initTimer();
		// Fixed sprite scales: these values on a 4x4 board and the smaller ones below on any other
		// size. The cat takes the mouse's z scale.
		crazyMice.getMouse().transform.localScale = new Vector3( 0.095f, 0.1013f, crazyMice.getMouse().transform.localScale.z );
		if (isHaveCat) {
			crazyCat.getMouse().transform.localScale = new Vector3( 0.15f, 0.16f, crazyMice.getMouse().transform.localScale.z );
		}
		
		if (GameControl.dataList.Count != 16) {
			if (isHaveCat) {
				crazyCat.getMouse().transform.localScale = new Vector3( 0.136363636f, 0.145454545f, crazyMice.getMouse().transform.localScale.z );
			}
			crazyMice.getMouse().transform.localScale = new Vector3( 0.086363636f, 0.092090905f, crazyMice.getMouse().transform.localScale.z );
		}
		
		// showBonusItem uses crazyMice, so it must start after the mouse is built.
		StartCoroutine(showBonusItem());
		checkGenerate = true;
		
		
		
	}
	/// <summary>
	/// Stops the no-moves countdown and hides its slider, with the bar reset to full. Any animal
	/// step or item use calls this, which cancels a running countdown.
	/// </summary>
	void initTimer()
	{
		
		checkTime = false;
		sliderTime.sliderValue = 1;
		sliderTime.gameObject.SetActive(false);
		
	}
	/// <summary>
	/// Drives the lock-opening bar and the play timer at the fixed step rate. While the lock cell's
	/// slider still reads 1 on the first step, that cell's value becomes FINAL; later steps only
	/// lower the bar.
	/// </summary>
	void FixedUpdate()
	{
		if(isCheckUnLock)
		{
			if(boxControl[posXLock,posYLock].getBox().transform.FindChild("HoleLock(Clone)").GetComponent<UISlider>().value ==1){
				valueHoleLock = 1;
				valueBox[posXLock,posYLock] = Contants.FINAL;
			}
			// The bar falls by the step time on each step. At a 0.02 second step it empties after
			// about 50 steps, and isCheckUnLock is then cleared.
			valueHoleLock -= Time.deltaTime;
			if (valueHoleLock >0){
				boxControl[posXLock,posYLock].getBox().transform.FindChild("HoleLock(Clone)").GetComponent<UISlider>().value = valueHoleLock;
			}else{
				isCheckUnLock = false;
			}
			
		}
		// timeStar counts play time only while touch is enabled, so pauses and dialogs do not add
		// to it; star goals of kind 5 compare against it.
		if (GameControl.isTouch) {
			timeStar += Time.deltaTime;
		}
		
	}
	
	/// <summary>
	/// Once per frame, updates the score label and reacts to flags set elsewhere: the no-moves
	/// countdown, a pending stuck test, the end-of-round dialogs and the mouse meeting the cat.
	/// </summary>
	void Update()
	{
		
		lbScore.text=""+GameControl.score;
		if (checkTime)
		{
			if (Time.time - timeCount<Contants.time)
			{
				// The bar shows the share of time left: with Contants.time at 10 and 4 seconds
				// gone, it reads 0.6.
				sliderTime.sliderValue = (Contants.time -(Time.time-timeCount))/Contants.time;
			}else{
				
				checkTime = false;
				
				GameControl.isTouch = false;
				// On timeout, every positive tile has its rotation tween enabled.
				for (int i = 0; i<totalBox; i++){
					for (int j = 0;j<totalBox; j++){
						if(boxControl[i,j] != null&&valueBox[i,j] >0)
						{
							
							boxControl[i,j].getBox().GetComponent<TweenRotation>().enabled = true;
						}
					}
				}
				// On timeout, a numbered level (mapChosse 0 and up) always loses; otherwise reaching
				// the stored high score shows the win dialog.
				if(GameControl.mapChosse>=0){
					StartCoroutine(showDialogLose(0));
				}
				else if(GameControl.score>=PlayerPrefs.GetInt("high"+GameControl.mapChosse))
					StartCoroutine(showDialogWin());
				else
					StartCoroutine(showDialogLose(0));
				checkLose = false;
				
				
			}
		}
		// generateNumber raises isCheck when the board has no free cell. If no neighbouring pair
		// can merge, a countdown starts: 5 seconds when the player holds neither booms nor
		// hammers, and 10 otherwise.
		if (isCheck){
			
			isCheck = false;
			if (checkLoseFuntion()){
				if (constants.getItem(Contants.BOOM) == 0 && constants.getItem(Contants.HAMMER) == 0){
					Contants.time = 5;
				}else{
					Contants.time = 10;
				}
				
				sliderTime.gameObject.SetActive(true);
				timeCount = Time.time;
				
				
				checkTime = true;
				
			}
		}
		// Emit and mouseRun raise checkLose when the mouse hits a trap or glue or reaches the
		// exit, or the cat reaches the exit. On numbered levels isResult picks the dialog. The
		// flag is cleared so that the dialog coroutine starts only once.
		if (checkLose){
			GameControl.isTouch = false;
			isLose = true;
			if(GameControl.mapChosse>=0){
				if (isResult==LOSE){
					StartCoroutine(showDialogLose(0));
				}else
				{
					StartCoroutine(showDialogWin());
				}
			}
			else if(GameControl.score>=PlayerPrefs.GetInt("high"+GameControl.mapChosse))
				StartCoroutine(showDialogWin());
			else
				StartCoroutine(showDialogLose(0));
			checkLose = false;
			soundManager.stopAudio(audio);
			camera.GetComponent<TweenPosition>().enabled=false;
		}
		// The mouse and cat on the same cell ends the round: a fight effect, 1.5 seconds of camera
		// shake and the lose dialog after 2 seconds. isCheckPosition stops this from firing again
		// on later frames until init clears it.
		if (!isCheckPosition && currentEnemyPos == currentPos && isHaveCat){
			crazyMice.getMouse().SetActive(false);
			StartCoroutine(fightingEffect(2, currentEnemyPos,fight));
			isCheckPosition = true;
			StopCoroutine("stopShake");
			camera.GetComponent<TweenPosition>().enabled=true;
			StartCoroutine(stopShake(1.5f));
			StartCoroutine(showDialogLose(2f));
			
		}
	}
	
	/// <summary>
	/// Hides the cat, plays the effect at the cell and blocks touch. With time 1 the cat is
	/// removed: after a second it is shown again, its marker is cleared, it runs up off the board
	/// and the tile at its cell is destroyed. Touch then returns, and the cat is hidden 0.55
	/// seconds later. Any other time value leaves touch blocked for the dialog that follows.
	/// </summary>
	IEnumerator fightingEffect(int time, int position, GameObject anim)
	{
		if (isHaveCat) {
			crazyCat.getMouse().SetActive(false);
		}
		
		showEffect(anim,1,position);
		GameControl.isTouch = false;
		if (time == 1) {
			yield return new WaitForSeconds(1f);
			isHaveCat = false;
			crazyCat.getMouse().SetActive(true);
			// The column is the index minus row * totalBox; index 13 on a 5x5 board is row 2,
			// column 3. Clearing isHaveCat also makes a kind-6 star goal count as met.
			valuePositionMouse[currentEnemyPos/totalBox,currentEnemyPos - (currentEnemyPos/totalBox)*totalBox] = 0;
			currentEnemyPos = -1;
			catAnim.SetBool("up",true);
			crazyCat.setTranformPosition (crazyCat.getMouse().transform.localPosition.x, 1.1f,"stopRunCat");
			Destroy(boxControl[position/totalBox,position - (position/totalBox)*totalBox].getBox());
			valueBox[position/totalBox,position - (position/totalBox)*totalBox] = 0;
			boxControl[position/totalBox,position - (position/totalBox)*totalBox] = null;
			GameControl.isTouch = true;
			yield return new WaitForSeconds(0.55f);
			crazyCat.getMouse().SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the win result. The mouse animation scales in, the win sound plays and the dialog
	/// fades in with the score. The record is saved when it is matched or beaten, the star result
	/// is saved through saveStar, and the stars then appear one every half second.
	/// </summary>
	IEnumerator showDialogWin()
	{
		// Replay is hidden on every fourth numbered level, such as mapChosse 3, 7 and 11. The
		// mapChosse > 0 test keeps -1 out, since (-1 + 1) % 4 is 0.
		if((GameControl.mapChosse+1)%4==0&&GameControl.mapChosse>0){
			dialogObject.transform.FindChild("Bag").Find("BtnReplay").gameObject.SetActive(false);
		}
		else{
			dialogObject.transform.FindChild("Bag").Find("BtnReplay").gameObject.SetActive(true);
		}
		mouseResult.SetActive(true);
		mouseResult.GetComponent<Animator>().SetBool("win",true);
		mouseResult.AddComponent<TweenScale>();
		mouseResult.GetComponent<TweenScale>().from = new Vector3(0, 0,0);
		mouseResult.GetComponent<TweenScale>().to = new Vector3(0.18f, 0.19f,1);
		yield return new WaitForSeconds(0.5f);
		
		soundManager.setSound(winClip, gameObject);
		crazyMice.getMouse().SetActive(false);
		if (isHaveCat) {
			crazyCat.getMouse().SetActive(false);
		}
		yield return new WaitForSeconds(0.5f);
		lbScoreDialog.text=""+GameControl.score;
		lbHighScoreDialog.text=""+PlayerPrefs.GetInt("high"+GameControl.mapChosse);
		dialogObject.SetActive (true);
		
		dialogObject.transform.FindChild ("Bag").GetComponent<TweenAlpha> ().enabled = true;
		
		dialogObject.transform.FindChild ("Bag").GetComponent<TweenAlpha>().ResetToBeginning();
		dialogObject.transform.FindChild ("Bag").GetComponent<TweenAlpha>().PlayForward();
		
		dialogObject.transform.FindChild ("Bag").transform.FindChild ("Result").GetComponent<UISprite> ().spriteName = "winTit";
		dialogObject.transform.FindChild ("Bag").transform.FindChild ("BtnNext").gameObject.SetActive (true);
		// The record is raised to the score first, so the record marker shows whenever this score
		// equals or beats the previous record.
		if(PlayerPrefs.GetInt("high"+GameControl.mapChosse) <=GameControl.score)
		{
			PlayerPrefs.SetInt("high"+GameControl.mapChosse,GameControl.score);
		}
		
		if(GameControl.score >=PlayerPrefs.GetInt("high"+GameControl.mapChosse)){
			dialogObject.transform.FindChild ("Bag").transform.FindChild ("HighScore").transform.FindChild ("Child").gameObject.SetActive (true);
		}else{
			dialogObject.transform.FindChild ("Bag").transform.FindChild ("HighScore").transform.FindChild ("Child").gameObject.SetActive (false);
		}
		
		
		int[] countSTAR = returnStar();
		constants.saveStar(GameControl.mapChosse,countSTAR[0],countSTAR[1]);
		// The leading stars light up to the base count from returnStar. Each star is revealed only
		// while touch stays disabled, so if play resumes during the half-second waits, the
		// remaining stars stay hidden.
		for (int i=0; i<star.Length-2; i++) {
			yield return new WaitForSeconds(0.5f);
			
			if (!GameControl.isTouch) {     
				star [i].SetActive (true);
				star [i].GetComponent<UISprite> ().spriteName = "starOff";
				if(i<countSTAR[0]){
				    star [i].GetComponent<UISprite> ().spriteName = "starOn";
					GameObject starP = Instantiate(starParticle, star[i].transform.position, Quaternion.identity) as GameObject;
					starP.transform.parent = dialogObject.transform;
					Destroy(starP, 2f);
				}
			}
		}
		// The last two stars show the extra code. With five star objects, code 5 lights index 3,
		// code 4 lights index 4, code 6 lights both and 0 lights neither.
		for (int i=star.Length-2; i<star.Length; i++) {
			yield return new WaitForSeconds(0.5f);
			if (!GameControl.isTouch) {
				star [i].SetActive (true);
				star [i].GetComponent<UISprite> ().spriteName = "starOff";
				if(i!=(countSTAR[1]-1) && countSTAR[1] != 0){
					star [i].GetComponent<UISprite> ().spriteName = "starOn";
					GameObject starP = Instantiate(starParticle, star[i].transform.position, Quaternion.identity) as GameObject;
					starP.transform.parent = dialogObject.transform;
					Destroy(starP, 2f);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Shows the lose result after a delay of time seconds. The music stops, the result animation
	/// is chosen from the cell under the mouse, every star is shown dark, and the dialog fades in
	/// without a Next button or record marker.
	/// </summary>
	IEnumerator showDialogLose(float time)
	{	
		if((GameControl.mapChosse+1)%4==0&&GameControl.mapChosse>0){
			dialogObject.transform.FindChild("Bag").Find("BtnReplay").gameObject.SetActive(false);
		}
		else{
			dialogObject.transform.FindChild("Bag").Find("BtnReplay").gameObject.SetActive(true);
		}
		soundManager.stopAudio(audio);
		yield return new WaitForSeconds(time);
		mouseResult.SetActive(true);
		// A trap plays injury and glue plays glue. An empty cell plays injury only if the cat is
		// there too.
		switch (valueBox[currentPos/totalBox,currentPos - (currentPos/totalBox) * totalBox]) {
			
		case Contants.TRAP:
			mouseResult.GetComponent<Animator>().SetBool("injury",true);
			break;
		case Contants.GLUE:
			mouseResult.GetComponent<Animator>().SetBool("glue",true);
			break;
		case 0:
			
			if (currentEnemyPos == currentPos) {
				mouseResult.GetComponent<Animator>().SetBool("injury",true);
			} else {
				mouseResult.GetComponent<Animator>().SetBool("cry",true);
			}
			
			break;
		default:
			mouseResult.GetComponent<Animator>().SetBool("cry",true);
			break;
		}
		for (int i =0;i<star.Length;i++){
			star[i].SetActive(true);
			star[i].GetComponent<UISprite>().spriteName = "starOff";
		}
		mouseResult.AddComponent<TweenScale>();
		mouseResult.GetComponent<TweenScale>().from = new Vector3(0, 0,0);
		mouseResult.GetComponent<TweenScale>().to = new Vector3(0.18f, 0.19f,1);
		yield return new WaitForSeconds(0.5f);
		soundManager.setSound(loseClip, gameObject);
		crazyMice.getMouse().SetActive(false);
		if (isHaveCat) {
			crazyCat.getMouse().SetActive(false);
		}
		yield return new WaitForSeconds(0.5f);
		lbScoreDialog.text=""+GameControl.score;
		lbHighScoreDialog.text=""+PlayerPrefs.GetInt("high"+GameControl.mapChosse);
		dialogObject.SetActive (true);
		dialogObject.transform.FindChild ("Bag").GetComponent<TweenAlpha> ().enabled = true;
		dialogObject.transform.FindChild ("Bag").GetComponent<TweenAlpha>().ResetToBeginning();
		dialogObject.transform.FindChild ("Bag").GetComponent<TweenAlpha>().PlayForward();
		dialogObject.transform.FindChild ("Bag").transform.FindChild ("Result").GetComponent<UISprite> ().spriteName = "failTit";
		dialogObject.transform.FindChild ("Bag").transform.FindChild ("BtnNext").gameObject.SetActive (false);
		dialogObject.transform.FindChild ("Bag").transform.FindChild ("HighScore").transform.FindChild ("Child").gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Returns {base, extra}. Base starts at 1 and becomes 2 or 3 when the score reaches the third
	/// field of starList[1] or starList[2]; these checks overwrite rather than add. Extra is 5 when
	/// only the fourth goal is met, 4 when only the fifth is met, 6 when both are met and 0
	/// otherwise.
	/// </summary>
	public int[] returnStar()
	{
		bool starCondition = false;
		int[] countSTAR = {1,0};
		if(checkConditionStar(0,0,int.Parse(((string)GameControl.starList[1]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[2]))==true)
		{
			countSTAR[0] =2;
		}
		if(checkConditionStar(0,0,int.Parse(((string)GameControl.starList[2]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[2]))==true)
		{
			countSTAR[0] =3;
		}
		// Each starList entry has the form kind-type-content; an entry "1-3-0" would need at least
		// three coins.
		if(checkConditionStar(int.Parse(((string)GameControl.starList[3]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[0]), 
                              int.Parse(((string)GameControl.starList[3]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[1]),
                              int.Parse(((string)GameControl.starList[3]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[2]))==true)
		{
			countSTAR[1] = 5;
			starCondition = true;
			
		}
		if(checkConditionStar(int.Parse(((string)GameControl.starList[4]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[0]), 
                              int.Parse(((string)GameControl.starList[4]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[1]),
                              int.Parse(((string)GameControl.starList[4]).Split(new string[]{"-"},System.StringSplitOptions.RemoveEmptyEntries)[2]))==true)
		{
			if (starCondition) {
				countSTAR [1] = 6;
			}else{
				countSTAR [1] = 4;
			}
			
		}
		
		return countSTAR;
	}
	/// <summary>
	/// Tests one goal: value picks the counter, and type or content is the threshold. 0 needs score
	/// ≥ content, 1 needs coins ≥ type, 2 needs tile content made at least type times, 3 needs
	/// gifts opened ≥ type, 4 needs animal steps ≥ content, 5 needs play seconds ≥ type, and 6
	/// needs the cat to have been present and then removed. Unknown kinds fail.
	/// </summary>
	bool checkConditionStar(int value, int type, int content)
	{
		switch (value) {
		case 0:
			if (GameControl.score >=content)
			{
				return true;
			}
			break;
		case 1:
			if(countLoot>=type)
			{
				return true;
			}
			break;
		case 2:
			if (countImport.ContainsKey(content) &&(int)countImport[content]>=type)
			{
				return true;
			}
			break;
		case 3:
			if(countOpen >=type)
			{
				return true;
			}
			break;
		case 4:
			if (countMouseTurn>=content)
			{
				return true;
			}
			break;

		case 6:
			if(isHaveStarCat && isHaveCat==false)
			{
				return true;
			}
			break;

		case 5:
			if(timeStar>=type)
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Builds the tile object for cell (i, j) from its current valueBox entry; -1000 hides the
	/// cell's foreground instead. Values of zero or more use the number prefab, and negative values
	/// use the item prefab. The object is parented under the board, placed at the cell and stored
	/// in boxControl.
	/// </summary>
	void initStateBox(int i, int j)
	{
		if (valueBox [i, j] != -1000) {
			box [i * totalBox + j].SetActive(true);
			if (valueBox[i,j]>=0) {
				bi = Instantiate (boxPrefabs) as GameObject;
			}else{
				bi = Instantiate (itemBoxPrefabs) as GameObject;
			}
			
			bi.transform.parent = boxParent.transform;
			BoxItem boxControl1 = new BoxItem (box [i * totalBox + j].transform.localPosition.x, box [i * totalBox + j].transform.localPosition.y, bi,i,j);
			boxControl1.setStateBox (valueBox [i, j]);
			boxControl [i, j] = boxControl1;
			
			setStateBox (i, j);
			// A locked exit gets a lock overlay, and its cell is remembered for the unlock bar;
			// with several such cells, only the last one read is remembered.
			if(valueBox[i,j] == Contants.FINALLOCK)
			{
				isHoleLock = true;
				GameObject holeLockO = Instantiate (holeLock, boxControl1.getBox().transform.position, Quaternion.identity) as GameObject;
				holeLockO.transform.parent = boxControl1.getBox().transform;
				holeLockO.transform.localScale = new Vector3(1,1,1);
				posXLock = i;
				posYLock = j;
			}
		} else {
			box [i * totalBox + j].SetActive(false);
		}
	}
	
	void setStateBox(int i, int j)
	{
		boxControl[i, j].setStateBox(valueBox[i, j]);
		
	}
	
	
	
	
	/// <summary>
	/// Swipe handler. It clears any boom or hammer targets. If touch is on, the round is not lost
	/// and no step is running, it maps the swipe to a direction code (0 right, 1 left, 2 down, 3
	/// up) and lets valueAnimalRun move the tiles and animals. Any swipe other than up, down or
	/// right is treated as left.
	/// </summary>
	public void Emit(FingerGestures.SwipeDirection direction, float swipeVelocity)
	{
		
		clearBoom();
		checkMouseRunGame = 0;
		if (GameControl.isTouch) {
			int[] countRun = new int[2];
			
			if (!isLose && isCheckMouseMove == true) {
				if (direction == FingerGestures.SwipeDirection.Up) {
					if (isHaveCat) {
						countRun = valueAnimalRun (3, currentPos, currentEnemyPos, crazyMice,crazyCat, mouseAnim,catAnim,"stopRunMouse","stopRunCat");
					} else {
						countRun = valueAnimalRun (3, currentPos,-1, crazyMice,null, mouseAnim,null,"stopRunMouse",string.Empty);
					}
					
					checkMouseRunGame = countRun [0];
				} else if (direction == FingerGestures.SwipeDirection.Down) {
					if (isHaveCat) {
						countRun = valueAnimalRun (2, currentPos, currentEnemyPos,crazyMice,crazyCat, mouseAnim,catAnim,"stopRunMouse","stopRunCat");
					} else {
						countRun = valueAnimalRun (2, currentPos, -1, crazyMice,null, mouseAnim,null,"stopRunMouse",string.Empty);
					}
					checkMouseRunGame = countRun [0];
				} else if (direction == FingerGestures.SwipeDirection.Right) {
					if (isHaveCat) {
						countRun = valueAnimalRun (0, currentPos, currentEnemyPos,crazyMice,crazyCat, mouseAnim,catAnim,"stopRunMouse","stopRunCat");
					} else {
						countRun = valueAnimalRun (0, currentPos, -1, crazyMice,null, mouseAnim,null,"stopRunMouse",string.Empty);
					}
					checkMouseRunGame = countRun [0];
				} else {
					
					if (isHaveCat) {
						countRun = valueAnimalRun (1, currentPos, currentEnemyPos, crazyMice,crazyCat, mouseAnim,catAnim,"stopRunMouse","stopRunCat");
					} else {
						countRun = valueAnimalRun (1, currentPos, -1, crazyMice,null, mouseAnim,null,"stopRunMouse",string.Empty);
					}
					checkMouseRunGame = countRun [0];
				}
				
			}
			// A mouse result of glue, trap or -1 ends the round as a loss, and Update shows the
			// dialog on the next frame.
			if (checkMouseRunGame == Contants.GLUE || checkMouseRunGame == Contants.TRAP||checkMouseRunGame == -1) {
				
				crazyMice.getMouse ().SetActive (false);
				showEffect (trap, 1, currentPos);
				checkLose = true;
				isResult = LOSE;
				
			}
		}
	}
	
	/// <summary>
	/// Performs one move. It first asks checkAnimalRun whether each animal can step, testing first
	/// the animal whose index lies further in the move's direction, so that its reserved cell is in
	/// place before the other is tested. It then slides the tiles and moves each animal that may
	/// step. A positive result moves one cell; a negative item code also moves and is passed on to
	/// mouseRun. Only the mouse's result is returned.
	/// </summary>
	int[] valueAnimalRun (int direction, int position, int positionCat, Mouse animalMouse, Mouse animalCat,Animator anim,Animator animcat, string method, string methodCat)
	{
		int state = 0, stateCat = 0;
		switch (direction) {
		case 3:
			// No check is made for an animal already in row 0 when moving up, in the last row when
			// moving down, in the last column when moving right or in column 0 when moving left.
			// Its result then stays 0 and it does not move.
			if (positionCat < position) {
				if (positionCat > (totalBox - 1) && isHaveCat) {
					stateCat = checkAnimalRun (3, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
				if (position > (totalBox - 1)) {
					state = checkAnimalRun (3, position / totalBox, position - (position / totalBox) * totalBox);
				}
			} else {
				if (position > (totalBox - 1)) {
					state = checkAnimalRun (3, position / totalBox, position - (position / totalBox) * totalBox);
				}
				if (positionCat > (totalBox - 1) && isHaveCat) {
					stateCat = checkAnimalRun (3, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
			}
			// Swiping up slides the tiles through slideBox 2, which moves them toward row 0,
			// matching mouseRun's up step of -totalBox.
			gameObject.GetComponent<GameProcess>().slideBox (2);
			if (state > 0) {
				currentPos = mouseRun (3, 1, position, animalMouse,anim,method);
			} else if (state < 0) {
				currentPos = mouseRun (3, state, position, animalMouse, anim,method);
			}
			if (isHaveCat) {
				if (stateCat > 0) {
					currentEnemyPos = mouseRun (3, 1, positionCat, animalCat, animcat,methodCat);
				} else if (stateCat < 0) {
					currentEnemyPos = mouseRun (3, stateCat, positionCat, animalCat, animcat,methodCat);
				}
			}
			break;
		case 2:
			if (positionCat > position) {
				if (positionCat < ((totalBox - 1) * totalBox) && isHaveCat) {
					stateCat = checkAnimalRun (2, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
				if (position < ((totalBox - 1) * totalBox)) {
					state = checkAnimalRun (2, position / totalBox, position - (position / totalBox) * totalBox);
				}
			} else {
				if (position < ((totalBox - 1) * totalBox)) {
					state = checkAnimalRun (2, position / totalBox, position - (position / totalBox) * totalBox);
				}
				if (positionCat < ((totalBox - 1) * totalBox) && isHaveCat) {
					stateCat = checkAnimalRun (2, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
			}
			gameObject.GetComponent<GameProcess>().slideBox (3);
			if (state > 0) {
				currentPos = mouseRun (2, 1, position,animalMouse, anim,method);
			} else if (state < 0) {
				currentPos = mouseRun (2, state, position, animalMouse, anim,method);
			}
			if (isHaveCat) {
				if (stateCat > 0) {
					currentEnemyPos = mouseRun (2, 1, positionCat, animalCat, animcat,methodCat);
				} else if (stateCat < 0) {
					currentEnemyPos = mouseRun (2, stateCat, positionCat, animalCat, animcat,methodCat);
				}
			}
			break;
		case 0:
			if (positionCat > position) {
				if (positionCat % totalBox < (totalBox - 1) && isHaveCat) {
					stateCat = checkAnimalRun (0, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
				if (position % totalBox < (totalBox - 1)) {
					state = checkAnimalRun (0, position / totalBox, position - (position / totalBox) * totalBox);
				}
			} else {
				if (position % totalBox < (totalBox - 1)) {
					state = checkAnimalRun (0, position / totalBox, position - (position / totalBox) * totalBox);
				}
				if (positionCat % totalBox < (totalBox - 1) && isHaveCat) {
					stateCat = checkAnimalRun (0, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
			}
			gameObject.GetComponent<GameProcess>().slideBox (0);
			if (state > 0) {
				currentPos = mouseRun (0, 1, position,animalMouse, anim,method);
			} else if (state < 0) {
				currentPos = mouseRun (0, state, position, animalMouse, anim,method);
			}
			if (isHaveCat) {
				if (stateCat > 0) {
					currentEnemyPos = mouseRun (0, 1, positionCat, animalCat, animcat,methodCat);
				} else if (stateCat < 0) {
					currentEnemyPos = mouseRun (0, stateCat, positionCat, animalCat, animcat,methodCat);
				}
			}
			break;
		case 1:
			if (positionCat < position) {
				if (positionCat % totalBox > 0 && isHaveCat) {
					stateCat = checkAnimalRun (1, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
				if (position % totalBox > 0) {
					state = checkAnimalRun (1, position / totalBox, position - (position / totalBox) * totalBox);
				}
			} else {
				if (position % totalBox > 0) {
					state = checkAnimalRun (1, position / totalBox, position - (position / totalBox) * totalBox);
				}
				if (positionCat % totalBox > 0 && isHaveCat) {
					stateCat = checkAnimalRun (1, positionCat / totalBox, positionCat - (positionCat / totalBox) * totalBox);
				}
			}
			gameObject.GetComponent<GameProcess>().slideBox (1);
			
			if (state > 0) {
				currentPos = mouseRun (1, 1, position,animalMouse, anim,method);
			} else if (state < 0) {
				currentPos = mouseRun (1, state, position, animalMouse, anim,method);
			}
			if (isHaveCat) {
				if (stateCat > 0) {
					currentEnemyPos = mouseRun (1, 1, positionCat, animalCat, animcat,methodCat);
				} else if (stateCat < 0) {
					currentEnemyPos = mouseRun (1, stateCat, positionCat, animalCat, animcat,methodCat);
				}
			}
			break;
		}
		return new int[] {state};
	}
	
	/// <summary>
	/// Destroys the object after value seconds, letting its tween finish first.
	/// </summary>
	IEnumerator deleteItem(GameObject item, float value)
	{
		yield return new WaitForSeconds(value);
		Destroy(item);
	}
	
	/// <summary>
	/// Maps 0 to a slide toward the last column, 1 toward column 0, 2 toward row 0 and 3 toward the
	/// last row. checkGenerate is cleared first, so only a real move or merge during this slide
	/// sets it again.
	/// </summary>
	public void slideBox(int direction)
	{
		checkGenerate = false;
		if (!isLose && isCheckMouseMove == true) {
			switch (direction) {
			case 0:
				
				slideLeftToRight ();
				break;
			case 1:
				
				slideRightToLeft ();
				break;
			case 2:
				
				slideUpToDown ();
				break;
			case 3:
				
				slideDownToUp ();
				break;
			}
		}
	}
	
	/// <summary>
	/// Steps an animal one cell in the given direction, starts its tween and animation, and returns
	/// the new cell index. It also cancels a countdown, forces a spawn after the slide and counts
	/// the step. If the new cell holds an item tile, the mouse collects or triggers it. The cat
	/// knocks most items away, is removed by traps and glue, and loses the round when it reaches
	/// the exit.
	/// </summary>
	int mouseRun (int direction, int state, int position, Mouse animal, Animator anim,string method)
	{
		bool isMouse;
		// The mouse is told apart from the cat by its object name.
		if (animal.getMouse ().name == "CrazyMice") {
			isMouse = true;
		} else {
			isMouse = false;
		}
		
		switch (direction) {
		case 0:
			isCheckMouseMove = false;
			position = position + 1;
			animal.setTranformPosition (box [position].transform.position.x, box [position].transform.position.y,method);
			anim.SetBool("right",true);
			break;
		case 1:
			isCheckMouseMove = false;
			position = position - 1;
			animal.setTranformPosition (box [position].transform.position.x, box [position].transform.position.y,method);
			anim.SetBool("left",true);
			break;
		case 2:
			isCheckMouseMove = false;
			
			position = position + totalBox;
			animal.setTranformPosition (box [position].transform.position.x, box [position].transform.position.y, method);
			anim.SetBool("down",true);
			break;
		case 3:
			isCheckMouseMove = false;
			position = position - totalBox;
			animal.setTranformPosition (box [position].transform.position.x, box [position].transform.position.y,method);
			anim.SetBool("up",true);
			break;
		}
		if (checkTime) {
			initTimer ();
		}
		// Set so that the slide coroutines spawn a tile even when no tile moved.
		isMouseRunGenerate = true;
		countMouseTurn ++;
		// Only item cells are handled below: a tile object must exist there and its value must be
		// below -1.
		if (boxControl [position/totalBox , position - (position/totalBox)*totalBox] != null && valueBox [(position/totalBox), position - (position/totalBox)*totalBox] < -1) {
			
			if (state == Contants.TRAP) {
				
				soundManager.setSound (trapClip, gameObject);
			}
			if (state == Contants.GLUE) {
				
				soundManager.setSound (glueClip, gameObject);
			}
			
			if (isMouse) {
				// Codes from -3 to -26 other than wood, gift, trap and glue go straight to
				// lootItem; the codes named after this are handled one by one.
				if (state <= -3 && state >= -26 && state != Contants.WOOD && state != Contants.GIFT && state != Contants.TRAP && state != Contants.GLUE) {
					lootItem (state, position);
				} else if (state == Contants.BOOM) {
					
					lootItem (Contants.BOOM, position);
				}
				else if (state == Contants.HAMMER) {
					
					lootItem (Contants.HAMMER, position);
				} else if (state == Contants.KEY) {
					// With a locked exit on the board, the key tile is not collected: it is
					// destroyed, and the unlock bar starts in FixedUpdate.
					if(!isHoleLock){
						lootItem (Contants.KEY, position);
					}else{
						isCheckUnLock = true;
						isHoleLock = false;
						Destroy(boxControl[position/totalBox,position - (position/totalBox)*totalBox].getBox());
						valueBox[position/totalBox,position - (position/totalBox)*totalBox] = 0;
						boxControl[position/totalBox,position - (position/totalBox)*totalBox] = null;
					}
				} else if (state == Contants.GIFT) {
					// A gift counts toward the gifts-opened goal, turns into a random item and is
					// then collected as that item.
					countOpen ++;
					int valueGift = Contants.randomGift ();
					boxControl [position / totalBox, position - (position / totalBox) * totalBox].setStateBox (valueGift);
					lootItem (valueGift, position);
				} else if (state == Contants.COIN) {
					
					lootItem (Contants.COIN, position);
				}
				
				// Wood is flung off the board in the move direction; reaching FINAL ends the round
				// as a win.
				if(state==Contants.WOOD)
				{
					shootItem(position,direction);
				}
				else if (state == Contants.FINAL) {
					checkLose = true;
					isResult = WIN;
				}
				return position;
			}
			
			
			
			else {
				
				// The cat knocks away any item other than the exit, a locked exit, trap, glue and
				// -1. Trap, glue and -1 remove the cat through fightingEffect, the open exit makes
				// the round a loss, and a locked exit does nothing.
				if (state != Contants.FINALLOCK && state != Contants.FINAL && state != -1 && state != Contants.TRAP && state != Contants.GLUE) {
					shootItem (position,direction);
				} else if (state != Contants.FINALLOCK) {
					if (state == -1 || state == Contants.TRAP || state == Contants.GLUE) {
						Debug.LogError("aaaas");
						StartCoroutine(fightingEffect(1,position,trap));
						
					} else {
						showEffect(trap,1,position);
						checkLose = true;
						isResult = LOSE;
					}
					
				}
			}
		}
		
		return position;
	}

	/// <summary>
	/// Flings the tile 800 units off the board in the move direction, measured from the cell's
	/// world position. The grid slot is freed at once so that slides and spawns can use it, and the
	/// object is destroyed after 1.2 seconds.
	/// </summary>
	void shootItem(int position, int direction)
	{
		boxControl [position / totalBox, position - (position / totalBox) * totalBox].getBox().GetComponent<TweenScale>().enabled =true;
		boxControl [position / totalBox, position - (position / totalBox) * totalBox].getBox().GetComponent<TweenScale>().style =UITweener.Style.Once;
		switch (direction) {
		case 0:
			boxControl[position/totalBox,position - (position/totalBox)*totalBox].setTranformPosition(box[position].transform.position.x + 800,box[position].transform.position.y,1.2f);
			break;
		case 1:
			boxControl[position/totalBox,position - (position/totalBox)*totalBox].setTranformPosition(box[position].transform.position.x - 800,box[position].transform.position.y,1.2f);
			break;
		case 2:
			boxControl[position/totalBox,position - (position/totalBox)*totalBox].setTranformPosition(box[position].transform.position.x,box[position].transform.position.y - 800,1.2f);
			break;
		case 3:
			boxControl[position/totalBox,position - (position/totalBox)*totalBox].setTranformPosition(box[position].transform.position.x,box[position].transform.position.y + 800,1.2f);
			
			break;
		}	
		
		// The object is kept aside before its slot is cleared so that deleteItem can still destroy
		// it.
		GameObject objectFinal = boxControl [position / totalBox, position - (position / totalBox) * totalBox].getBox();
		valueBox [(position / totalBox), position - (position / totalBox) * totalBox] = 0;
		boxControl [position / totalBox, position - (position / totalBox) * totalBox] = null;
		StartCoroutine(deleteItem(objectFinal,1.2f));
	}

	/// <summary>
	/// Collects the item at a cell. A boom, key or hammer flies to a fixed point, and one is added
	/// to stock a second later. A coin adds one coin and counts toward the coin goal. Anything else
	/// is recorded as an achievement and flies off; candy, CAKE2 and CAKE1 also add 1, 3 and 7
	/// points and ask the next spawn for a new treat.
	/// </summary>
	void lootItem(int itemValue, int position)
	{
		switch (itemValue) {
		case Contants.BOOM:
			
			moveItem(-19, -349.65f, position);
			StartCoroutine(addItem(Contants.BOOM, 0));
			break;
		case Contants.COIN:
			countLoot ++;
			
			labelMonneey.transform.FindChild("AddMonney").gameObject.SetActive(true);
			labelMonneey.transform.FindChild("AddMonney").gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
			labelMonneey.transform.FindChild("AddMonney").gameObject.GetComponent<TweenAlpha>().PlayForward();
			labelMonneey.transform.FindChild("AddMonney").gameObject.GetComponent<TweenPosition>().ResetToBeginning();
			labelMonneey.transform.FindChild("AddMonney").gameObject.GetComponent<TweenPosition>().PlayForward();
			boxControl[position / totalBox, position - (position / totalBox) * totalBox].setTranformPosition(-294, -395.3553f, 1);
			GameObject objectFinalCoin = boxControl[position / totalBox, position - (position / totalBox) * totalBox].getBox();
			valueBox[position / totalBox, position - (position / totalBox) * totalBox] = 0;
			boxControl[position / totalBox, position - (position / totalBox) * totalBox] = null;
			constants.addCoint(labelMonneey.GetComponent<UILabel>(),1);
			StartCoroutine(deleteItem(objectFinalCoin, 1));
			break;
		case Contants.KEY:
			moveItem(256.2f, -349.65f, position);
			StartCoroutine(addItem(Contants.KEY, 2));
			break;
		case Contants.HAMMER:
			moveItem(122, -349.65f, position);
			StartCoroutine(addItem(Contants.HAMMER, 1));
			break;
		default:
			PlayerPrefs.SetInt("NewArchive",1);
			constants.setArchiment(itemValue,1);
			moveItem(-282.1021f, 540, position);
			if (itemValue == Contants.CANDY || itemValue == Contants.CAKE2 || itemValue == Contants.CAKE1) {
				switch (itemValue) {
					
				case Contants.CANDY:
					GameControl.score ++;
					break;
				case Contants.CAKE2:
					GameControl.score +=3;
					break;
				case Contants.CAKE1:
					GameControl.score +=7;
					break;
				}
				isEatCake = true;
			}
			break;
			
		}
	}
	
	/// <summary>
	/// Waits one second, so the count changes when the flying icon arrives, then adds one to stock
	/// and refreshes label stt; a negative stt skips the label.
	/// </summary>
	IEnumerator addItem(int valueItem, int stt)
	{
		yield return new  WaitForSeconds(1f);
		constants.addItem (valueItem);
		if (stt >= 0) {
			countItem [stt].GetComponent<UILabel> ().text =  "" + constants.getItem (valueItem);
		}
	}
	
	/// <summary>
	/// Raises the tile's Child sprite above other tiles, shows it and moves the tile to (x, y). The
	/// grid slot is then freed and the object destroyed one second later.
	/// </summary>
	public void moveItem(float x, float y, int position)
	{
		boxControl [position / totalBox, position - (position / totalBox) * totalBox].getBox ().transform.FindChild ("Child").GetComponent<UISprite> ().depth = 3;
		boxControl [position / totalBox, position - (position / totalBox) * totalBox].getBox ().transform.FindChild ("Child").gameObject.SetActive (true);
		boxControl [position / totalBox, position - (position / totalBox) * totalBox].setTranformPosition (x, y, 1);
		
		GameObject objectFinalMove = boxControl [position / totalBox, position - (position / totalBox) * totalBox].getBox();
		valueBox [(position / totalBox), position - (position / totalBox) * totalBox] = 0;
		boxControl [position / totalBox, position - (position / totalBox) * totalBox] = null;
		StartCoroutine(deleteItem(objectFinalMove, 1f));
	}
	
	/// <summary>
	/// Moves the tile in row i from column j to column k, numberBox cells away, carrying its value
	/// and object slot along. Always returns true.
	/// </summary>
	bool swapBox(int i, int j, int k, int numberBox)
	{
		
		boxControl [i, j].setTranformPosition (box [i * totalBox + k].transform.localPosition.x, box [i * totalBox + k].transform.localPosition.y, velocity [numberBox - 1]);
		
		valueBox[i,k] = valueBox[i,j];
		valueBox [i, j] = 0;
		checkGenerate = true;
		boxControl [i, k] = boxControl [i, j];
		boxControl [i, j] = null;
		return true;
	}
	/// <summary>
	/// Merges the tile at row i, column j into column k. The new value is Contants.generateItem of
	/// the doubled value, or generateItemModeEatCake in special modes. A negative result is an
	/// item, and the target is rebuilt as an item box. A number is counted in countImport, added to
	/// the score except in mode -3, and added to this turn's total for the spawn. The source object
	/// is destroyed.
	/// </summary>
	void icrementBox(int i, int j, int k, int[] check)
	{
		boxControl[i,j].setTranformPosition(box[i*totalBox + k].transform.localPosition.x,box[i*totalBox + k].transform.localPosition.y,velocity[5]);
		if (GameControl.mapChosse<0) {
			valueBox [i, k] = Contants.generateItemModeEatCake (valueBox [i, j] * 2);
		}else{
			valueBox [i, k] = Contants.generateItem (valueBox [i, j] * 2);
		}
		if (valueBox [i, k] < 0) {
			Destroy (boxControl [i, k].getBox ());
			boxControl [i, k] = null;
			initStateBox (i, k);
			
		} else {
			// The Hashtable entry is removed and added again to store the incremented count.
			if (countImport.ContainsKey (valueBox [i, k])) {
				int countMade = (int)countImport [valueBox [i, k]];
				countMade ++;
				countImport.Remove (valueBox [i, k]);
				countImport.Add (valueBox [i, k], countMade);
			} else {
				countImport.Add (valueBox [i, k], 1);
			}
			if (GameControl.mapChosse != -3) {
				GameControl.score += valueBox [i, k];
			}
			totalScoreTurn += valueBox [i, k];
		}
		valueBox [i, j] = 0;
		// check marks column k as merged in this slide, so it cannot merge again until the next
		// slide.
		check [j] = 0;
		check [k] = 1;
		setStateBox (i, k);
		Destroy (boxControl [i, j].getBox ());
		boxControl [i, j] = null;
		if (valueBox[i,k] >0) {
			boxControl[i,k].animMation();
		}
		// Achievement checks: a new tile of 512, 1024, 2048, 4096, 8192 or 16384, and a score
		// passing each step from 1000 to 1000000, each store an Archiment value and an A flag in
		// PlayerPrefs.
		if(arch[0]==0 && valueBox[i, k] ==512)
		{
			PlayerPrefs.SetInt("Archiment0",512);
			PlayerPrefs.SetInt("A0", 1);
		}
		if(arch[1]==0 && valueBox[i, k] ==1024)
		{
			PlayerPrefs.SetInt("Archiment1",1024);
			PlayerPrefs.SetInt("A1", 1);
		
		}
		if(arch[2]==0 && valueBox[i, k] ==2048)
		{
			PlayerPrefs.SetInt("Archiment2",2048);
			PlayerPrefs.SetInt("A2", 1);
			
		}
		if(arch[3]==0 && valueBox[i, k] ==4096)
		{
			PlayerPrefs.SetInt("Archiment3",4096);
			PlayerPrefs.SetInt("A3", 1);
			
		}
		if(arch[4]==0 && valueBox[i, k] ==8192)
		{
			PlayerPrefs.SetInt("Archiment4",8192);
			PlayerPrefs.SetInt("A4", 1);
		}
		if(arch[5]==0 && valueBox[i, k] ==16384)
		{
			PlayerPrefs.SetInt("Archiment5",16384);
			PlayerPrefs.SetInt("A5", 1);
		}
		if(arch[6]==0 && GameControl.score>=1000)
		{
			PlayerPrefs.SetInt("Archiment6",1000);
			PlayerPrefs.SetInt("A6", 1);
		}
		if(arch[7]==0 && GameControl.score>=2000)
		{
			PlayerPrefs.SetInt("Archiment7",2000);
			PlayerPrefs.SetInt("A7", 1);
		}
		if(arch[8]==0 && GameControl.score>=5000)
		{
			PlayerPrefs.SetInt("Archiment8",5000);
			PlayerPrefs.SetInt("A8", 1);
		}
		if(arch[9]==0 && GameControl.score>=10000)
		{
			PlayerPrefs.SetInt("Archiment9",10000);
			PlayerPrefs.SetInt("A9", 1);
		}
		if(arch[10]==0 && GameControl.score>=20000)
		{
			PlayerPrefs.SetInt("Archiment10",20000);
			PlayerPrefs.SetInt("A10", 1);
		}
		if(arch[11]==0 && GameControl.score>=50000)
		{
			PlayerPrefs.SetInt("Archiment11",50000);
			PlayerPrefs.SetInt("A11", 1);
		}
		if(arch[12]==0 && GameControl.score>=100000)
		{
			PlayerPrefs.SetInt("Archiment12",100000);
			PlayerPrefs.SetInt("A12", 1);
		}
		if(arch[13]==0 && GameControl.score>=1000000)
		{
			PlayerPrefs.SetInt("Archiment13",1000000);
			PlayerPrefs.SetInt("A13", 1);
		}

	}




	
	/// <summary>
	/// Starts one coroutine per row. They run interleaved across frames, and the last one to finish
	/// triggers the spawn.
	/// </summary>
	void slideLeftToRight()
	{
		for (int i=0; i <totalBox; i ++) {
			StartCoroutine( LeftToRight (i));
		}
	}
	/// <summary>
	/// Moves a row's tiles toward the last column, visiting them from the right end back. Each
	/// positive tile first slides across empty cells with no animal marker, then merges with its
	/// right neighbour if the two are equal and neither has merged this slide. For example, in row
	/// 2, 2, 0, 4 the second 2 slides to column 2, and the first 2 slides to column 1 and merges
	/// into column 2, leaving 0, 0, merged, 4.
	/// </summary>
	IEnumerator LeftToRight(int row)
	{
		
		
		// The merge marks are fresh for each row on each slide.
		int[] check = new int[totalBox];
		for (int i = totalBox-2; i >=0; i--){
			for (int j = i; j < totalBox - 1; j++){
				// A negative marker on the next cell blocks the tile, so tiles never slide into an
				// animal's cell or its reserved destination.
				if (valueBox[row,j] >0 && valuePositionMouse[row, j + 1] >=0){
					int value = j;
					while(valueBox[row, j + 1] == 0 && valuePositionMouse[row,j+1] >= 0){
						j ++;
						if (j == totalBox - 1) {
							break;
						}
					}
					if (value != j){
						swapBox(row, value, j, j-value);
					}
					if (j <= totalBox - 2 && valueBox[row,j + 1] == valueBox[row,j] && check[j+1]==0 && check[j]==0){
						checkGenerate = true;
						icrementBox(row , j, j + 1, check);
						
					} 
					yield return new WaitForSeconds (valueDelay[2]);
				}
				
			}
		}
		
		// countTurn reaches totalBox once every row of this slide has finished. One tile is then
		// spawned if anything moved or merged, or if an animal stepped. Only generateNumber resets
		// countTurn.
		countTurn ++;
		if (countTurn >= totalBox) {
			if (checkGenerate) {
				generateNumber (0);
			}else if(isMouseRunGenerate){
				generateNumber (0);
			}
			isMouseRunGenerate = false;
			
		}
		
	}
	
	void slideRightToLeft()
	{
		
		
		for (int i = 0; i < totalBox; i++) {
			StartCoroutine(RightToLeft(i));
		}
		
	}
	/// <summary>
	/// Mirror of LeftToRight toward column 0: tiles are visited from the left, slide left across
	/// free cells and merge with their left neighbour.
	/// </summary>
	IEnumerator RightToLeft(int row)
	{
		
		int[] check = new int[totalBox];
		for (int i = 1; i < totalBox; i++){
			for (int j = i; j >0;j--){
				if (valueBox[row,j] >0 && valuePositionMouse[row, j - 1] >=0){
					int value = j;
					while(valueBox[row, j - 1] == 0 && valuePositionMouse[row,j-1]>=0){
						j--;
						if (j == 0) {
							break;
						}
					}
					if (value != j){
						swapBox(row, value, j, value-j);
					}
					if (j >= 1 && valueBox[row,j - 1] == valueBox[row,j] && check[j-1]==0 && check[j]==0){
						checkGenerate = true;
						icrementBox(row, j, j - 1, check);
						
					} 
					yield return new WaitForSeconds (valueDelay[2]);
				}
				
				
			}
			
		}
		
		countTurn ++;
		if (countTurn >= totalBox) {
			if (checkGenerate) {
				generateNumber (1);
			}else if(isMouseRunGenerate){
				generateNumber (1);
			}
			isMouseRunGenerate = false;
			
		}
	}
	//j la ban dau, k la cuoi
	bool swapBoxCol(int i, int j, int k, int numberBox)
	{
		// Column version of swapBox: in column i it moves the tile from row j to row k, numberBox
		// rows away.
		boxControl[j,i].setTranformPosition(box[k*totalBox + i].transform.localPosition.x,box[k*totalBox + i].transform.localPosition.y,velocity[numberBox-1]);
		valueBox[k, i] = valueBox[j, i];
		valueBox[j, i] = 0;
		boxControl[k, i] = boxControl[j, i];
		boxControl[j, i] = null;
		checkGenerate = true;
		return true;
	}
	/// <summary>
	/// Column version of icrementBox: merges row j into row k of column i, with the same item,
	/// counting, score and achievement rules.
	/// </summary>
	void icrementBoxCol(int i, int j, int k, int[] check)
	{
		boxControl[j,i].setTranformPosition(box[k*totalBox + i].transform.localPosition.x,box[k*totalBox + i].transform.localPosition.y,velocity[5]);
		if (GameControl.mapChosse<0) {
			valueBox [k, i] = Contants.generateItemModeEatCake (valueBox [j, i] * 2);
		}else{
			valueBox [k, i] = Contants.generateItem (valueBox [j, i] * 2);
		}
		if (valueBox [k, i] < 0) {
			Destroy (boxControl [k, i].getBox ());
			boxControl [k, i] = null;
			initStateBox (k, i);
			
		} else {
			if (countImport.ContainsKey (valueBox [k, i])) {
				int countMade = (int)countImport [valueBox [k, i]];
				countMade ++;
				countImport.Remove (valueBox [k, i]);
				countImport.Add (valueBox [k, i], countMade);
			} else {
				countImport.Add (valueBox [k, i], 1);
			}
			if (GameControl.mapChosse != -3) {
				GameControl.score += valueBox [k, i];
			}
			totalScoreTurn += valueBox [k, i];
		}
		valueBox [j, i] = 0;
		check [j] = 0;
		check [k] = 1;
		setStateBox (k, i);
		Destroy (boxControl [j, i].getBox ());
		boxControl [j, i] = null;
		if (valueBox[k,i] >0) {
			boxControl[k,i].animMation();
		}
		if(arch[0]==0 && valueBox[k, i] ==512)
		{
			PlayerPrefs.SetInt("Archiment0",512);
			PlayerPrefs.SetInt("A0", 1);
		}
		if(arch[1]==0 && valueBox[k, i] ==1024)
		{
			PlayerPrefs.SetInt("Archiment1",1024);
			PlayerPrefs.SetInt("A1", 1);
		}
		if(arch[2]==0 && valueBox[k, i] ==2048)
		{
			PlayerPrefs.SetInt("Archiment2",2048);
			PlayerPrefs.SetInt("A2", 1);
		}
		if(arch[3]==0 && valueBox[k, i] ==4096)
		{
			PlayerPrefs.SetInt("Archiment3",4096);
			PlayerPrefs.SetInt("A3", 1);
		}
		if(arch[4]==0 && valueBox[k, i] ==8192)
		{
			PlayerPrefs.SetInt("Archiment4",8192);
			PlayerPrefs.SetInt("A4", 1);
		}
		if(arch[5]==0 && valueBox[k, i] ==16384)
		{
			PlayerPrefs.SetInt("Archiment5",16384);
			PlayerPrefs.SetInt("A5", 1);
		}
		if(arch[6]==0 && GameControl.score>=1000)
		{
			PlayerPrefs.SetInt("Archiment6",1000);
			PlayerPrefs.SetInt("A6", 1);
		}
		if(arch[7]==0 && GameControl.score>=2000)
		{
			PlayerPrefs.SetInt("Archiment7",2000);
			PlayerPrefs.SetInt("A7", 1);
		}
		if(arch[8]==0 && GameControl.score>=5000)
		{
			PlayerPrefs.SetInt("Archiment8",5000);
			PlayerPrefs.SetInt("A8", 1);
		}
		if(arch[9]==0 && GameControl.score>=10000)
		{
			PlayerPrefs.SetInt("Archiment9",10000);
			PlayerPrefs.SetInt("A9", 1);
		}
		if(arch[10]==0 && GameControl.score>=20000)
		{
			PlayerPrefs.SetInt("Archiment10",20000);
			PlayerPrefs.SetInt("A10", 1);
		}
		if(arch[11]==0 && GameControl.score>=50000)
		{
			PlayerPrefs.SetInt("Archiment11",50000);
			PlayerPrefs.SetInt("A11", 1);
		}
		if(arch[12]==0 && GameControl.score>=100000)
		{
			PlayerPrefs.SetInt("Archiment12",100000);
			PlayerPrefs.SetInt("A12", 1);
		}
		if(arch[13]==0 && GameControl.score>=1000000)
		{
			PlayerPrefs.SetInt("Archiment13",1000000);
			PlayerPrefs.SetInt("A13", 1);
		}
	}
	//Chuyen tu duoi len tren
	void slideDownToUp()
	{
		// Starts one DownToUp coroutine per column; these move tiles toward the last row.
		for (int i=0; i <totalBox; i ++) {
			StartCoroutine( DownToUp (i));
		}
	}
	/// <summary>
	/// Moves a column's tiles toward the last row, visiting them from the bottom back up, with the
	/// same slide, merge and marker rules as LeftToRight.
	/// </summary>
	IEnumerator DownToUp(int col)
	{
		
		
		int[] check = new int[totalBox];
		for (int i = totalBox-2; i >=0; i--){
			for (int j = i; j < totalBox - 1; j++){
				if (valueBox[j,col] >0 && valuePositionMouse[j+1, col] >=0){
					int value = j;
					while(valueBox[j + 1, col] == 0 && valuePositionMouse[j+1,col] >= 0){
						j ++;
						if (j == totalBox - 1) {
							break;
						}
					}
					if (value != j){
						swapBoxCol(col, value, j, j-value);
					}
					if (j <= totalBox - 2 && valueBox[j + 1,col] == valueBox[j,col] && check[j+1]==0 && check[j]==0){
						checkGenerate = true;
						icrementBoxCol(col , j, j + 1, check);
						
					} 
					yield return new WaitForSeconds (valueDelay[2]);
				}
				
			}
		}
		
		countTurn ++;
		if (countTurn >= totalBox) {
			if (checkGenerate) {
				generateNumber (3);
			}else if(isMouseRunGenerate){
				generateNumber (3);
			}
			isMouseRunGenerate = false;
			
		}
	}
	//Chuyen tu tren xuong duoi
	void slideUpToDown()
	{
		
		
		// Starts one UpToDown coroutine per column; these move tiles toward row 0.
		for (int i = 0; i < totalBox; i++) {
			StartCoroutine(UpToDown(i));
		}
		
	}
	/// <summary>
	/// Mirror of DownToUp toward row 0: tiles slide up across free cells and merge with the cell
	/// above.
	/// </summary>
	IEnumerator UpToDown(int col)
	{
		
		int[] check = new int[totalBox];
		for (int i = 1; i < totalBox; i++){
			for (int j = i; j >0;j--){
				if (valueBox[j,col] >0 && valuePositionMouse[j-1, col] >=0){
					int value = j;
					while(valueBox[j - 1, col] == 0 && valuePositionMouse[j-1,col]>=0){
						j--;
						if (j == 0) {
							break;
						}
					}
					if (value != j){
						swapBoxCol(col, value, j, value-j);
					}
					if (j >= 1 && valueBox[j-1,col] == valueBox[j,col] && check[j-1]==0 && check[j]==0){
						checkGenerate = true;
						icrementBoxCol(col, j, j - 1, check);
						
					} 
					yield return new WaitForSeconds (valueDelay[2]);
				}
				
				
			}
			
		}
		
		countTurn ++;
		if (countTurn >= totalBox) {
			if (checkGenerate) {
				generateNumber (2);
			}else if(isMouseRunGenerate){
				generateNumber (2);
			}
			isMouseRunGenerate = false;
			
		}
	}
	/// <summary>
	/// Runs after all lines of a slide have finished. It flashes the points earned from merges this
	/// turn and picks a random free cell for a new tile: empty, with no marker and not under either
	/// animal. It may place a treat on a second free cell, and it raises isCheck when no free cell
	/// is left.
	/// </summary>
	void generateNumber(int value)
	{
		
		int generatePos = -1;
		
		if (totalScoreTurn>0) {
			lbAddScore.SetActive(true);
			lbAddScore.GetComponent<UILabel>().text ="+"+totalScoreTurn;
			lbAddScore.GetComponent<TweenPosition>().ResetToBeginning();
			lbAddScore.GetComponent<TweenPosition>().PlayForward();
			lbAddScore.GetComponent<TweenPosition>().duration = 0.5f;
			lbAddScore.GetComponent<TweenAlpha>().ResetToBeginning();
			lbAddScore.GetComponent<TweenAlpha>().PlayForward();
			lbAddScore.GetComponent<TweenAlpha>().duration = 0.5f;
						
		}
		
		countTurn = 0;
		checkGen = false;
		int position;
		for (int i=0; i<totalBox; i++){
			for (int j=0; j<totalBox; j++){
				position = (i) * totalBox + j;
				if (valueBox[i, j] == 0&&valuePositionMouse[i,j]== 0&& position != currentPos && position != currentEnemyPos) {
					valueNULL.Add(position);
				}
			}
		}
		
		int positionCake = -1;
		if (valueNULL.Count > 0){
			int pos;
			pos = UnityEngine.Random.Range(0, valueNULL.Count);
			// The treat cell is rolled again until it differs from the tile cell, so a treat needs
			// at least two free cells; with only one free cell, isEatCake stays set for a later
			// spawn.
			if (valueNULL.Count > 1){
				positionCake = UnityEngine.Random.Range(0, valueNULL.Count);
				while (true){
					if (positionCake  != pos) {
						break;
					}
					positionCake = UnityEngine.Random.Range(0, valueNULL.Count);
				}
				
				if (isEatCake){
					generateCake((int)valueNULL[positionCake]);
				}
				
				
			}
			generatePos = (int)valueNULL[pos];
			valueNULL.Remove(0);
			// The new tile is 4 when merges this turn summed to 512 or more, as when two 256 tiles
			// merge into 512, and 2 otherwise. totalScoreTurn is reset only when a tile is
			// spawned.
			if (totalScoreTurn < 512) {
				valueBox[generatePos / totalBox, generatePos - (generatePos / totalBox) * totalBox] = 2;
			} else {
				valueBox[generatePos / totalBox, generatePos - (generatePos / totalBox) * totalBox] = 4; 
			}
			totalScoreTurn = 0;
			initStateBox (generatePos / totalBox, generatePos - (generatePos / totalBox) * totalBox);
			soundManager.setSound (generateClip, gameObject);
		}
		
		
		valueNULL.Clear();
		checkGenerate = false;
		int count = 0;
		for (int i = 0; i < totalBox; i++) {
			for (int j = 0; j < totalBox; j++) {
				if (valueBox [i, j] == 0 && valuePositionMouse [i, j] == 0) {
					count ++;
				}
			}
		}
		// A full board does not end the round here; Update runs checkLoseFuntion on the next
		// frame.
		if (count == 0) {
			isCheck = true;
		}
		
	}
	
	/// <summary>
	/// Pauses only during play: it shows the pause dialog, hides the animals, sets timeScale to 0
	/// and blocks touch. Replay is hidden on every fourth level and in special modes. While
	/// timeScale is 0, WaitForSeconds in the coroutines does not advance.
	/// </summary>
	void pasuseGame()
	{
		if (GameControl.isTouch) {
			if ((GameControl.mapChosse + 1) % 4 == 0 || GameControl.mapChosse<0){
				dialogPause.transform.FindChild("Bag").FindChild("BtnReplay").gameObject.SetActive(false);
			}else{
				dialogPause.transform.FindChild("Bag").FindChild("BtnReplay").gameObject.SetActive(true);
				
			}
			dialogPause.transform.FindChild ("Bag").GetComponent<TweenAlpha> ().enabled = true;
			
			dialogPause.transform.FindChild ("Bag").GetComponent<TweenAlpha>().ResetToBeginning();
			dialogPause.transform.FindChild ("Bag").GetComponent<TweenAlpha>().PlayForward();
			
			crazyMice.getMouse().SetActive (false);
			if (isHaveCat) {
				crazyCat.getMouse().SetActive (false);
			}
			
			dialogPause.SetActive (true);
			Time.timeScale = 0;
			GameControl.isTouch = false;
		}
	}
	/// <summary>
	/// Hides the animals and the pause dialog and restores normal time, leaving the board as it is.
	/// </summary>
	public void menuGame(){
		crazyMice.getMouse().SetActive (false);
		if (isHaveCat) {
			crazyCat.getMouse().SetActive (false);
		}
		
		dialogPause.SetActive (false);
		Time.timeScale = 1f;
	}
	/// <summary>
	/// timeScale is global and persists across scene loads, so it is reset before scene 0 loads to
	/// avoid staying at 0 after a pause.
	/// </summary>
	public void menu()
	{
		Time.timeScale = 1f;
		
		Application.LoadLevel (0);
	}
	
	/// <summary>
	/// Restarts the round: it restores time and touch, closes the dialogs, destroys the tiles,
	/// rebuilds the layout for the current mode and runs init again.
	/// </summary>
	void resumeGame()
	{
		Time.timeScale = 1f;
		GameControl.isTouch = true;
		crazyMice.getMouse().SetActive (true);
		
		
		dialogPause.SetActive (false);
		dialogObject.SetActive (false);
		removeAllBox();
		if (GameControl.mapChosse >= 0) {
			initBox();
		} else {
			initBoxSpecial ();
		}
		init();
		if (isHaveCat) {
			crazyCat.getMouse().SetActive (true);
		}
		
	}
	
	
	/// <summary>
	/// Closes the dialogs and returns to play on the same board, clearing isLose so that swipes and
	/// slides work again.
	/// </summary>
	void continueGame()
	{
		Time.timeScale = 1f;
		GameControl.isTouch = true;
		crazyMice.getMouse().SetActive (true);
		if (isHaveCat) {
			crazyCat.getMouse().SetActive (true);
		}
		
		
		dialogPause.SetActive (false);
		dialogObject.SetActive(false);
		isLose = false;
		
	}
	
	/// <summary>
	/// Disabling this object runs OnDisable, which clears the board and ends the round; enabling it
	/// again runs OnEnable.
	/// </summary>
	void helpGameFuntion()
	{
		helpGame.SetActive(true);
		gameObject.SetActive(false);
	}
	
	void twFuntion()
	{
		
		
	}
	
	
	/// <summary>
	/// Decides, before the tiles slide, whether the animal at (valueX, valueY) can step one cell in
	/// direction value. It returns GLUE or TRAP when that cell holds one, an item code when it
	/// holds an item, 1 when the cell is or will become free, and 0 when it stays blocked. For an
	/// item or a result of 1 it moves the marker, setting 0 on the old cell and -1 on the next one,
	/// which reserves that cell so tiles do not slide into it.
	/// </summary>
	int checkAnimalRun (int value, int valueX, int valueY)
	{
		switch (value) {
		case 0:
			// For glue or a trap, both markers are cleared, so the animal's own cell is no longer
			// reserved, and the code ends the move.
			if(valueBox[valueX,valueY+1]==Contants.GLUE || valueBox[valueX,valueY+1]==Contants.TRAP)
			{
				valuePositionMouse[valueX,valueY]=0;
				valuePositionMouse[valueX,valueY+1]=0;
				if(valueBox[valueX,valueY+1]==Contants.GLUE)
				{
					return Contants.GLUE;
				}
				else
					return Contants.TRAP;
			}
			// A hidden cell always blocks.
			if (valueBox [valueX, valueY + 1] == -1000) {
				return 0;
			}
			// The other animal's cell counts as free and no marker is moved; Update then handles
			// the meeting.
			if (valuePositionMouse[valueX, valueY + 1] == -999 || valuePositionMouse[valueX, valueY + 1] == -1) {
				return 1;
			}
			// An item in the next cell is stepped onto directly, and its code is returned for
			// mouseRun.
			if (valueBox [valueX, valueY + 1] < -2) {
				valuePositionMouse[valueX, valueY ] = 0;
				valuePositionMouse[valueX, valueY + 1] = -1;
				return valueBox [valueX, valueY + 1];
			} 
			// Otherwise the cells ahead are scanned to predict the slide. The first item met ends
			// the scan, and the step is allowed only if a gap or an equal pair lies before that
			// item. Before any item, an empty free cell or an equal neighbouring pair means the
			// row will compress and open the next cell. For example, with the mouse in column 0
			// followed by 2, 4, 0, there is no pair, but the last cell is empty, so the tiles
			// shift right and the mouse may step.
			if (valueY < (totalBox - 2)) {
				for (int i = 1; i < (totalBox - valueY - 1); i++) {
					if (valueBox [valueX, valueY + i] < -1) {
						for (int k = valueY; k < valueY + i - 1; k++) {
							if ((valueBox [valueX, k + 1] == 0 && valuePositionMouse [valueX, k+1] == 0) || valueBox [valueX, k] == valueBox [valueX, k + 1]) {
								valuePositionMouse [valueX, valueY ] = 0;
								valuePositionMouse [valueX, valueY + 1] = -1;
								return 1;
							}
						}
						return 0;
					} else {
						if (valueBox [valueX, valueY + i] == 0 || valueBox[valueX, valueY + i] == valueBox[valueX,valueY + i +1]) {
							if (valuePositionMouse [valueX, valueY + i] == 0) {
								valuePositionMouse [valueX, valueY ] = 0;
								valuePositionMouse [valueX, valueY + 1] = -1;
								return 1;
							}
						}
					}
				}
				if (valueBox [valueX, totalBox - 1] == 0 &&valuePositionMouse [valueX, totalBox - 1] == 0 ) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX, valueY + 1] = -1;
					return 1;
				}
			} else {
				// Next to the edge there is nothing beyond to compress, so the step needs the next
				// cell to be empty.
				if (valueBox [valueX, valueY + 1] == 0) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX, valueY + 1] = -1;
					return 1;
				}
			}
			break;
		// Same rules, toward column 0.
		case 1:
			if(valueBox[valueX,valueY-1]==Contants.TRAP || valueBox[valueX,valueY-1]==Contants.GLUE)
			{
				valuePositionMouse[valueX,valueY]=0;
				valuePositionMouse[valueX,valueY-1]=0;
				if(valueBox[valueX,valueY-1]==Contants.GLUE)
				{
					return Contants.GLUE;
				}
				else
					return Contants.TRAP;
			}
			if (valueBox [valueX, valueY - 1] == -1000) {
				return 0;
			}
			if (valuePositionMouse[valueX, valueY - 1] == -999 || valuePositionMouse[valueX, valueY - 1] == -1) {
				return 1;
			}
			if (valueBox [valueX, valueY -1] < -2) {
				valuePositionMouse[valueX, valueY ] = 0;
				valuePositionMouse[valueX, valueY - 1] = -1;
				return valueBox [valueX, valueY -1];
			} 
			if (valueY > 1) {
				for (int i = 1; i < valueY; i++) {
					if (valueBox [valueX, valueY - i] < -1) {
						for (int k = valueY; k > valueY-i+1; k--) {
							if (valueBox [valueX, k - 1] == 0 || valueBox [valueX, k] == valueBox [valueX, k - 1]) {
								if (valuePositionMouse [valueX, k - 1] == 0){
									valuePositionMouse [valueX, valueY ] = 0;
									valuePositionMouse [valueX, valueY - 1] = -1;
									return 1;
								}
							}
						}
						return 0;
					} else {
						if (valueBox [valueX, valueY - i] == 0 || valueBox[valueX, valueY - i] == valueBox[valueX,valueY - i -1]) {
							if (valuePositionMouse [valueX, valueY - i] == 0) {
								valuePositionMouse [valueX, valueY ] = 0;
								valuePositionMouse [valueX, valueY - 1] = -1;
								return 1;
							}
						}
					}
				}
				if (valueBox [valueX, 0] == 0 &&valuePositionMouse [valueX, 0] == 0) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX, valueY - 1] = -1;
					return 1;
				}
			} else {
				if (valueBox [valueX, valueY - 1] == 0) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX, valueY - 1] = -1;
					Debug.LogError("1");
					return 1;
				}
			}
			
			break;
		// Same rules, toward the last row.
		case 2:
			if(valueBox[valueX+1,valueY]==Contants.TRAP || valueBox[valueX+1,valueY]==Contants.GLUE)
			{
				valuePositionMouse[valueX,valueY]=0;
				valuePositionMouse[valueX+1,valueY]=0;
				if(valueBox[valueX+1,valueY]==Contants.GLUE)
				{
					return Contants.GLUE;
				}
				else
					return Contants.TRAP;
			}
			
			if (valueBox [valueX + 1, valueY] == -1000) {
				return 0;
			}
			if (valuePositionMouse[valueX + 1, valueY] == -999 || valuePositionMouse[valueX + 1, valueY] == -1) {
				return 1;
			}
			if (valueBox [valueX + 1, valueY] < -2) {
				valuePositionMouse[valueX, valueY ] = 0;
				valuePositionMouse[valueX + 1, valueY ] = -1;
				return valueBox [valueX + 1, valueY];
			} 
			if (valueX < (totalBox - 2)) {
				for (int i = 1; i < (totalBox - valueX - 1); i++) {
					if (valueBox [valueX + i, valueY] < -1) {
						for (int k = valueX; k < valueX + i - 1; k++) {
							if (valueBox [k + 1, valueY] == 0 || valueBox [k, valueY] == valueBox [k + 1, valueY]) {
								if (valuePositionMouse [k + 1, valueY] == 0) {
									valuePositionMouse [valueX, valueY ] = 0;
									valuePositionMouse [valueX + 1, valueY ] = -1;
									return 1;
								}
							}
						}
						return 0;
					} else {
						if (valueBox [valueX + i, valueY] == 0 || valueBox[valueX + i, valueY] == valueBox[valueX + i + 1,valueY]) {
							if (valuePositionMouse [valueX + i, valueY] == 0) {
								valuePositionMouse [valueX, valueY ] = 0;
								valuePositionMouse [valueX + 1, valueY ] = -1;
								return 1;
							}
						}
					}
				}
				if (valueBox [totalBox - 1, valueY] == 0 && valuePositionMouse [totalBox - 1, valueY] == 0) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX + 1, valueY] = -1;
					return 1;
				}
			} else {
				if (valueBox [valueX + 1, valueY] == 0) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX + 1, valueY] = -1;
					Debug.LogError("2");
					return 1;
				}
			}
			break;
		// Same rules, toward row 0.
		case 3:
			if(valueBox[valueX-1,valueY]==Contants.GLUE || valueBox[valueX-1,valueY]==Contants.TRAP)
			{
				valuePositionMouse[valueX,valueY]=0;
				valuePositionMouse[valueX-1,valueY]=0;
				if(valueBox[valueX-1,valueY]==Contants.GLUE)
				{
					return Contants.GLUE;
				}
				else
					return Contants.TRAP;
			}
			if (valueBox [valueX - 1, valueY] == -1000) {
				return 0;
			}
			if (valuePositionMouse[valueX - 1, valueY] == -999 || valuePositionMouse[valueX - 1, valueY] == -1) {
				return  1;
			}
			if (valueBox [valueX - 1, valueY] < -2) {
				valuePositionMouse[valueX, valueY ] = 0;
				valuePositionMouse[valueX - 1, valueY ] = -1;
				return valueBox [valueX - 1, valueY];
			} 
			if (valueX > 1) {
				for (int i = 1; i < valueX; i++) {
					if (valueBox [valueX - i, valueY] < -1) {
						for (int k = valueX; k > valueX-i+1; k--) {
							if (valueBox [k-1, valueY] == 0 || valueBox [k, valueY] == valueBox [k-1, valueY]) {
								if (valuePositionMouse [k - 1, valueY] == 0) {
									valuePositionMouse [valueX, valueY ] = 0;
									valuePositionMouse [valueX - 1, valueY ] = -1;
									return 1;
								}
							}
						}
						return 0;
					} else {
						if (valueBox [valueX - i, valueY] == 0 || valueBox[valueX - i, valueY] == valueBox[valueX-i-1,valueY]) {
							if (valuePositionMouse [valueX - i, valueY] == 0) {
								valuePositionMouse [valueX, valueY ] = 0;
								valuePositionMouse [valueX - 1, valueY ] = -1;
								return 1;
							}
						}
					}
				}
				if (valueBox [0, valueY] == 0 && valuePositionMouse [0, valueY] == 0) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX - 1, valueY] = -1;
					return 1;
				}
			} else {
				if (valueBox [valueX - 1, valueY] == 0) {
					valuePositionMouse [valueX, valueY] = 0;
					valuePositionMouse [valueX - 1, valueY] = -1;
					Debug.LogError("9");
					return 1;
				}
				
			}
			
			break;
		}
		return 0;
	}
	
	
	
	
	
	/// <summary>
	/// Returns true when no two side-by-side or stacked cells hold the same non-negative value. A
	/// match ends that row's scan early, so count falls short of box.Length; two adjacent zeros
	/// also count as a match. Returns false while checkLose is set.
	/// </summary>
	bool checkLoseFuntion()
	{
		int count;
		if (!checkLose) {
			count = 0;
			for (int i = 0; i < totalBox; i++) {
				for (int j = 0; j < totalBox; j++) {
					if (i + 1 < totalBox) {
						if (valueBox [i, j] == valueBox [i + 1, j]  && valueBox[i,j] >=0) {
							break;
						}
					}
					if (j + 1 < totalBox) {
						if (valueBox [i, j] == valueBox [i, j + 1] && valueBox[i,j] >=0) {
							break;
						}
					}
					count ++;
					
				}
			}
			
			
			if (count == box.Length) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// After 0.2 seconds, stops a tile's rotation tween and levels it; a null tile is ignored.
	/// </summary>
	public IEnumerator stopAnim(GameObject box)
	{
		if(box!=null){
			yield return new WaitForSeconds(0.2f);
			box.GetComponent<TweenRotation>().enabled=false;
			box.transform.eulerAngles = new Vector3(0, 0,0);
		}
	}
	
	/// <summary>
	/// Enters boom targeting. It needs play to be running, no targets already shown and at least
	/// one boom. A clickable target is placed over every trap or glue cell, named with its cell
	/// index and wired to Explose; isBoom is set only if at least one target was placed.
	/// </summary>
	void boomItemClick()
	{
		if (GameControl.isTouch && !isBoom && constants.getItem(Contants.BOOM) > 0) {
			clearBoom();
			arrBoom.Clear();
			ArrayList listArr = returnArrayBoom ();
			for (int i = 0; i < listArr.Count; i ++) {
				if (valueBox [(int)listArr [i] / totalBox, (int)listArr [i] - ((int)listArr [i] / totalBox) * totalBox] != 0) {
					GameObject target1 = Instantiate (target, box [(int)listArr [i]].transform.position, Quaternion.identity) as GameObject;
					arrBoom.Add (target1);
					target1.transform.parent = boxParent.transform;
					target1.name = "" + (int)listArr [i];
					target1.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "Explose"));
					
					target1.GetComponent<UISprite> ().depth = 4;
					isBoom = true;
				}
			}
		}
		
	}
	/// <summary>
	/// Enters hammer targeting over numbered tiles in the up to eight cells around the mouse, with
	/// each target wired to Put.
	/// </summary>
	void hammerItemClick()
	{
		if (GameControl.isTouch && !isBoom && constants.getItem(Contants.HAMMER) >0) {
			clearBoom();
			arrBoom.Clear();
			
			ArrayList listArr = returnArrayThunder ();
			for (int i = 0; i < listArr.Count; i ++) {
				if (valueBox [(int)listArr [i] / totalBox, (int)listArr [i] - ((int)listArr [i] / totalBox) * totalBox] > 0) {
					GameObject target1 = Instantiate (target, box [(int)listArr [i]].transform.position, Quaternion.identity) as GameObject;
					arrBoom.Add (target1);
					target1.transform.parent = boxParent.transform;
					target1.name = "" + (int)listArr [i];
					target1.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "Put"));
					target1.GetComponent<UISprite> ().depth = 4;
					isBoom = true;
				}
			}
		}
		
	}
	/// <summary>
	/// Uses a key from stock to open the locked exit without the mouse walking onto a key tile: it
	/// starts the unlock bar and takes one key.
	/// </summary>
	void keyItemClick()
	{
		if (GameControl.isTouch && isHoleLock && constants.getItem(Contants.KEY) >0) {
			isHoleLock = false;
			isCheckUnLock = true;
			int itemKey = constants.getItem (Contants.KEY);
			itemKey--;
			constants.setItem (itemKey, Contants.KEY);
			countItem[2].GetComponent<UILabel>().text = "" + itemKey;
		}
	}
	/// <summary>
	/// Handles a click on a boom target. UIButton.current is the clicked target, whose name holds
	/// the cell index. One boom is spent, the camera shakes for a second, the tile is destroyed,
	/// any countdown is cancelled and all targets are removed.
	/// </summary>
	public void Explose()
	{
		if (GameControl.isTouch && isBoom) {
			Handheld.Vibrate();
			StopCoroutine("stopShake");
			camera.GetComponent<TweenPosition>().enabled=true;
			StartCoroutine(stopShake(1f));
			
			int item = constants.getItem (Contants.BOOM);
			item --;
			constants.setItem (item, Contants.BOOM);
			countItem [0].GetComponent<UILabel> ().text = "" + item;
			
			int value = int.Parse (UIButton.current.transform.name);
			soundManager.setSound(boomClip, box[value]);
			showEffect (boom, 2, value);
			valueBox [value / totalBox, value - (value / totalBox) * totalBox] = 0;
			Destroy (boxControl [value / totalBox, value - (value / totalBox) * totalBox].getBox ());
			boxControl [value / totalBox, value - (value / totalBox) * totalBox] = null;
			if (checkTime) {
				initTimer ();
			}
			clearBoom ();
		}
	}
	/// <summary>
	/// Stops the camera shake tween after time seconds.
	/// </summary>
	IEnumerator stopShake(float time)
	{
		yield return new WaitForSeconds(time);
		camera.GetComponent<TweenPosition>().enabled=false;
	}
	/// <summary>
	/// Hammer version of Explose: spends one hammer, shakes for half a second and destroys the
	/// chosen tile.
	/// </summary>
	public void Put()
	{
		if (GameControl.isTouch && isBoom) {
			Handheld.Vibrate();
			StopCoroutine("stopShake");
			camera.GetComponent<TweenPosition>().enabled=true;
			StartCoroutine(stopShake(0.5f));
			
			int item = constants.getItem (Contants.HAMMER);
			item --;
			constants.setItem (item, Contants.HAMMER);
			countItem [1].GetComponent<UILabel> ().text = "" + item;
			
			int value = int.Parse (UIButton.current.transform.name);
			soundManager.setSound(thunderClip, box[value]);
			showEffect (hammer, 2, value);
			valueBox [value / totalBox, value - (value / totalBox) * totalBox] = 0;
			Destroy (boxControl [value / totalBox, value - (value / totalBox) * totalBox].getBox ());
			boxControl [value / totalBox, value - (value / totalBox) * totalBox] = null;
			if (checkTime) {
				initTimer ();
			}
			clearBoom ();
		}
	}
	
	/// <summary>
	/// Spawns the effect at cell pos under the particle camera and destroys it after time seconds;
	/// effectObject holds only the latest instance.
	/// </summary>
	void showEffect(GameObject effect,int time,int pos)
	{
		effectObject = Instantiate (effect, box [pos].transform.position, Quaternion.identity) as GameObject;
		effectObject.transform.parent = practicleCamera.transform;
		
		Destroy (effectObject, time);
		
	}
	
	/// <summary>
	/// Removes every target marker and leaves targeting mode.
	/// </summary>
	void clearBoom()
	{
		for (int i =0; i < arrBoom.Count; i ++) {
			Destroy((GameObject)arrBoom[i]);
		}
		arrBoom.Clear();
		isBoom = false;
	}
	
	/// <summary>
	/// Lists the cells around the mouse that lie on the board, checking row and column edges for
	/// each. On a 4x4 board with the mouse in cell 0, it gives 1, 4 and 5.
	/// </summary>
	ArrayList returnArrayThunder()
	{
		ArrayList arr = new ArrayList ();
		if (currentPos % totalBox + 1 < totalBox) {
			arr.Add (currentPos + 1);
		}
		if (currentPos % totalBox - 1 >= 0) {
			arr.Add (currentPos - 1);
		}
		if (currentPos / totalBox < totalBox - 1) {
			arr.Add (currentPos + totalBox);
		}
		if (currentPos / totalBox > 0) {
			arr.Add (currentPos - totalBox);
		}
		
		if (currentPos / totalBox > 0 && currentPos % totalBox - 1 >= 0) {
			arr.Add (currentPos - totalBox - 1);
		}
		if (currentPos / totalBox > 0 && currentPos % totalBox + 1 < totalBox) {
			arr.Add (currentPos - totalBox+1);
		}
		if (currentPos/totalBox < totalBox -1 && currentPos % totalBox - 1 >=0){
			arr.Add (currentPos + totalBox - 1);
		}
		if (currentPos/totalBox < totalBox -1 && currentPos % totalBox + 1 < totalBox){
			arr.Add (currentPos + totalBox + 1);
		}
		return arr;
	}
	
	/// <summary>
	/// Lists every trap or glue cell; these are the only cells that can be boom targets.
	/// </summary>
	ArrayList returnArrayBoom()
	{
		ArrayList arr = new ArrayList ();
		for (int i = 0; i < totalBox; i++) {
			for (int j =0; j<totalBox; j++) {
				if (valueBox [i, j] == Contants.TRAP || valueBox [i, j] == Contants.GLUE) {
					arr.Add (i * totalBox + j);
				} else {
					continue;
				}
			}
		}
		
		return arr;
	}
	
	
	/// <summary>
	/// After 0.55 seconds, clears the mouse's direction flags, stops its tween and allows swipes
	/// again. mouseRun passes this name to the Mouse it moves.
	/// </summary>
	IEnumerator stopRunMouse()
	{
		yield return new WaitForSeconds(0.55f);
		crazyMice.getMouse().GetComponent<Animator>().SetBool("left",false);
		crazyMice.getMouse().GetComponent<Animator>().SetBool("right",false);
		crazyMice.getMouse().GetComponent<Animator>().SetBool("up",false);
		crazyMice.getMouse().GetComponent<Animator>().SetBool("down",false);
		crazyMice.getMouse().GetComponent<TweenPosition>().enabled = false;
		isCheckMouseMove = true;
	}
	/// <summary>
	/// Cat version of stopRunMouse; it also allows swipes again.
	/// </summary>
	IEnumerator stopRunCat()
	{
		yield return new WaitForSeconds(0.55f);
		crazyCat.getMouse().GetComponent<Animator>().SetBool("left",false);
		crazyCat.getMouse().GetComponent<Animator>().SetBool("right",false);
		crazyCat.getMouse().GetComponent<Animator>().SetBool("up",false);
		crazyCat.getMouse().GetComponent<Animator>().SetBool("down",false);
		crazyCat.getMouse().GetComponent<TweenPosition>().enabled = false;
		isCheckMouseMove = true;
	}
	
	/// <summary>
	/// Places a treat in the free cell chosen by generateNumber, based on the score: CAKE1 when the
	/// score is an odd multiple of 5, CAKE2 when it is a multiple of 10, and candy otherwise. For
	/// example, 15 gives CAKE1, 20 gives CAKE2 and 7 gives candy. A position of -1 marks the round
	/// as lost instead. isEatCake is cleared, so one treat is placed per pickup.
	/// </summary>
	void generateCake(int position)
	{
		
		if (position == -1) {
			isLose = true;
			return;
		}
		countGenerateCake ++;
		if (GameControl.score/5%2 != 0 && GameControl.score%5 ==0) {
			valueBox [position / totalBox, position - (position / totalBox) * totalBox] = Contants.CAKE1;
		} else if(GameControl.score%10 ==0) {
			valueBox [position / totalBox, position - (position / totalBox) * totalBox] = Contants.CAKE2;
		}else{
			valueBox [position / totalBox, position - (position / totalBox) * totalBox] = Contants.CANDY;
		}
		initStateBox (position / totalBox, position - (position / totalBox) * totalBox);
		soundManager.setSound(generateClip, gameObject);
		isEatCake = false;
	}
	
}
