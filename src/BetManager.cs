/*
 * Keeps one shared bet record (type, value, state) built by the static constructor; reinitBet and
 * setBetValid also refresh the bet info on the Game board, while initBet only stores.
 */
using UnityEngine;

public class BetManager  {

	private static readonly BetManager instance;
	private int betValue;
	/// <summary>
	/// -1 marks an unset type or state.
	/// </summary>
	private short betType = -1;
	private short betState = -1;

	static BetManager() {
		instance = new BetManager ();
	}
			
	private BetManager () {
	}
		
	public void initBet(short pType, int pValue,short pValid) {
		BetType = pType;
		betState = pValid;
		betValue = pValue;
	}
		
	public short BetType {
		get { return this.betType; }
		set { this.betType = value; }
	}
		
	/// <summary>
	/// A value of 0 or below clears the type to -1, and the state always returns to -1.
	/// </summary>
	public void reinitBet(short pType,int pValue){
		betState = -1;
		betValue = pValue;
		if(pValue > 0) {
			BetType = pType;	
		} else {
			BetType = -1;	
		}
		Camera.main.GetComponent<Game>().board.btBetInfo.updateInfo();
	}
		
	/// <summary>
	/// True for -1 and 2 as well as 1; only 0 counts as invalid.
	/// </summary>
	public bool BetStillValid {get { return this.betState != 0; }}
	
	
	public bool betIsValid() {
		return betState == 1;
	}
	
	public short BetState {
		get { return this.betState; }
	}
		
	/*
			0 = NOT VALID
			1 = VALID
			2 = OLD BET ( not impact validated game )
		*/		
	public void setBetValid(bool pValid) {
		betState = (short)(pValid ? 1 : 0);
		Camera.main.GetComponent<Game>().board.btBetInfo.updateInfo();
	}
		
	public int BetValue {
		get { return betValue; }
	}
		
	public bool isOfType(Constants.BET_TYPE_ID pBetType) {
		return betType == (short)pBetType;
	}
		
	public static BetManager Instance {
		get {
			return instance;
		}
	}
}
