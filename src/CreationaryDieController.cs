/*
 * Runs the die-roll screen that chooses the next puzzle's category. A three-state machine moves
 * from idle, where the player drags the die with the mouse or a touch, to rolling, where the die
 * is thrown with a force built from the averaged drag. It then enters finish, where the face on
 * top names the category, its sound plays and a tween carries the die away. When that tween
 * completes, the next puzzle is chosen from the category and the Gameplay scene loads. A static
 * flag makes the instructions appear only on the first visit in a run.
 */
using UnityEngine;
using System.Collections;

public class CreationaryDieController : MonoBehaviour 
{
    private const string MESSAGE_DEVICE = "Select a category\nby dragging and\nreleasing the dice!";
    private const string MESSAGE_MOUSE = "Select a category\nby clicking and\ndragging the dice!";

    /// <summary>
    /// Number of recent per-frame drag deltas kept for averaging into the throw direction.
    /// </summary>
    private const int MOUSE_SAMPLES = 10;

    public const int STATE_IDLE = 0;
    public const int STATE_ROLL = 1;
    public const int STATE_FINISH = 2;

    public Transform dieModel;
    public Transform[] dieSides;
    public Transform floorSurface;
    public GUIText textTotalScore;
    public GUIText textPuzzleNumber;
    public GUIText[] textMessaging;
    public GUITexture messagingBox;
    public AudioClip soundFinish;
    public AudioClip soundCategoryThings;
    public AudioClip soundCategoryBuildings;
    public AudioClip soundCategoryVehicles;
    public AudioClip soundCategoryNature;
    public AudioClip soundCategoryRandom;
    public AudioClip soundCategoryRandomX2;

    private FSMManager mStateMachine;

    private float mTimeStamp;
    /// <summary>
    /// These fields hold the last pointer position during a drag. On release they are overwritten
    /// with the averaged drag delta, which RollEnter turns into the throw force.
    /// </summary>
    private Vector3 mPreviousMousePosition;
    private Vector2 mPreviousTouchPosition;
    private string mNextCategory;
    private bool mMousePressed;
    private bool mTouchedModel;
    private ArrayList mMouseMovement;
    private Hashtable mCategorySounds;
    private Vector3 mStartingPosition;

    /// <summary>
    /// Because this flag is static, only the first Start in a run shows the instructions, and later
    /// visits clear the message box.
    /// </summary>
    private static bool mShowInstructions = true;

