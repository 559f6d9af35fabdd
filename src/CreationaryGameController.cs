/// <summary>
/// Runs one round of a guess-the-model puzzle: it gets a model, assigns answer icons, counts down,
/// lets the model reassemble while the round score drains, then judges the player's pick and shows
/// a win or loss before loading the next scene. Control runs through an FSMManager whose enter,
/// update and exit callbacks are registered in Start and driven each frame from Update. Most states
/// time themselves by comparing Time.time with mTimeStamp. The pause state measures how long it
/// lasted in mTimeStampDelta, so countdown and reassembly can move mTimeStamp forward when they
/// resume. The static menuDisplayed flag on CreationaryGameMenuButton is polled to decide when to
/// pause and resume, and the static total score carries across scene loads.
/// </summary>
public class CreationaryGameController : UnityEngine.MonoBehaviour {	
	public const int STATE_IDLE				= 0;
	public const int STATE_COUNTDOWN		= 1;
	public const int STATE_REASSEMBLY		= 2;
	public const int STATE_LOSE				= 3;
	public const int STATE_WIN				= 4;
	public const int STATE_PAUSED_MENU		= 5;
	public const int STATE_COLOR_NOTIFICATION = 6;
	
	private const int COUNTDOWN_TIME = 3;
	private const int END_GAME_DELAY = 4;
	private const int COLOR_SHIFT_MESSAGE_DELAY = 3;
	
	private const string MESSAGE_LOADING = "Loading...";
	private const string MESSAGE_PUZZLE_WIN = "Great job!";
	private const string MESSAGE_PUZZLE_LOSE = "You lost!";
	
	// Public Properties.
	public CreationaryModel 					model;
	public CreationaryGameAnswer[]				answers;
	
	public UnityEngine.GUIText[]				textGameMessaging;
	public UnityEngine.GUIText[]				textCountdownMessaging;
	public UnityEngine.GUIText					textGameScore;
	public UnityEngine.GUIText					textRoundScore;
	public UnityEngine.GUIText					textPuzzleNumber;
	
	public UnityEngine.AudioClip				winSound;
	public UnityEngine.AudioClip				loseSound;
	public UnityEngine.AudioClip				selectAnswerSound;
	public UnityEngine.GameObject				musicController;
	
	public UnityEngine.GUITexture				dieIcon;
	public UnityEngine.Texture2D				randomIncorrectAnswer;
	
	public UnityEngine.GameObject				colorShiftNotificationPrefab;
	
	public UnityEngine.Animation[]				answerAnimations;
	
	// Private Properties.
	private UnityEngine.GameObject 				mMessagingPanel;
	private UnityEngine.GameObject 				mColorShiftPanel;
	private CreationaryGameAnswer				mCorrectAnswer;
	private FSMManager							mStateMachine;
	
	private float					mTimeStamp;
	private float					mTimeStampPaused;
	private float					mTimeStampDelta;
	
	private	bool					mCanAnswer;
	private bool					mAnsweredCorrectly;
	
	private int						mScore;
	
	private UnityEngine.Vector3		mModelStartPosition;
	private UnityEngine.Vector3		mMouseOffset;
	
	private UnityEngine.WWW			mAssetLoader;
	
	public UnityEngine.Transform			fireworkPrefab;
	public float					fireworkClosestDistance = 10.0f;
	public float					fireworkFurthestDistance = 14.0f;
	
	/// <summary>
	/// Static, so the running total carries over from one puzzle scene to the next until ResetScore
	/// is called.
	/// </summary>
	private static int mTotalScore = 0;
	
	public static int GetScore() { return mTotalScore; }
	public static void ResetScore() { mTotalScore = 0; }
	
