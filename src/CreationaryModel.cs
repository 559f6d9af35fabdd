/*
 * Animates a model whose child bricks are hidden, scattered, then flown back one by one to their
 * original local positions, with later phases that drop the bricks, spin the model and recolor
 * some of them. Start takes the first child as the model and runs Init, which records each brick
 * and works out the pacing. Each phase is a Begin call that stamps the shared mTimeStamp, then a
 * per-frame method that takes elapsed milliseconds and returns true when the phase is done.
 */
using UnityEngine;
using System.Collections;

public class CreationaryModel : MonoBehaviour
{
	public int buildTime = 8; // in seconds
	public int rotationThreshold = 15; // in degrees
	public int basePointValue = 5000;

	// gameplay modifiers
	public Material variableMaterial;
	
	public AudioClip[] brickClickingSound;

	public AudioClip completeSound;

	public Texture2D randomIncorrectAnswer;
	public Texture2D categoryIcon;
	public Texture2D[] answerIcons = new Texture2D[4];
	
	public const int DIFFICULTY_EASY = 1;
	public const int DIFFICULTY_MEDIUM = 2;
	public const int DIFFICULTY_HARD = 3;
	
	private Transform mModel;
	private ArrayList mPieces;
	private ArrayList mColorablePieces;
	
	private Material mColorizedMaterial;

	private int mCounter;
	private float mBrickDistance = 10.0f;
	private float mTimeStamp;

	/// <summary>
	/// Seconds each brick takes to fly from its scattered start to its final spot.
	/// </summary>
	private float mTimePerPiece = 0.15f;
	private float mTimePerDelay;
	private float mTimeToFall = 1.5f;

	private bool mIsComplete;
	private bool mWaitForNextPiece;

	private int mFallenPieceCount;

	private float mRotationRate = 360.0f;
	private float mSpinCounter;
	
	private int mDifficulty;

	void Start()
	{ 
		print(GetType() + " " + name);
		// Only the first child is the model, and its children are the bricks that Init collects.
		mModel = transform.GetChild(0);
		
		// Scaled once here, not in Init, so Restart does not multiply it again.
		basePointValue *= CreationaryMain.POINT_MULTIPLIER;
		Init();
	}
	
	public void Init()
	{
		mPieces = new ArrayList();
		mColorablePieces = new ArrayList();

		print("Init::mColorablePieces: " + mColorablePieces);
		
		// strip away any children for loop iteration
		foreach (Transform piece in mModel)
		{
			if (piece.GetComponent<Projector>() != null) continue;

			// build a new brick component class
			CreationaryBrick brick = new CreationaryBrick(piece, piece.localPosition);
			// disable the renderer until player begins re-assembling the puzzle
			piece.renderer.enabled = false;
			// and position each brick randomly in a volume for later animation
			piece.localPosition = new Vector3(
				Random.Range(-mBrickDistance, mBrickDistance) + mBrickDistance, 
				Random.Range(1.0f, mBrickDistance),
				Random.Range(-mBrickDistance, mBrickDistance) + mBrickDistance);
			// With mBrickDistance at 10, x and z land between 0 and 20 and y between 1 and 10;
			// this is the point each brick later flies from.
			brick.startPosition = piece.localPosition;
			// add it to our list
			mPieces.Add(brick);
			
			// check if we're variable colorable
			if (variableMaterial && brick.transform.renderer.material.color == variableMaterial.color)
			{
				// A brick is colorable only if its material color exactly matches
				// variableMaterial's color, and only these bricks are recolored.
				mColorablePieces.Add(brick);
			}
		}
		
		// now that we have a valid list, let's sort it
		mPieces.Sort();
		
		// set our per-piece TIME to delay to the RIGHT number!
		if (buildTime < (mTimePerPiece * mPieces.Count))
		{
			// The earlier Sort uses the brick type's own comparison, which sets the order bricks
			// are placed in. For example, 60 bricks at 0.15 s need 9 s, more than 8, so buildTime
			// becomes 10.
			buildTime = (int)(mTimePerPiece * mPieces.Count) + 1;
		}

		float flightTime = mPieces.Count * mTimePerPiece;
		float spareTime = buildTime - flightTime;
		// Leftover time is split across the gaps between bricks: 40 bricks fly for 6 s of an 8 s
		// build, so each pause is 2 / 39, about 0.05 s.
		mTimePerDelay = spareTime / (mPieces.Count - 1);

		if (!audio) gameObject.AddComponent("AudioSource");
	}
	
