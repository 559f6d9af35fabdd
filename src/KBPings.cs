using UnityEngine;

public class KBPings : MonoBehaviour
{
	// Pinging types
	public const string mProcessGamePlay = "ping3" ;
	public const string mProcessGameEnd = "endSession"; // Special ping for display ads
	public const string mProcessRichPing = "endPlay";

	// LANVORO URL
	const string KB_URL = "http://updates.gamestudio.example/update/gameRequests.aspx";	

	public static int mGameID;		// LANVORO game ID. Required for all pings.
	public static int mGameType = 3;		// is the game client side = 3, or web=1/2
	public static int mClientID;		// LANVORO client ID. Required for all pings.
	public static int mVersion;		// Version to recieve updates. Required for all pings.
	public static int mGameWidth;		// Native game res width  => full browser window = fw
	public static int mGameHeight;	// Native game res height => full browser window = fh
	public static string mScoreCode;	// Scoring code using LANVORO rules
	public static string mGameShortName;	// UI short name of game
	public static string mGameLongName;	// UI long name of game
	
	public static int mPlayNum; // Number of games played.

	public static int mPartner; // 0 = pinging from the game's own server
							// 1 = site partner pinging from their own server
							// 2 = site partner pinging from the client
	public static int var1;
	public static int agev;
	public static int pp;
	
	// time when we started a round - for generating the duration
	private static int mRuId;
	private static int mRsId;
	private static float mTimeStamp;
	private static int mPingCounter;
	private static KBPings mInstance;
	
	void Awake() {
		mRuId = Random.Range(0,int.MaxValue);
		mRsId = Random.Range(0,int.MaxValue);
		mInstance = this;
		DontDestroyOnLoad(this);
	}
	
	public static KBPings GetInstance() {
		return mInstance;
	}
	
	/// <summary>
	/// The default interval is 60000 ms, which is one rich ping per minute.
	/// </summary>
	public void Init() {
		Init (60000);
	}
	
	public void Init(int _interval) {
		// Pings are sent only from the web player or the editor. On other platforms every public
		// call returns early.
		if (!Application.isWebPlayer && !Application.isEditor) return; // gracefully bail if we're not on web
		print("LANVORO Pings Initialized; rich ping will be sent every " + (_interval / 1000) + " seconds");
		StartRichPing(_interval);
	}
	
	private void StartRichPing(int _interval) {
		if (!Application.isWebPlayer && !Application.isEditor) return; // gracefully bail if we're not on web
		float interval = _interval / 1000.0f;
		// A repeat delay of 0 sends the first ping at once. The method is invoked by name, so
		// renaming SendRichPing stops the repeats.
		InvokeRepeating("SendRichPing", 0, interval);
	}
	
	public void StartGameRound() {
		if (!Application.isWebPlayer && !Application.isEditor) return; // gracefully bail if we're not on web
		// This start time is what EndGameRound measures the round length from.
		mTimeStamp = Time.time;
		print("Sending start game round ping: " + Time.time);
		Send(mProcessGamePlay);
	}
	
	public void EndGameRound () {
		if (!Application.isWebPlayer && !Application.isEditor) return; // gracefully bail if we're not on web
		print("Sending end game round ping: " + Time.time);
		Send(mProcessGameEnd);
	}

	private void SendRichPing() {
		print("Sending rich ping: " + Time.time);
		string _pingURL = KB_URL + "?"; // set up our URL + query string
		
		_pingURL += "gameId="+mGameID;
		_pingURL += "&clientId=" + mClientID;
		_pingURL += "&partner=" + mPartner;
		_pingURL += "&type=" + mGameType;
		_pingURL += "&version=" + mVersion;
		_pingURL += "&playNum=" + mPlayNum; // not part of the process request and only required perhaps if the client is flash
		_pingURL += "&var1=" + var1; // custom var coming for each game that explains how many times the game has played
		_pingURL += "&agev=" + agev; // used for ping special
		_pingURL += "&pp=" + pp;
		_pingURL += "&score=" + "0";
		// The time value is derived from the ping count, not from a clock. It assumes the 60 s
		// default interval.
		_pingURL += "&time=" + GetDuration().ToString();		
		_pingURL += "&ruId=" + mRuId;
		_pingURL += "&rsId=" + mRsId;

		_pingURL += "&process=" + mProcessRichPing;
		new WWW(_pingURL);
		mPingCounter++;
	}
	
	private void Send(string _pingType) {
		string _pingURL = KB_URL + "?"; // set up our URL + query string
		
		switch (_pingType)
		{
			case mProcessGamePlay:
			{
				// The play count goes up once per round-start ping, and later rich pings report
				// it.
				mPlayNum++;
				_pingURL += "gameId="+mGameID;
				_pingURL += "&clientId=" + mClientID;		
				_pingURL += "&type=" + mGameType;
				_pingURL += "&version=" + mVersion;
				_pingURL += "&process=" + _pingType;
				// A fresh random uid is sent with every round-start ping.
				_pingURL += "&uid=" + Random.Range(0,int.MaxValue).ToString();
				new WWW(_pingURL);
				break;
			}
			case mProcessGameEnd:
			{
				_pingURL += "gameId="+mGameID;
				_pingURL += "&clientId=" + mClientID;		
				_pingURL += "&type=" + mGameType;
				_pingURL += "&version=" + mVersion;
				_pingURL += "&process=" + _pingType;
				// The round length is sent in milliseconds. For example, 12.5 s becomes 12500.
				_pingURL += "&time=" + (int)((Time.time - mTimeStamp) * 1000);
				new WWW(_pingURL);
				break;
			}
		}
	}
	
	private static int GetDuration()
	{
		// Each sent rich ping adds 60 seconds. For example, 3 pings report 180.
		return 60 * mPingCounter; // 60 seconds per ping at least right now
	}
}