	// Start.
	void Start () {
		// The state machine must exist before TestPuzzle or ContinueSetup calls gotoState.
		mStateMachine = new FSMManager();
				
		mStateMachine.addState(STATE_IDLE, "CreationaryGameController::STATE_IDLE", IdleEnter, IdleUpdate, null);
		mStateMachine.addState(STATE_COUNTDOWN, "CreationaryGameController::STATE_COUNTDOWN", CountdownEnter, CountdownUpdate, CountdownExit);
		mStateMachine.addState(STATE_REASSEMBLY, "CreationaryGameController::STATE_REASSEMBLY", ReassemblyEnter, ReassemblyUpdate, ReassemblyExit);
		mStateMachine.addState(STATE_LOSE, "CreationaryGameController::STATE_LOSE", LoseEnter, LoseUpdate, LoseExit);
		mStateMachine.addState(STATE_WIN, "CreationaryGameController::STATE_WIN", WinEnter, WinUpdate, WinExit);
		mStateMachine.addState(STATE_PAUSED_MENU, "CreationaryGameController::STATE_PAUSED_MENU", PausedMenuEnter, PausedMenuUpdate, null);
		mStateMachine.addState(STATE_COLOR_NOTIFICATION, "CreationaryGameController::STATE_COLOR_NOTIFICATION", ColorShiftEnter, ColorShiftUpdate, null);
		
		SetTotalScore(mTotalScore);

		SetGameMessage(MESSAGE_LOADING);
		
		// Puzzles run five per difficulty, so the overall number is the puzzle index plus five for
		// each earlier difficulty: puzzle 2 at difficulty 2 gives 7, shown as "7 of 15".
		var currentPuzzleNum = CreationaryMain.CurrentPuzzle + (CreationaryMain.CurrentDifficulty - 1) * 5;
		textPuzzleNumber.text = currentPuzzleNum + " of " + 15;
		
		// A model already placed in the scene skips bundle loading and starts at once; otherwise
		// the model is fetched asynchronously.
		if (model != null) {
			TestPuzzle();
		} else {
			StartCoroutine(LoadAssetBundle());
		}
	}
	
	System.Collections.IEnumerator LoadAssetBundle () {
		UnityEngine.Debug.Log("Puzzle Pack File to Load: " + 
			CreationaryMain.PUZZLE_PACK_FILES[CreationaryMain.CurrentAssetPack] + 
			CreationaryMain.CurrentCategory + ".unity3d"
		);
	
		mAssetLoader = new UnityEngine.WWW(
			CreationaryMain.PUZZLE_PACK_FILES[CreationaryMain.CurrentAssetPack] + 
			CreationaryMain.CurrentCategory + ".unity3d"
		);
		
		// Suspends the coroutine until the download finishes; no state is entered before then, so
		// the loading message stays on screen.
		yield return mAssetLoader;
		
		// ContinueSetup reads the bundle from this shared slot, so it is filled just for that call
		// and cleared afterwards; mAssetLoader still holds the bundle so IdleUpdate can unload it.
		CreationaryMain.PUZZLE_PACKS[CreationaryMain.CurrentAssetPack] = mAssetLoader.assetBundle;
		
		ContinueSetup();
		
		CreationaryMain.PUZZLE_PACKS[CreationaryMain.CurrentAssetPack] = null;
	}
	
	void TestPuzzle (){
		SetGameMessage("");
	
		// Stored so OnSelectAnswer can put the model back where it began.
		mModelStartPosition = model.transform.position;
		PickCorrectAnswer();
	
		// The die icon springs up from zero scale to its current size over 0.75 seconds.
		System.Collections.Hashtable args = new System.Collections.Hashtable();
		args.Add("scale", UnityEngine.Vector3.zero);
		args.Add("easetype", iTween.EaseType.spring);
		args.Add("time", 0.75f);
		
		dieIcon.texture = model.categoryIcon;
		iTween.ScaleFrom(dieIcon.gameObject, args);
		
		
		
		var currentPuzzleNum = CreationaryMain.CurrentPuzzle + (CreationaryMain.CurrentDifficulty - 1) * 5;
		textPuzzleNumber.text = currentPuzzleNum + " of " + 15;
		
		// Clears a menu flag left over from an earlier scene, so the countdown does not divert
		// into the pause state.
		CreationaryGameMenuButton.menuDisplayed = false;
		
		mStateMachine.gotoState(CreationaryGameController.STATE_COUNTDOWN);
		
		foreach(UnityEngine.Animation animation in answerAnimations){
		   animation.Play();
		}
	}
	