	public void SetDifficulty(int _level)
	{
		mDifficulty = _level;
		
		// Medium and hard share one copy of the material with a random color, so variableMaterial
		// itself keeps its color.
		if (mDifficulty > DIFFICULTY_EASY && variableMaterial)
		{
			mColorizedMaterial = new Material(variableMaterial);
			mColorizedMaterial.color = GetRandomColor();
			
			if( mColorablePieces == null )
			{
				print( "ERROR: Lost reference to colorable pieces list" );
				return;
			}
			
			for (int i = 0; i < mColorablePieces.Count; i++)
			{
				CreationaryBrick brick = (CreationaryBrick)mColorablePieces[i];
				brick.transform.renderer.material = mColorizedMaterial;
			}
		}
	}
	
	public void Restart()
	{
		mIsComplete = false;
		Init();
	}
	
	public bool isComplete()
	{
		return mIsComplete;
	}
	
	public void SetDelay(float _value)
	{
		mTimePerDelay = _value;
	}
	
	public float GetTimePerPiece()
	{
		return mTimePerPiece;
	}
	
	public void SetTimePerPiece(float _value)
	{
		mTimePerPiece = _value;
	}
	
	public void ResetColors()
	{
		for (int i = 0; i < mColorablePieces.Count; i++)
		{
			CreationaryBrick brick = (CreationaryBrick)mColorablePieces[i];
			brick.transform.renderer.material = variableMaterial;
		}
	}
	
	public void BeginReassembly()
	{
		mTimeStamp = Time.time;
		mWaitForNextPiece = false;
		mCounter = 0;
	}

	public bool ReassemblePieces(int _dt)
	{
		if (mCounter < mPieces.Count)
		{
			if (mDifficulty == DIFFICULTY_HARD)
			{
				// _dt is in milliseconds, so the model turns 45 degrees per second; a 16 ms frame
				// adds 0.72 degrees.
				mModel.Rotate(new Vector3(0, 45f * _dt / 1000f));
			}
			
			// we're waiting, keep waiting until we're done
			if (mWaitForNextPiece)
			{
				if (Time.time - mTimeStamp >= mTimePerDelay)
				{
					mWaitForNextPiece = false;
					mTimeStamp = Time.time;
				}
			}
			// if we're NOT waiting, process!
			else
			{
				CreationaryBrick b = (CreationaryBrick)mPieces[mCounter];
				Transform t = b.transform;
				
				// if we've reached our final position, advance!
				if (t.localPosition == b.finalPosition)
				{
					// Lerp clamps its factor at 1, so after mTimePerPiece the position equals
					// finalPosition exactly. The first brick lands silently.
					if (mCounter > 0)
					{
						PlayBrickClickSound();
					}
					
					mCounter++;
					mTimeStamp = Time.time;
					
					// if we have more pieces left to animate, lock the delay!
					if (mCounter < mPieces.Count)
					{
						mWaitForNextPiece = true;
					}
				}
				else
				{
					t.renderer.enabled = true; // if we are good, show up and move around!
					t.localPosition = Vector3.Lerp(b.startPosition, b.finalPosition, (Time.time - mTimeStamp) / mTimePerPiece);
				}
			}
		}
		else
		{
			// Completion is reported on the call after the last brick lands.
			mIsComplete = true;
		}
		
		return mIsComplete;
	}
	
	public void BeginCompleteModel()
	{
		mTimeStamp = Time.time;
		
		// Bail out if music's off
		if(!CreationaryMain.musicOn)
			return;
			
		audio.clip = completeSound;
		audio.pitch = .5f;
		audio.Play(22050); // .5 second delay in samples = 44k / 2
	}
	
