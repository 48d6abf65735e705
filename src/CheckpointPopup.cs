/*
 * Runs a two-option save menu at a checkpoint. EnterPopup stores the checkpoint and moves the
 * panel into view, but only while the player is navigating, and it switches the player to the menu
 * state. Update then reads the Rewired axis and buttons each frame, highlights the chosen entry
 * and saves through the stored checkpoint on confirm. The second entry first runs AreaSpecific,
 * whose effect depends on the area Start picked from the scene name. LeavePopup hides the panel,
 * clears the checkpoint and returns the player to navigating unless told not to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
using UnityEngine.UI;

public class CheckpointPopup : MonoBehaviour
{
	public static CheckpointPopup instance;
	public enum AreaCheckpoints {dungeon3, dungeon2};

	/// <summary>
	/// Off-screen local position of the panel; Start and LeavePopup put it here, and EnterPopup
	/// moves it to the origin.
	/// </summary>
	Vector2 awayPos = new Vector2 (0, 720);
	public Transform parentNode;
	private Player rewiredPlayer;
	private int verticalInt, aInt, bInt;
	private InputManager inputMng;
	private float inputDelay;

	public AreaCheckpoints areaCheckpoint;
	public bool popupActive;
	public CheckpointScript currentCheckpoint;
	public DungeonThreeTimezoneScript currentTimeZoneScript;

	public EventBase waterEvent;

	public Text[] navigationTexts;
	private int navIndex = 0;
		
	void Awake () {
		instance = this;
	}
	
	void Start () {
		inputMng = InputManager.instance;
		rewiredPlayer = inputMng.rewiredPlayer;
		verticalInt = inputMng.verticalInt;
		aInt = inputMng.aButton;
		bInt = inputMng.bButton;

		parentNode.transform.localPosition = awayPos;

		// Any scene not named "Dungeon2" is treated as the dungeon3 area.
		if (SceneManager.GetActiveScene().name == "Dungeon2")
			areaCheckpoint = AreaCheckpoints.dungeon2;
		else 
			areaCheckpoint = AreaCheckpoints.dungeon3;
	}
		
	public void EnterPopup(CheckpointScript cs) {
		if (pl_States.instance.state == pl_States.ZoeStates.navigating)
		{
			currentCheckpoint = cs;
			parentNode.transform.localPosition = Vector2.zero;
			popupActive = true;
			pl_States.instance.ChangeState (pl_States.ZoeStates.menu);
		}
	}

	void Update ()
	{

		// Input is read every frame, but it is only acted on while the popup is active.
		float vertical = rewiredPlayer.GetAxis (verticalInt);
		bool a = rewiredPlayer.GetButtonDown (aInt);
		bool b = rewiredPlayer.GetButtonDown (bInt);

		if (popupActive)
		{
			for (int i=0; i<navigationTexts.Length; i++) {
				navigationTexts[i].color = Color.grey;
			}

			navigationTexts [navIndex].color = Color.white;

			// An axis value above 0.5 selects the first entry and one below -0.5 the second;
			// values in between keep the current choice. Only indices 0 and 1 are used, so
			// navigationTexts needs at least two entries.
			if (vertical > 0.5f) {
				navIndex = 0;
			}

			if (vertical < -0.5f) {
				navIndex = 1;
			}
				
			if (a) {
				if (navIndex == 0) {
				currentCheckpoint.SaveCheckPoint();
				InfoPopup.instance.ShowMessage ("InfoPopup_Saved", 2, 2);
					LeavePopup(true);
				}

				// AreaSpecific runs before SaveCheckPoint, so the save happens after the area
				// change it makes. LeavePopup(false) does not queue the return to navigating, so
				// the player stays in the menu state here.
				if (navIndex == 1) {
					AreaSpecific ();
					currentCheckpoint.SaveCheckPoint();
					InfoPopup.instance.ShowMessage ("InfoPopup_Saved", 2, 2);
					LeavePopup(false);
				}
			}
				
			if (b) {			
					LeavePopup(true);			
			}
		}
	}

	/// <summary>
	/// Resetting navIndex makes the next opening start on the first entry.
	/// </summary>
	private void LeavePopup (bool giveBackInput) {
		currentCheckpoint = null;
		navIndex = 0;

		for (int i=0; i<navigationTexts.Length; i++) {
			navigationTexts[i].color = Color.grey;
		}
			
		if (giveBackInput)
			Invoke ("DelayLeave", 0.1f);

		parentNode.transform.localPosition = awayPos;

		popupActive = false;


	}

	private void DelayLeave () {
		pl_States.instance.ChangeState (pl_States.ZoeStates.navigating);
	}
		
	/// <summary>
	/// For dungeon3, currentState flips to 1 if it was 0 and to 0 for any other value, and it is
	/// copied into SaveManager before the spin coroutine starts. For dungeon2, the camera assist
	/// values are saved at the player's position and then waterEvent fires.
	/// </summary>
	public void AreaSpecific () {
		switch (areaCheckpoint) 
		{
		case AreaCheckpoints.dungeon3:
			if (EventDungeonThreeManager.instance.currentState == 0)
				EventDungeonThreeManager.instance.currentState = 1;
			else 
				EventDungeonThreeManager.instance.currentState = 0;

            SaveManager.instance.dungeonThreeState = EventDungeonThreeManager.instance.currentState;
            StartCoroutine (currentTimeZoneScript.LockMovementAndSpinBackground ());
			break;

		case AreaCheckpoints.dungeon2:

			CameraScript.instance.SaveAssistVariables (pl_Movement.instance.transform.position);

			waterEvent.Trigger ();
			break;
		}
	}
}