	void ContinueSetup() {
		// The puzzle name selects which prefab to load from the bundle; the instantiated copy's
		// CreationaryModel drives the round.
		UnityEngine.Object puzzleAsset = CreationaryMain.PUZZLE_PACKS[CreationaryMain.CurrentAssetPack].Load(CreationaryMain.CurrentPuzzleName);
		
		SetGameMessage(string.Empty);
		
		UnityEngine.MonoBehaviour.print(puzzleAsset + "::" + puzzleAsset.name);
		UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate(puzzleAsset);
		model = prefab.GetComponent<CreationaryModel>();
		
		mModelStartPosition = model.transform.position;
		PickCorrectAnswer();
	
		System.Collections.Hashtable args = new System.Collections.Hashtable();
		args.Add("scale", UnityEngine.Vector3.zero);
		args.Add("easetype", iTween.EaseType.spring);
		args.Add("time", 0.75f);
		
		dieIcon.texture = model.categoryIcon;
		iTween.ScaleFrom(dieIcon.gameObject, args);
		
		var currentPuzzleNum = CreationaryMain.CurrentPuzzle + (CreationaryMain.CurrentDifficulty - 1) * 5;
		
		// Puzzle 6 is the first at difficulty 2, so a color-shift notice plays before its
		// countdown; the scene-placed model path in TestPuzzle never shows it.
		if (currentPuzzleNum == 6) {
			mStateMachine.gotoState(CreationaryGameController.STATE_COLOR_NOTIFICATION);
		}
		else {
			mStateMachine.gotoState(CreationaryGameController.STATE_COUNTDOWN);
		}
		
		CreationaryGameMenuButton.menuDisplayed = false;
		
		foreach(UnityEngine.Animation animation in answerAnimations){
		   animation.Play();
		}
	}
	
	void Update () {
		// The state machine takes whole milliseconds, so frame time is truncated: 0.0167 seconds
		// becomes 16.
		mStateMachine.update((int)(UnityEngine.Time.deltaTime * 1000));
		musicController.audio.mute = !CreationaryMain.musicOn;
	}
	
	public void OnSelectAnswer(CreationaryGameAnswer _answer) {
		// Only one pick per round counts, and only after reassembly has begun.
		if (mCanAnswer == false) {
			return;
		}
	
		model.transform.position = mModelStartPosition;
	
		mCanAnswer = false;
		// Switches the model to finishing itself at double speed; ReassemblyUpdate then drives
		// this through CompleteModel.
		model.BeginCompleteModel();
		model.SetDelay(0);
		model.SetTimePerPiece(model.GetTimePerPiece() / 2);
	
		if (CreationaryMain.musicOn == true) {
			audio.PlayOneShot(selectAnswerSound);	
		}
		
		_answer.ShowHighlight(_answer == mCorrectAnswer);
		mAnsweredCorrectly = (_answer == mCorrectAnswer);
		
		// The chosen answer grows by a quarter and the others shrink by a quarter, so the pick
		// stands out.
		foreach (CreationaryGameAnswer answer in answers) {
			UnityEngine.Vector3 scale = answer.guiTexture.transform.localScale;
			
			if (answer == _answer) {
				scale.Scale(new UnityEngine.Vector3(1.25f, 1.25f));

			} else {
				scale.Scale(new UnityEngine.Vector3(0.75f, 0.75f));
			}
			
			answer.guiTexture.transform.localScale = scale;
		}
	}
	
	void ColorShiftEnter() {
		mColorShiftPanel = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate(colorShiftNotificationPrefab);
		mTimeStamp = UnityEngine.Time.time;
	}
	void ColorShiftUpdate(int _dt) {
		// Elapsed time is truncated to whole seconds, so with a delay of 3 the panel stays until
		// secondsLeft reaches -1, about four seconds.
		var delta = (int)(UnityEngine.Time.time - mTimeStamp);
		var secondsLeft = COLOR_SHIFT_MESSAGE_DELAY - delta;
		
		if (secondsLeft < 0) {
			UnityEngine.Object.Destroy(mColorShiftPanel);
			mStateMachine.gotoState(CreationaryGameController.STATE_COUNTDOWN);
		}
	}
	