	public bool CompleteModel(int _dt)
	{
		if (Time.time - mTimeStamp < 0.5f)
		{
			return false;
		}
		
		// make the rest of the pieces visible
		// doesn't do rotations yet, won't be too noticeable
		bool done = true;
		// Only bricks not yet placed are moved, after a half-second wait and over half a second:
		// 0.75 s after the stamp gives a factor of 0.5.
		for (int i = mCounter; i < mPieces.Count; i++)
		{
			CreationaryBrick b = (CreationaryBrick)mPieces[i];
			Transform t = b.transform;
			t.renderer.enabled = true;
			if (t.localPosition != b.finalPosition)
			{
				done = false;
				t.localPosition = Vector3.Lerp(b.startPosition, b.finalPosition, (Time.time - mTimeStamp - 0.5f) * 2.0f);
			}
		}
		
		mIsComplete = done;
		
		return mIsComplete;
	}
	
	public void BeginDisassembly()
	{
		mTimeStamp = Time.time;
		mFallenPieceCount = 0;
		
		for (int i = 0; i < mPieces.Count; i++)
		{
			CreationaryBrick b = (CreationaryBrick)mPieces[i];
			// The drop is worked out in world space, so each brick falls 15 units straight down
			// however the model is turned. It gets integer x and z jitter from -2 to 1, then is
			// converted back to local space.
			b.fallenPosition = mModel.TransformPoint(b.finalPosition);
			b.fallenPosition.x += Random.Range(-2, 2);
			b.fallenPosition.y -= 15;
			b.fallenPosition.z += Random.Range(-2, 2);
			b.fallenPosition = mModel.InverseTransformPoint(b.fallenPosition);
			b.fallenRotation = mModel.localRotation;
			b.fallenRotation.x = Random.Range(-5, 5);
		}
	}
	
	public bool DisassemblePieces(int _dt)
	{
		if (Time.time - mTimeStamp < 1.0f)
		{
			return false;
		}
		
		int counter = 0;
		
		// One more brick is released on each call, so bricks fall in sorted order.
		mFallenPieceCount = Mathf.Min(mFallenPieceCount + 1, mPieces.Count);
		for (int i = 0; i < mFallenPieceCount; i++)
		{
			CreationaryBrick b = (CreationaryBrick)mPieces[i];
			// A zero timeStamp marks a brick that has not started falling, so each brick times its
			// own 1.5 s fall.
			if (b.timeStamp == 0) b.timeStamp = Time.time;
			b.transform.localPosition = Vector3.Lerp(b.finalPosition, b.fallenPosition, (Time.time - b.timeStamp) / mTimeToFall);
			b.transform.localRotation = Quaternion.Slerp(b.normalRotation, b.fallenRotation, (Time.time - b.timeStamp) / mTimeToFall);
			
			if (b.transform.localPosition == b.fallenPosition) counter++;
		}
		
		if (counter == mPieces.Count) return true;
		return false;
	}
	
	public void BeginSpin()
	{
		mTimeStamp = Time.time;
		mSpinCounter = 0;
		
		if (mDifficulty >= DIFFICULTY_MEDIUM)
		{
			ResetColors();
		}
	}

	public bool SpinModel(int _dt)
	{
		if (Time.time - mTimeStamp < 1.0f)
		{
			return false;
		}
		
		if (mSpinCounter < 360)
		{
			// At 360 degrees per second, a 16 ms frame turns 5.76 degrees; the last step can pass
			// 360.
			float r = mRotationRate * _dt / 1000;
			mSpinCounter += r;
			mModel.Rotate(new Vector3(0, r));
		}
		else if (mSpinCounter >= 360)
		{
			return true;
		}
		
		return false;
	}

	public void PlayBrickClickSound()
	{
		// Bail out if music's off
		if(!CreationaryMain.musicOn)
			return;
		
		if (brickClickingSound.Length == 0) return;
		audio.PlayOneShot(brickClickingSound[Random.Range(0, brickClickingSound.Length)]);
	}

	private Color GetRandomColor()
	{
		return new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
	}
}
