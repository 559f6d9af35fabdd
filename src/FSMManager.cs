using System.Collections;
using UnityEngine;

// ------------------------------------------
// deterministic finite state machine (DFSM)
// ------------------------------------------
public class FSMManager
{
	/// <summary>
	/// The fallback state has no handlers, so entering it does nothing.
	/// </summary>
	private const string DEFAULT_STATE = "manager_default";
	
	// hashmap of states ( ensures uniqueness! )
	private Hashtable mStates;
	
	
	private FSMState mDefaultState;
	private FSMState mNextState;
	private FSMState mCurState;
	
	private FSMState mPrevState;
	
	private bool mTraceStateTransitions;

	// ------------------------------------------
	// constructor
	// ------------------------------------------
	public FSMManager()
	{
		mStates = new Hashtable();
		mDefaultState = new FSMState(DEFAULT_STATE, 0);
		mNextState = null;
		// Before any transition, the machine sits in the empty default state.
		mCurState = mDefaultState;
	}
	
	// ------------------------------------------
	// update
	//   process current state
	// ------------------------------------------
	public void update(int _dt)
	{
		// do we have a state to transition to?
		if(mNextState != null)
		{
			// call the current states' exit function
			mCurState.exit();
			
			mPrevState = mCurState;
			
			// do the deed; transition into next state
			mCurState = mNextState;
			mNextState = null;
			
			// call the new state's entry function
			mCurState.enter();
			if( mTraceStateTransitions ) {
				trace(">>> FSMManager - transitioning to state [ " + mCurState.getName() + " ]");
			}
		}
		// no transition; do normal loop stuff
		else
		{
			mCurState.update(_dt);
		}
	}
	
	// ------------------------------------------
	// gotoState
	//   go to a particular state, uses state command via id
	// ------------------------------------------
	public void gotoState(int _id, string _description = null)
	{
		// info
		if( _description != null && mTraceStateTransitions == true ) {
			trace("FSM::gotoState - info: " + _description);
		}
		
		FSMState value = (FSMState)mStates[_id];
		
		// not in out list?
		if(value == null)
		{
			// this ensures we have an out if _state isn't defined
			mNextState = mDefaultState;
		}
		// go to requested state
		else
		{
			mNextState = value;
		}
	}
	
	// ------------------------------------------
	// addState
	//   configures new state; on adds unique states!!
	// ------------------------------------------
	public bool addState(int _id, string _name, FSMState.EnterDelegate _enterFunc, FSMState.UpdateDelegate _updateFunc, FSMState.ExitDelegate _exitFunc)
	{
		// has this state been created before? we MUST have unique state names!
		bool Success;
		if(mStates[_id] != null)
		{
			Success = false;
		}
		// ok, create the state and add it to our hash map!
		else
		{
			FSMState newState = new FSMState(_name, _id, _enterFunc, _updateFunc, _exitFunc);
			mStates[_id] = newState; // wow! that's it?
			Success = true;
		}
		
		return Success;
	}
	
	/// <summary>
	/// After this call, update and the getters throw NullReferenceException.
	/// </summary>
	public void dispose()
	{
		mStates = null;
		mDefaultState = null;
		mNextState = null;
		mCurState = null;
		mPrevState = null;
	}
	
	public void traceStateTransitions(bool _trace)
	{
		mTraceStateTransitions = _trace;
	}

	public int getCurrentStateId()
	{
		return mCurState.getStateId();
	}
	
	private void trace(string _value)
	{
		Debug.Log(_value);
	}

	public int getPreviousStateId()
	{
		// This returns -1 until the first transition has happened.
		return mPrevState == null ? -1 : mPrevState.getStateId();
	}
}