	void CountdownEnter() {
		// Coming back from the pause menu keeps the original start time, moved forward by the
		// paused duration, so the countdown resumes where it stopped.
		if (mStateMachine.getPreviousStateId() != CreationaryGameController.STATE_PAUSED_MENU) {
			mTimeStamp = UnityEngine.Time.time;
			SetScore(model.basePointValue);
			mMessagingPanel = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate(CreationaryMain.GetInstance().gameCountdownPrefab);
		} else {
			mTimeStamp += mTimeStampDelta;
		}
	}
	void CountdownUpdate(int _dt) {
		var delta = (int)(UnityEngine.Time.time - mTimeStamp);
		// Shows "3...", "2..." and "1...", then "BUILD!", one second each, and leaves the state
		// once four whole seconds have passed.
		var secondsLeft = COUNTDOWN_TIME - delta;
		
		if (secondsLeft < 0) {
			SetCountdownMessage(string.Empty);
			// If the menu opened during the countdown, the round goes to the pause state instead
			// of starting.
			if (CreationaryGameMenuButton.menuDisplayed == true) {
				mStateMachine.gotoState(CreationaryGameController.STATE_PAUSED_MENU);
			} else {
				mStateMachine.gotoState(CreationaryGameController.STATE_REASSEMBLY);
			}
		} else if (secondsLeft == 0) {
			SetCountdownMessage("BUILD!");
		} else {
			SetCountdownMessage(secondsLeft + "...");
		}
	}
	
	void CountdownExit() {
		// Leaving for the pause menu keeps the countdown panel and skips music and difficulty, so
		// these run only on the exit that starts reassembly.
		if (CreationaryGameMenuButton.menuDisplayed == false) {
			UnityEngine.Object.Destroy(mMessagingPanel);
			mMessagingPanel = null;
			
			if (CreationaryMain.musicOn == true) {
				musicController.audio.Play();
			}
			
			model.SetDifficulty(CreationaryMain.CurrentDifficulty);
		}
		
	}
	
	void ReassemblyEnter() {
		// Resuming from pause must not restart the reassembly or restore the full score.
		if (mStateMachine.getPreviousStateId() != CreationaryGameController.STATE_PAUSED_MENU) {
			model.BeginReassembly();
			SetScore(model.basePointValue);
			mCanAnswer = true;
			mTimeStamp = UnityEngine.Time.time;
		} else {
			mTimeStamp += mTimeStampDelta;
		}
	}
	void ReassemblyUpdate(int _dt) {
		var isDone = false;
		// Until an answer is picked, the model reassembles and the score drains; after a pick, the
		// model is completed and the result is judged.
		if (mCanAnswer == true) {
			isDone = model.ReassemblePieces(_dt);
			
			var elapsed = UnityEngine.Time.time - mTimeStamp;
			// Points fall linearly over buildTime. With 1000 base points and a 20-second build
			// time, 5 seconds costs 250 points and leaves 750; SetScore floors the result at 0.
			var pointsLost = (int)(elapsed / model.buildTime * model.basePointValue);
			SetScore(model.basePointValue - pointsLost);
			
			// Losing by timeout needs both a zero score and a finished reassembly.
			if (mScore == 0 && isDone) {
				mStateMachine.gotoState(CreationaryGameController.STATE_LOSE);
			}
		} else {
			isDone = model.CompleteModel(_dt);
			if (isDone == true) {
				if (mAnsweredCorrectly == true) {
					// Only a correct pick adds the round score to the persistent total.
					SetTotalScore(mScore + mTotalScore);
					mStateMachine.gotoState(CreationaryGameController.STATE_WIN);
				} else {
					SetScore(0);
					mStateMachine.gotoState(CreationaryGameController.STATE_LOSE);
				}
			}
		}
	}
	void ReassemblyExit() {
	}
	
	void LoseEnter() {
		model.BeginDisassembly();
		mTimeStamp = UnityEngine.Time.time;
		SetScore(0);
		
		if (CreationaryMain.musicOn) {
			audio.PlayOneShot(loseSound);
		}
	}
	void LoseUpdate(int _dt) {
		// The wait starts only once disassembly reports done, but it is measured from LoseEnter.
		// The state ends when disassembly is finished and at least two whole seconds have passed.
		if (model.DisassemblePieces(_dt)) {
			var delta = (int)(UnityEngine.Time.time - mTimeStamp);
			var secondsLeft = END_GAME_DELAY - 2 - delta;
			
			if (secondsLeft < 1) {
				mStateMachine.gotoState(CreationaryGameController.STATE_IDLE);
			}
		}
	}
	void LoseExit() {
		// This runs on the move to idle, so the loss message and panel show during the idle wait.
		SetGameMessage(MESSAGE_PUZZLE_LOSE);
		mMessagingPanel = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate(CreationaryMain.GetInstance().gameMessagingPrefab);
	}
	
