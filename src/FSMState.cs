/*
 * Holds one state of a state machine: a name, an integer id and three callbacks, for entering, for
 * per-frame updating with elapsed milliseconds, and for exiting. FSMManager calls exit on the old
 * state and enter on the new one, then update on later frames. setFunctions replaces any null
 * callback with an empty default, so enter, update and exit can be invoked without checks until
 * dispose clears them.
 */
using UnityEngine;

// ------------------------------------------
// FSM State Class
// ------------------------------------------
public class FSMState
{
    // -----------------------
	// Event Handlers
	// -----------------------
	public delegate void EnterDelegate();
	EnterDelegate mEnterFunc;

	public delegate void UpdateDelegate(int _dt);
	UpdateDelegate mUpdateFunc;

	public delegate void ExitDelegate();
	ExitDelegate mExitFunc;
	
	
	// -----------------------
	//   member variables
	// -----------------------
	private string mName;
	private int mId;
	
	
	// ------------------------------------------
	//   constructor
	// ------------------------------------------
	public FSMState( string _name, int _id, EnterDelegate _enter, UpdateDelegate _update, ExitDelegate _exit) {
		mName = _name;
		mId = _id;
		setFunctions(_enter,_update,_exit);
	}
	/// <summary>
	/// Used for the manager's fallback state, with all three callbacks left empty.
	/// </summary>
	public FSMState( string _name, int _id) {
		mName = _name;
		mId = _id;
		setFunctions(null,null,null);
	}
	
	// ------------------------------------------
	//   setFunctions
	// ------------------------------------------
    public void setFunctions(EnterDelegate _enter, UpdateDelegate _update, ExitDelegate _exit)
	{
		// ---
		// enter event handler
		// ---
		if(_enter != null) {
			// Each callback is chosen separately, so a state may supply only some handlers and the
			// rest do nothing.
			mEnterFunc = _enter;
		} else {
			mEnterFunc = defaultEnter;
		}
		
		// ---
		// update event handler
		// ---
		if(_update != null) {
			mUpdateFunc = _update;
		} else {
			mUpdateFunc = defaultUpdate;
		}
		
		// ---
		// exit event handler
		// ---
		if(_exit != null) {
			mExitFunc = _exit;
		} else {
			mExitFunc = defaultExit;
		}
	}
	
	// ------------------------------------------
	//   default event handlers
	// ------------------------------------------
	public void defaultEnter() {}
	public void defaultUpdate(int _dt) {}
	public void defaultExit() {}
	
	// ------------------------------------------
	//   update
	//     calls the update event handler, results 
	//     in time-based behavior
	// ------------------------------------------
	public void update(int _dt)
	{
		// _dt is passed through unchanged from the elapsed time FSMManager received.
		mUpdateFunc(_dt);
	}
	
	// ------------------------------------------
	//   enter
	//     called once while fsm is changing states
	// ------------------------------------------
	public void enter()
	{
		mEnterFunc();
	}
	
	// ------------------------------------------
	//   exit
	//     called once while fsm is changing state
	// ------------------------------------------
	public void exit()
	{
		mExitFunc();
	}
	
	// ------------------------------------------
	//   dispose
	// ------------------------------------------
	public void dispose()
	{
		// After this the callbacks are null, so enter, update or exit would throw; dispose only
		// once the state is no longer used.
		mEnterFunc = null;
		mUpdateFunc = null;
		mExitFunc = null;
	}
	
	// ------------------------------------------
	//   accessors
	// ------------------------------------------
	public string getName()
	{
		return mName;
	}
	
	public int getStateId()
	{
		return mId;
	}
}