    void Start()
    {
        mStartingPosition = dieModel.transform.position;
        
        // "N" adds group separators and decimals, and cutting the last three characters assumes
        // two decimal digits. For example, 12345 becomes "12,345.00" and then "12,345".
        string scoreDisplay = CreationaryGameController.GetScore().ToString("N");
        textTotalScore.text = scoreDisplay.Substring(0, scoreDisplay.Length - 3);

        // Counts puzzles across difficulties in blocks of five. Difficulty 2 with puzzle index 0
        // gives 0 + 1 + 5 = 6, which is shown as "6 of 15".
        int overallCurrentPuzzle = CreationaryMain.CurrentPuzzle + 1 + ((CreationaryMain.CurrentDifficulty - 1) * 5);
        textPuzzleNumber.text = overallCurrentPuzzle + " of " + 15;

        // The puzzle screen is created only before the very first puzzle.
        if (overallCurrentPuzzle == 1)
            Instantiate(CreationaryMain.puzzleScreen);
        
        if (mShowInstructions)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.Android)
            {
                SetMessage(MESSAGE_DEVICE);
            }    
            else
            {
                SetMessage(MESSAGE_MOUSE);
            }   
            mShowInstructions = false;
        }
        else
        {
            SetMessage(string.Empty);
            Destroy(messagingBox);
        }

        // States must be registered before gotoState is called. Finish has no update method
        // because the tween callbacks drive the rest.
        mStateMachine = new FSMManager();
        mStateMachine.addState(STATE_IDLE, "CreationaryDieController::STATE_IDLE", IdleEnter, IdleUpdate, null);
        mStateMachine.addState(STATE_ROLL, "CreationaryDieController::STATE_ROLL", RollEnter, RollUpdate, null);
        mStateMachine.addState(STATE_FINISH, "CreationaryDieController::STATE_FINISH", FinishEnter, null, null);
        mStateMachine.gotoState(STATE_IDLE, null);

        // Sleeping the rigidbody keeps the die floating in place until RollEnter wakes it.
        dieModel.rigidbody.Sleep();

        mMouseMovement = new ArrayList();

        // The keys must match the names of the dieSides transforms, because FinishEnter looks up
        // the sound by the name of the top side.
        mCategorySounds = new Hashtable();
        mCategorySounds.Add("Things", soundCategoryThings);
        mCategorySounds.Add("Buildings", soundCategoryBuildings);
        mCategorySounds.Add("Vehicles", soundCategoryVehicles);
        mCategorySounds.Add("Nature", soundCategoryNature);
        mCategorySounds.Add("Random", soundCategoryRandom);
        mCategorySounds.Add("Random2", soundCategoryRandomX2);

        CreationaryGameMenuButton.menuDisplayed = false;
    }

    void Update()
    {
        // The state machine takes elapsed time in whole milliseconds, so 0.016 s becomes 16.
        mStateMachine.update((int)(Time.deltaTime * 1000f));

        if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    private void IdleEnter()
    {
        mTimeStamp = Time.time;
    }

    /// <summary>
    /// Input is ignored while the game menu is open.
    /// </summary>
    private void IdleUpdate(int _dt)
    {
        if (CreationaryGameMenuButton.menuDisplayed)
            return;        

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                Vector2 movement = touch.position - mPreviousTouchPosition;

                // A new touch clears the instructions and adds a zero sample. It counts as a grab
                // only if the ray from the touch point hits the die's collider.
                if (touch.phase == TouchPhase.Began)
                {
                    SetMessage(string.Empty);
                    Destroy(messagingBox);

                    mMouseMovement.Add(Vector2.zero);

                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit = new RaycastHit();
                    Physics.Raycast(ray, out hit);

                    if (hit.collider == dieModel.collider)
                    {
                        mTouchedModel = true;
                    }
                }
                else if (touch.phase == TouchPhase.Moved && mTouchedModel)
                {
                    // Moves the die to where the touch ray meets a plane that faces the camera and
                    // passes through the die, so the die follows the finger at a constant depth.
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    Plane cameraPlane = new Plane(-Camera.main.transform.forward, dieModel.position);
                    float rayDistance = 0;
                    cameraPlane.Raycast(ray, out rayDistance);
                    dieModel.position = ray.GetPoint(rayDistance);

                    // Keeps only the last MOUSE_SAMPLES deltas and drops the oldest first.
                    mMouseMovement.Add(movement);
                    if (mMouseMovement.Count > MOUSE_SAMPLES)
                    {
                        mMouseMovement.RemoveAt(0);
                    }
                }
                else if (touch.phase == TouchPhase.Ended && mTouchedModel)
                {
                    // Averages the stored deltas into one throw vector. For example, deltas (4,2)
                    // and (6,4) give (5,3).
                    Vector2 average = Vector2.zero;
                    for (int i = 0; i < mMouseMovement.Count; i++)
                    {
                        average += (Vector2)mMouseMovement[i];
                    }
                    average.x /= mMouseMovement.Count;
                    average.y /= mMouseMovement.Count;

                    // The average is stored here because RollEnter reads the throw from this
                    // field.
                    mPreviousTouchPosition = average;

                    mStateMachine.gotoState(STATE_ROLL, null);
                    mTouchedModel = false;

                    return;
                }

                mPreviousTouchPosition = touch.position;
            }
        }
        else
        {
            Vector3 movement = Input.mousePosition - mPreviousMousePosition;

            // A mouse grab needs a press on the die itself. A press elsewhere leaves mMousePressed
            // false, and the die does not move.
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                Physics.Raycast(ray, out hit);

                if (hit.collider == dieModel.collider)
                {
                    mMousePressed = true;
                    SetMessage(string.Empty);
                    Destroy(messagingBox);
                }
            }

            if (Input.GetMouseButton(0) && mMousePressed)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Plane cameraPlane = new Plane(-Camera.main.transform.forward, dieModel.position);
                float rayDistance = 0;
                cameraPlane.Raycast(ray, out rayDistance);
                dieModel.position = ray.GetPoint(rayDistance);

                mMouseMovement.Add(movement);
                if (mMouseMovement.Count > MOUSE_SAMPLES)
                {
                    mMouseMovement.RemoveAt(0);
                }
            }

            // Release ends the grab and averages the samples the same way as the touch path.
            if (Input.GetMouseButtonUp(0) && mMousePressed)
            {
                mMousePressed = false;

                Vector3 average = Vector3.zero;
                for (int i = 0; i < mMouseMovement.Count; i++)
                {
                    average += (Vector3)mMouseMovement[i];
                }
                average.x /= mMouseMovement.Count;
                average.y /= mMouseMovement.Count;

                mPreviousMousePosition = average;

                mStateMachine.gotoState(STATE_ROLL, null);

                return;
            }

            // Updated every frame so the next frame's delta is measured from this position.
            mPreviousMousePosition = Input.mousePosition;
        }

        // While idle, the die spins slowly and is put back to sleep every frame so that physics
        // does not move it.
        dieModel.Rotate(new Vector3(0.1f, 0.1f, 0.1f));
        dieModel.rigidbody.Sleep();
    }

    private void RollEnter()
    {
        SetMessage(string.Empty);

        dieModel.rigidbody.WakeUp();

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            // The drag's x and y become force along world x and z, each scaled by 100, with a
            // fixed upward component of 100. An average of (2,3) gives (200,100,300), and the same
            // vector is also applied as torque.
            Vector3 force = new Vector3(mPreviousTouchPosition.x, 0, mPreviousTouchPosition.y);
            force.Scale(new Vector3(100f, 0f, 100f));
            force.y = 100f;
            
            dieModel.rigidbody.AddForce(force, ForceMode.Force);
            
            force.y = 100f;
            dieModel.rigidbody.AddTorque(force);
        }
        else
        {
            Vector3 force = new Vector3(mPreviousMousePosition.x, 0, mPreviousMousePosition.y);
            force.Scale(new Vector3(100f, 0f, 100f));
            force.y = 100f;
            
            dieModel.rigidbody.AddForce(force, ForceMode.Force);
            
            force.y = 100f;
            dieModel.rigidbody.AddTorque(force);
       }
        
        // Restarts the timer that RollUpdate uses before it checks the result.
        mTimeStamp = Time.time;
    }

    private void RollUpdate(int _dt)
    {
        //give it a timer to slow down
        if (Time.time - mTimeStamp > 0.5f)
        {
            if (dieModel.rigidbody.IsSleeping())
            {
                int topSideId = 0;
                // The top face is the side marker with the highest world y. Because the test uses
                // >=, a tie goes to the later index.
                for (int i = 0; i < dieSides.Length; i++)
                {
                    if (dieSides[i].position.y >= dieSides[topSideId].position.y)
                    {
                        topSideId = i;
                    }
                }

                mNextCategory = dieSides[topSideId].name;

                mStateMachine.gotoState(STATE_FINISH, null);
            }
            else if (dieModel.position.y < floorSurface.position.y)
            {
                dieModel.position = mStartingPosition;
            }
        }
    }

    private void FinishEnter()
    {
        // Looks up the sound by the name of the top side.
        AudioClip categoryAudio = mCategorySounds[mNextCategory] as AudioClip;
        if (CreationaryMain.musicOn)
        {
            audio.PlayOneShot(categoryAudio);
        }

        // The tween starts after the category sound's length plus 0.1 s. It calls OnDieLeaveStart
        // and OnDieLeaveComplete on this object by name, so those method names must match these
        // strings.
        Hashtable ht = new Hashtable();
        ht.Add("x", dieModel.position.z + 50f);
        ht.Add("easetype", iTween.EaseType.easeInQuad);
        ht.Add("time", 0.75f);
        ht.Add("delay", categoryAudio.length + 0.1f);
        ht.Add("onstart", "OnDieLeaveStart");
        ht.Add("onstarttarget", this.gameObject);
        ht.Add("oncomplete", "OnDieLeaveComplete");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(dieModel.gameObject, ht);
    }

    private void OnDieLeaveStart()
    {
        if (CreationaryMain.musicOn)
        {
            audio.PlayOneShot(soundFinish);
        }
    }

    private void OnDieLeaveComplete()
    {
        // NextPuzzle's result is split on underscores into an asset pack and a level number. For
        // example, "3_12" gives pack 3 and the puzzle name "Puzzle12".
        string[] assetPackInfo = CreationaryMain.NextPuzzle(mNextCategory).Split('_');
        CreationaryMain.CurrentAssetPack = int.Parse(assetPackInfo[0]);
        string strLevelNumber = assetPackInfo[1];

        print("Next Puzzle will be " + strLevelNumber);

        CreationaryMain.CurrentPuzzleName = "Puzzle" + strLevelNumber;

        Application.LoadLevel("Gameplay");
    }

    /// <summary>
    /// Writes the same text to every messaging label, and an empty string clears them all.
    /// </summary>
    private void SetMessage(string _message)
    {
        foreach (GUIText text in textMessaging)
        {
            text.text = _message;
        }
    }
}