	void WinEnter() {
		mTimeStamp = UnityEngine.Time.time;
		model.BeginSpin();
		
		if (CreationaryMain.musicOn) {
			audio.PlayOneShot(winSound);
		}
		
		CreateFireworks();
	}
	void WinUpdate(int _dt) {
		// As in the lose state, but with the full four-second delay from WinEnter once the spin
		// reports finished.
		if (model.SpinModel(_dt)){
			var delta = (int)(UnityEngine.Time.time - mTimeStamp);
			var secondsLeft = END_GAME_DELAY - delta;
			
			if (secondsLeft < 1) {
				mStateMachine.gotoState(CreationaryGameController.STATE_IDLE);
			}
		}
	}
	void WinExit() {
		SetGameMessage(MESSAGE_PUZZLE_WIN);
		mMessagingPanel = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate(CreationaryMain.GetInstance().gameMessagingPrefab);
	}
	
	void IdleEnter() {
		mTimeStamp = UnityEngine.Time.time;
	}
	void IdleUpdate(int _dt) {
		var delta = (int)(UnityEngine.Time.time - mTimeStamp);
		// Idle waits two whole seconds, or ends early if the left mouse button is pressed this
		// frame.
		var secondsLeft = END_GAME_DELAY - 2 - delta;
		
		if (UnityEngine.Input.GetMouseButtonDown(0)) {
			secondsLeft = 0;
		}
		
		if (secondsLeft < 1) {
			if (mAssetLoader != null) {
				// Passing true also unloads objects already loaded from the bundle.
				mAssetLoader.assetBundle.Unload(true);
			}
			
			// A loss ends the run at the "CTA" scene; a win goes on to "DieRoll" unless the
			// fifteenth puzzle has just been played.
			if (mStateMachine.getPreviousStateId() == CreationaryGameController.STATE_LOSE) {
				UnityEngine.Application.LoadLevel("CTA");
			} else {
				if (CreationaryMain.CurrentPuzzle + (CreationaryMain.CurrentDifficulty - 1) * 5 >= 15) {
					UnityEngine.Application.LoadLevel("CTA");
				} else {
					UnityEngine.Application.LoadLevel("DieRoll");
				}
				
			}
			
		}
	}
	public void PauseGame() {
		UnityEngine.MonoBehaviour.print("Game Paused");
		// Pausing only changes state during countdown or reassembly; in any other state the menu
		// opens and the round carries on.
		if (mStateMachine.getCurrentStateId() == CreationaryGameController.STATE_REASSEMBLY || mStateMachine.getCurrentStateId() == CreationaryGameController.STATE_COUNTDOWN) {
			mStateMachine.gotoState(CreationaryGameController.STATE_PAUSED_MENU);
		}
	}
	void PausedMenuEnter() {
		mTimeStampPaused = UnityEngine.Time.time;
	}
	void PausedMenuUpdate(int _dt) {
		if(!CreationaryGameMenuButton.menuDisplayed){
			// Once the menu closes, the round returns to whichever of the two pausable states it
			// came from.
			if (mStateMachine.getPreviousStateId() == CreationaryGameController.STATE_REASSEMBLY) {
				mStateMachine.gotoState(CreationaryGameController.STATE_REASSEMBLY);
			} else if (mStateMachine.getPreviousStateId() == CreationaryGameController.STATE_COUNTDOWN) {
				mStateMachine.gotoState(CreationaryGameController.STATE_COUNTDOWN);
			}
		}else{
			// Updated every frame while the menu is open, so on resume it holds the whole paused
			// time, which the resumed state adds to mTimeStamp.
			mTimeStampDelta = UnityEngine.Time.time - mTimeStampPaused;
		}
		
	}
	
	void SetGameMessage(string _message) {
		foreach (UnityEngine.GUIText text in textGameMessaging) {
			text.text = _message;
		}
	}
	
	void SetCountdownMessage(string _message) {
		foreach (UnityEngine.GUIText text in textCountdownMessaging) {
			text.text = _message;
		}
	}
	
	void SetScore(int _value) {
		mScore =  UnityEngine.Mathf.Max(0, _value);
		string scoreString = mScore.ToString("N");
		// The "N" format adds group separators and, under a culture with two decimal digits, a
		// three-character decimal suffix that is cut off here: 1250 becomes "1,250.00", then
		// "1,250".
		textRoundScore.text = scoreString.Substring(0, scoreString.Length - 3);
	}
	void SetTotalScore(int _value) {
		mTotalScore = _value;
		
		string scoreString = mTotalScore.ToString("N");
	
		textGameScore.text = scoreString.Substring(0, scoreString.Length - 3);
	}
	
	void PickCorrectAnswer() {
		// This is the model's own array, so any icon replaced below stays replaced in the model.
		var icons = model.answerIcons;
		
		// Half the time, when a decoy texture is set, one icon other than the first is swapped for
		// it; integer Random.Range excludes its upper bound, so index 0 is never replaced.
		if (randomIncorrectAnswer && UnityEngine.Random.Range(0, 2) == 1) {
			int index = UnityEngine.Random.Range(1, icons.Length);
			icons[index] = randomIncorrectAnswer;

		}
	
		// After shuffling, whichever answer lands first gets icons[0] and counts as correct, so
		// the first icon must be the right one, and there must be at least as many icons as
		// answers.
		ShuffleArray(answers);
		mCorrectAnswer = answers[0];
		
		for (int i = 0; i < answers.Length; ++i) {
			answers[i].guiTexture.texture = icons[i];
		}
	}
	
	void ShuffleArray(UnityEngine.Object[] list) {
		// Fills each slot with a randomly drawn remaining element, giving a uniformly random order
		// written back into the same array.
		var temp = new System.Collections.ArrayList();

		for (int i = 0; i < list.Length; ++i) {
			temp.Add(list[i]);
		}
		
		for (int i = 0; i < list.Length; ++i) {
			int randomIndex = UnityEngine.Random.Range(0, temp.Count);
			list[i] = (UnityEngine.Object)temp[randomIndex];
			temp.RemoveAt(randomIndex);
		}
	}
	
	void SwapElements(UnityEngine.Object[] list, int index1, int index2) {
	   var holder = list[index1];
	   list[index1] = list[index2];
	   list[index2] = holder;
	   
	}
	
		
	/// <summary>
	/// Launches one firework in each screen quadrant, each at a random point within that quadrant.
	/// </summary>
	void CreateFireworks() {
		// lower left
		var pos = new UnityEngine.Vector2(UnityEngine.Random.Range(0, UnityEngine.Screen.width/2), UnityEngine.Random.Range(0, UnityEngine.Screen.height/2));
		StartCoroutine(ShootFirework(pos));
		
		// upper left
		pos = new UnityEngine.Vector2(UnityEngine.Random.Range(0, UnityEngine.Screen.width/2), UnityEngine.Random.Range(UnityEngine.Screen.height/2, UnityEngine.Screen.height));
		StartCoroutine(ShootFirework(pos));
		
		// lower right
		pos = new UnityEngine.Vector2(UnityEngine.Random.Range(UnityEngine.Screen.width/2, UnityEngine.Screen.width), UnityEngine.Random.Range(0, UnityEngine.Screen.height/2));
		StartCoroutine(ShootFirework(pos));
		
		// upper right
		pos = new UnityEngine.Vector2(UnityEngine.Random.Range(UnityEngine.Screen.width/2, UnityEngine.Screen.width), UnityEngine.Random.Range(UnityEngine.Screen.height/2, UnityEngine.Screen.height));
		StartCoroutine(ShootFirework(pos));
	}
	
	System.Collections.IEnumerator ShootFirework (UnityEngine.Vector2 _screenPosition) {
		// Staggers the launches by a random 0.25 to 1.25 seconds.
		yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(0.25f, 1.25f));
		
		// Projects the screen point along a camera ray and spawns the firework at a random
		// distance between the two public limits, 10 to 14 units by default.
		var ray = UnityEngine.Camera.main.ScreenPointToRay(_screenPosition);
		UnityEngine.GameObject.Instantiate(fireworkPrefab, ray.GetPoint(UnityEngine.Random.Range(fireworkClosestDistance, fireworkFurthestDistance)), UnityEngine.Quaternion.identity);
		
		yield return true;
	}
}
