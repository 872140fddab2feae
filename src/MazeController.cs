/*
 * Runs one maze level: it resets per-level counters and hidden panels on start, casts a gaze ray
 * every frame from HandleManager's ray transform, and reacts to what the ray hits. Gazing at floor
 * places a target marker, and a confirm button then walks the character there with a NavMeshAgent
 * while a LineRenderer draws the remaining path. Gazing at tagged UI points arms a selection that
 * a mouse press then fires by collider name, covering pause, resume, restart, home, next, item and
 * purchase buttons. GameCompleted and GameFailed end the level: the first scores up to three
 * missions into stars saved in PlayerPrefs, and both set isGameEnded, which blocks later pause,
 * resume, rotation and failure calls. Shared flags such as isPaused, isMoving, isSelecting and
 * targetOnFloor carry state between Update frames and the button handlers.
 */
using UnityEngine;
using System.Collections;

public class MazeController : MonoBehaviour
{	
    /// <summary>
    /// Set in Awake to the last instance created, so other scripts reach the running level through
    /// this field.
    /// </summary>
    public static MazeController m_Instance;

	/// <summary>
	/// Level number used for the title text, PlayerPrefs keys, and scene loading; restart loads
	/// build index level + 1, so scenes are expected at that offset.
	/// </summary>
	public int level;

	public int enemiesKilled;
	public int propsGot;
	public int gemsGot;
	public int buddiesRescued;
	public bool isDetected;

	/// <summary>
	/// Mission codes "1" to "7" chosen per level; each is scored by CheckMission(string, int)
	/// together with the matching value_N.
	/// </summary>
	public string mission_1;
	public string mission_2;
	public string mission_3;

	/// <summary>
	/// Threshold for the mission with the same suffix, for example the gem count for code "2" or
	/// the second limit for code "3".
	/// </summary>
	public int value_1;
	public int value_2;
	public int value_3;

	public Transform cameraRoot;
	public Transform mainCamera;
	
	private Transform thisT;

	/// <summary>
	/// Start and end yaw of the current 90 degree maze turn, read by the interpolation at the end
	/// of Update.
	/// </summary>
	private float originalY;
	private float targetY;

	public SpriteRenderer target;
	public SpriteRenderer targetFilled;
	public SpriteRenderer rotate;
	public bool targetOnFloor;
	public GameObject perspectivePoint_1;
	public GameObject perspectivePoint_2;
	public GameObject perspectivePoint_3;
	public GameObject perspectivePoint_4;

	public Transform targetFloor;

	private Transform arrow;

	public Transform targetPosition;
	public Transform character;
	public NavMeshAgent navMeshAgent;
	public Animator characterAnimator;
	public bool isMoving;
	public Transform pathLine;
	private LineRenderer _lineRenderer;
	private MeshRenderer diamond;
	
	public Transform pausePanel;
	public Transform failedPanel;
	public Transform completedPanel;
	public Transform gamePanel;
	
	public bool hasStar;

	public Transform tipsPanel;
	
	public float timer;

	public SpriteRenderer loading;
	
	private Color color;
	public SpriteRenderer logo;
	private Color logoColor;
	
	private bool isInfoShown;
	public bool isGameEnded;
	
	/// <summary>
	/// Counts buddy deaths for a code "6" third mission when value_3 is not 2; reaching 2 fails
	/// that mission.
	/// </summary>
	private int buddiesDead;
	
	private Animator walkRange;
	/// <summary>
	/// Set to 1 in Awake; the move check in Update refuses any move while it equals 3.
	/// </summary>
	private int rangeIndex;
	
	private SpriteRenderer cross;

	private Transform cameraRootT;
	
	public bool canRotate;
	
	public bool canMove;
	
	private GameObject normalMan;
	
	private int groupIndex;
	private int currentPoint;
	private int targetPoint;
	
	/// <summary>
	/// True while the gaze rests on a perspectivePoint collider; a mouse press only fires a button
	/// when this was already true on an earlier frame.
	/// </summary>
	private bool isSelecting;
	private float selectTimer;
	private float selectTime = 0.5f;
	
	private bool isRotating;
	private float rotateTimer;
	/// <summary>
	/// Seconds a maze turn takes; Start raises it to 1.6 on level 17.
	/// </summary>
	private float rotateTime = 1.2f;
	
	public bool isPaused;
	public int itemQuantity_1;
	public int itemQuantity_2;
	public int itemQuantity_3;
	public UnityEngine.UI.Text quantity_1;
	public UnityEngine.UI.Text quantity_2;
	public UnityEngine.UI.Text quantity_3;

	private NavMeshPath navpath;
	public int starsEarned;
	public int previousStars;
	
	private bool mission3Failed;
	/// <summary>
	/// Seconds since the last move order, so arrival is not judged in the first 0.1 s before the
	/// agent has its new path.
	/// </summary>
	private float runGap;
	
	/// <summary>
	/// Layers excluded from the gaze ray, since Update passes its bitwise complement as the mask.
	/// </summary>
	public LayerMask laymask;
	
	private Transform missionsT;
	private Transform infoT;
	
	public bool tipsOut;
	public TextMesh tapCountDown;
	private bool hasTip;
	
	public GameObject pick_1;
	public GameObject pick_2;
	public GameObject pick_3;
	public UnityEngine.UI.Image chosen_1;
	public UnityEngine.UI.Image chosen_2;
	public UnityEngine.UI.Image chosen_3;
	
	/// <summary>
	/// Item slot (1 to 3) picked in the pause panel, or 0 for none; ResumeGame consumes it.
	/// </summary>
	public int usedItem;
	
	/// <summary>
	/// Seconds the mouse button has been held; past 1 s the hold switches to camera rotation.
	/// </summary>
	private	float holdTime;
	private float idleTime;
	public bool isIdling;
	
	private float preX;
	private float currentX;
	private float range_1 = 16f;
	private float range_2 = 26f;
	

	/// <summary>
	/// Delay between each 0.1 alpha step of the loading fade in LoadIn.
	/// </summary>
	private float gap = 0.03f;
	
	private string characterName = "NormalMan";

	/// <summary>
	/// Caches scene references by hierarchy name, so the named children must exist before Start
	/// uses them.
	/// </summary>
	void Awake()
	{
		m_Instance = this;

		thisT = transform;
		
		_lineRenderer = pathLine.GetComponent<LineRenderer>();
		
		diamond = targetFloor.FindChild("Diamond_TypeA").FindChild("Diamond_TypeA").GetComponent<MeshRenderer>();
		
		arrow = targetFloor.FindChild("Arrow");
		
		walkRange = GameObject.Find("walkRange").GetComponent<Animator>();
		
		rangeIndex = 1;
		walkRange.Play("range_1");
		
		missionsT = GameObject.Find("Missions").transform;
		infoT = GameObject.Find("infoT").transform;
		
		cross = missionsT.FindChild("cross").GetComponent<SpriteRenderer>();
		
		cross.enabled = false;

		rotate = target.transform.parent.FindChild("rotate").GetComponent<SpriteRenderer>();
		// Parks the rotate icon at y 9999 to hide it; this class hides objects by moving them far
		// away rather than disabling them.
		rotate.transform.localPosition = new Vector3(0f, 9999f, 3.71f);


		quantity_1 = pausePanel.FindChildByName("itemQuantity_1").GetComponent<UnityEngine.UI.Text>();
		quantity_2 = pausePanel.FindChildByName("itemQuantity_2").GetComponent<UnityEngine.UI.Text>();
		quantity_3 = pausePanel.FindChildByName("itemQuantity_3").GetComponent<UnityEngine.UI.Text>();
		
		chosen_1 = pausePanel.FindChildByName("chosen_1").GetComponent<UnityEngine.UI.Image>();
		chosen_2 = pausePanel.FindChildByName("chosen_2").GetComponent<UnityEngine.UI.Image>();
		chosen_3 = pausePanel.FindChildByName("chosen_3").GetComponent<UnityEngine.UI.Image>();
		
		pick_1 = pausePanel.FindChildByName("pick_1").gameObject;
		pick_2 = pausePanel.FindChildByName("pick_2").gameObject;
		pick_3 = pausePanel.FindChildByName("pick_3").gameObject;
	}
	
	/// <summary>
	/// Fades the loading sprite from alpha 1 to 0 in eleven steps of gap seconds, about 0.33 s in
	/// total with gap 0.03.
	/// </summary>
	IEnumerator LoadIn()
	{
		yield return new WaitForSeconds(gap);
		
		color.a = 1;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.9f;
		loading.color = color;
			
		yield return new WaitForSeconds(gap);
		
		color.a = 0.8f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.7f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.6f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.5f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.4f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.3f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.2f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0.1f;
		loading.color = color;
		
		yield return new WaitForSeconds(gap);
		
		color.a = 0f;
		loading.color = color;
	}
	
	/// <summary>
	/// Resets every per-level flag and counter, hides all panels, subscribes to touchpad input and
	/// reads the best star count saved so far.
	/// </summary>
	void Start ()
	{
        
        if (csGameManager.Alarmed == true)
        {
            csGameManager.Alarmed = false;
        }
        

		if (characterAnimator == null)
			{
				characterAnimator = GameObject.Find("Player/NormalMan").GetComponent<Animator>();			
			}

		canRotate = true;
		canMove = true;

		// Level 1 disables rotation; both Update's drag rotation and RotateMaze check canRotate.
		if (level == 1)
		{
			canRotate = false;
		}

		if (level == 17)
		{
			rotateTime = 1.6f;
		}

		normalMan = GameObject.Find("NormalMan");		
		normalMan.transform.localPosition = Vector3.zero;
		
		isIdling = true;
		idleTime = 0f;
		
		mission3Failed = false;
		buddiesDead = 0;
		tipsOut = false;
		hasTip = false;
		
		isGameEnded = false;		
		isInfoShown = false;
		
		loading = GameObject.Find("Loading").GetComponent<SpriteRenderer>();
		
		color = loading.color;
		
		// Started by name, so StopAllCoroutines in the menu and restart paths can cancel the fade.
		StartCoroutine("LoadIn");
		
		TextMesh levelTitle = GameObject.Find("LevelTitle").GetComponent<TextMesh>();
		levelTitle.text = "Level "+ level.ToString();

		chosen_1.canvasRenderer.SetAlpha(0);
		chosen_2.canvasRenderer.SetAlpha(0);
		chosen_3.canvasRenderer.SetAlpha(0);
		
		pick_1._SetActiveRecursively(false);
		pick_2._SetActiveRecursively(false);
		pick_3._SetActiveRecursively(false);
	
		#region reset_count
		
		enemiesKilled = 0;
		propsGot = 0;
		gemsGot = 0;
		buddiesRescued = 0;
		isDetected = false;
		
		#endregion
		
		#region touch
		
		// The touch handler is removed again in OnDestroy.
		OVRTouchpad.Create();
		OVRTouchpad.TouchHandler += HandleTouchHandler;
		
		#endregion
		
		_lineRenderer.enabled = false;
		
		isPaused = false;
		isMoving = false;
		
		targetOnFloor = false;
		diamond.enabled = false;
		
		holdTime = 0;
		
		// All three result panels start parked far away; PauseGame, GameFailed and CompletePanelIn
		// move one of them to the origin.
		pausePanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		failedPanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		completedPanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		
		targetPosition.localPosition = new Vector3(9999f, 9999f, 9999f);
		
		ShowFill(false);
		ChangeLaser(false);

		
		currentPoint = 1;
		groupIndex = 1;
		isSelecting = false;
		selectTimer = 0f;
		
		isRotating = false;
		rotateTimer = 0f;
		
		FindCharacter();

        
		// previousStars stays 0 when the key is missing, so any stars earned on a first clear are
		// saved.
		if (PlayerPrefs.HasKey("LevelStar_" + level.ToString()))
			{
				previousStars = PlayerPrefs.GetInt("LevelStar_" + level.ToString());
			}
			else
			{
				previousStars = 0;
			}
        
		
		starsEarned = 0;
		
		// A code "3" third mission starts a one second tick through CountDown right away.
		if (mission_3 == "3")
			{
				InvokeRepeating("CountDown", 0f, 1f);
			}
	}
	
	/// <summary>
	/// Swaps the missions view in and the level info view out; LevelInfoOut does the reverse.
	/// </summary>
	void LevelInfoIn()
	{
		missionsT.localPosition = Vector3.zero;
		infoT.localPosition = new Vector3(0f, 9999f, 0f);
	}
	
	void LevelInfoOut()
	{
		infoT.localPosition = Vector3.zero;
		missionsT.localPosition = new Vector3(0f, 9999f, 0f);
	}

	/// <summary>
	/// Starts a 90 degree turn of the camera root, which Update then animates; it is ignored during
	/// movement, after the game ends, while a tip is open, or in scenes 1 and 22.
	/// </summary>
	void RotateMaze(int value)
	{
		if (!canRotate || isMoving || isGameEnded || Application.loadedLevel == 22 || Application.loadedLevel == 1 || hasTip)
			{
				return;
			}
		
		if (cameraRoot == null)
			{
				cameraRoot = GameObject.Find("MainCameraRoot").transform;
			}
	
		originalY = cameraRoot.localEulerAngles.y;
		// A value of 1 or -3 turns +90 degrees and any other value turns -90, so from yaw 90 a
		// value of 1 aims at 180 and a value of -1 aims at 0.
		if (value == 1 || value == -3)
		{
			targetY = originalY + 90f;
		}
		else
		{
			targetY = originalY - 90f;
		}
		
		isRotating = true;
		rotateTimer = 0f;
	}

	
	void FindCharacter()
	{
		if (character == null)
		{
			character = GameObject.Find("Player").transform;
			
			navMeshAgent = character.GetComponent<NavMeshAgent>();
		}
	}
	
	/// <summary>
	/// Invoked after a delay by GameFailed and GameCompleted so their sounds and animations can run
	/// before time scale drops to 0.
	/// </summary>
	void GamePause()
	{
		isPaused = true;
		
		Time.timeScale = 0f;
	}
	
	/// <summary>
	/// Ends the level as lost once; the early return keeps a second call from replaying sounds or
	/// scheduling another pause.
	/// </summary>
	public void GameFailed()
	{
		if (isGameEnded)
			{
				return;
			}
		
        if (!isGameEnded)
        {
            AudioManager.m_Instance.death.Play();
        }

		isGameEnded = true;

		AudioManager.m_Instance.step.Stop();
		AudioManager.m_Instance.StopBGMusic();

		
		pausePanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		failedPanel.localPosition = new Vector3(0f, 0f, 0f);
		completedPanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		gamePanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		
		characterAnimator.SetBool("Dead", true);
		
		normalMan.transform.localPosition = Vector3.zero;
		
		navMeshAgent.Stop();
		
		// Invoke runs on scaled time, so these fire at 0.49 s and 0.5 s, before GamePause sets
		// timeScale to 0.
		Invoke("PlayLoseSound", 0.49f);
		Invoke("GamePause", 0.5f);
	}
	
	/// <summary>
	/// Adds one star when the given mission code is met at completion. Code 1 always scores, 2
	/// needs exactly value gems, 3 needs timer below value, 4 needs no detection, 5 and 6 need at
	/// least value kills or rescues, and 7 needs zero props.
	/// </summary>
	void CheckMission(string mission, int value)
	{
		if (mission == "1")
			{
				starsEarned = starsEarned + 1;
			}
		
		if (mission == "2")
			{
				if (gemsGot == value)
					{
						starsEarned = starsEarned + 1;
					}
			}
		
		if (mission == "3")
			{
				if (timer < value)
					{
						starsEarned = starsEarned + 1;
					}
			}
		
		if (mission == "4")
			{
				if (!isDetected)
					{
						starsEarned = starsEarned + 1;
					}
			}
		
		if (mission == "5")
			{
                // Same as enemiesKilled >= value, for example 3 kills against a value of 2 scores.
                if (enemiesKilled > value || enemiesKilled == value)
					{
						starsEarned = starsEarned + 1;
					}
			}
		
		if (mission == "6")
			{
				if (buddiesRescued == value || buddiesRescued > value)
					{
						starsEarned = starsEarned + 1;
					}
			}
		
		if (mission == "7")
			{
				if (propsGot == 0)
					{
						starsEarned = starsEarned + 1;
					}
			}
	}
	
	void PlayWinSound()
	{
		AudioManager.m_Instance.win.Play();
	}
	
	void PlayLoseSound()
	{
		AudioManager.m_Instance.lose.Play();
	}
	
	/// <summary>
	/// Receives mid-level events that can fail the third mission only, marking it with the cross
	/// and a sound; once failed, later events are ignored.
	/// </summary>
	public void CheckMission(int missionIn)
	{
		if (mission3Failed)
			{
				return;
			}
		
		if (missionIn == 4 && mission_3 == "4")
			{
				mission3Failed = true;
				
				cross.enabled = true;
				
				AudioManager.m_Instance.missionFailed.Play();
			}
		
		if (missionIn == 6 && mission_3 == "6")
			{
			// With value_3 equal to 2 the first buddy death fails the mission; otherwise the
			// second one does, via buddiesDead.
			if (value_3 == 2)
				{
					mission3Failed = true;
				
					cross.enabled = true;
				
					AudioManager.m_Instance.missionFailed.Play();
				}
			else
			{
			buddiesDead++;
				
			if (buddiesDead == 2)
				{
					mission3Failed = true;
				
					cross.enabled = true;
				
					AudioManager.m_Instance.missionFailed.Play();
				}
			}
			}
		
		if (missionIn == 7 && mission_3 == "7")
			{
				mission3Failed = true;
				
				cross.enabled = true;
				
				AudioManager.m_Instance.missionFailed.Play();
			}
	}
	
	/// <summary>
	/// Runs each second for a code "3" third mission and stops counting once that mission has
	/// failed.
	/// </summary>
	void CountDown()
	{
		if (mission3Failed)
			{
				return;
			}
		
		timer += 1f;
		
		// Fails when timer passes value_3 + 3; with value_3 = 30 that is at tick 34, while
		// CheckMission scores a star only if timer is below 30.
		if (timer > (value_3 + 3))
			{
				mission3Failed = true;
				
				cross.enabled = true;
				
				AudioManager.m_Instance.missionFailed.Play();
			}
	}
	
	/// <summary>
	/// Ends the level as won, scores the three missions into starsEarned, keeps the best star count
	/// and decides whether the next level is reachable.
	/// </summary>
	public void GameCompleted()
	{	
		GameObject.Find("Icosa-Cyan-Reflective")._SetActiveRecursively(false);
		GameObject.Find("InvertedTriangle_TypeC")._SetActiveRecursively(false);
		isGameEnded = true;

		AudioManager.m_Instance.step.Stop();
		AudioManager.m_Instance.StopBGMusic();
		Invoke("PlayWinSound", 1f);
		
		// Levels 5, 10 and 15 do not unlock the next level here; the star totals further down gate
		// them.
		if (level != 5 && level != 10 && level != 15)
			{
				PlayerPrefs.SetInt("LevelLockedStatus_" + (level + 1).ToString(), 1);
			}

		pausePanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		failedPanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		// Delayed calls run on scaled time, so the panel at 0.8 s and the win sound at 1 s both
		// come before the pause at 1.5 s.
		Invoke("CompletePanelIn", 0.8f);
		gamePanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		
		CheckMission(mission_1, value_1);
		CheckMission(mission_2, value_2);
		CheckMission(mission_3, value_3);
		
		// Stars must be counted before this line, because the coroutine receives the total as its
		// argument.
		StartCoroutine("ShowStars", starsEarned);
		
		// ShowStars waits only 0.4 s of scaled time, so all star animations begin before timeScale
		// becomes 0.
		Invoke("GamePause", 1.5f);
		
		// Only an improvement is saved, so replaying a level with fewer stars keeps the old
		// record.
		if (starsEarned > previousStars)
			{
				PlayerPrefs.SetInt("LevelStar_" + level.ToString(), starsEarned);
			}

        // Gates at levels 5, 10 and 15 need 10, 25 and 40 total stars over all levels so far,
        // hiding Next when short and Lock otherwise; five levels with 2 stars each give 10 and
        // open the gate.
        if (level == 5)
			{
				int totalStars = PlayerPrefs.GetInt("LevelStar_1") +
									PlayerPrefs.GetInt("LevelStar_2") +
									PlayerPrefs.GetInt("LevelStar_3") +
									PlayerPrefs.GetInt("LevelStar_4") +
									PlayerPrefs.GetInt("LevelStar_5");
				
				Debug.Log("totalstars " + totalStars);
				
				if (totalStars < 10)
					{
						GameObject.Find("CompletedPanel").transform.FindChild("Next").gameObject._SetActiveRecursively(false);
					}
				else
					{
						GameObject.Find("CompletedPanel").transform.FindChild("Lock").gameObject._SetActiveRecursively(false);
					}
			}
		
		if (level == 10)
			{
				int totalStars = PlayerPrefs.GetInt("LevelStar_1") +
									PlayerPrefs.GetInt("LevelStar_2") +
									PlayerPrefs.GetInt("LevelStar_3") +
									PlayerPrefs.GetInt("LevelStar_4") +
									PlayerPrefs.GetInt("LevelStar_5") +
									PlayerPrefs.GetInt("LevelStar_6") +
									PlayerPrefs.GetInt("LevelStar_7") +
									PlayerPrefs.GetInt("LevelStar_8") +
									PlayerPrefs.GetInt("LevelStar_9") +
									PlayerPrefs.GetInt("LevelStar_10");
				
				Debug.Log("totalstars " + totalStars);
				
				if (totalStars < 25)
					{
						GameObject.Find("CompletedPanel").transform.FindChild("Next").gameObject._SetActiveRecursively(false);
					}
				else
					{
						GameObject.Find("CompletedPanel").transform.FindChild("Lock").gameObject._SetActiveRecursively(false);
					}
			}
		
		if (level == 15)
			{
				int totalStars = PlayerPrefs.GetInt("LevelStar_1") +
									PlayerPrefs.GetInt("LevelStar_2") +
									PlayerPrefs.GetInt("LevelStar_3") +
									PlayerPrefs.GetInt("LevelStar_4") +
									PlayerPrefs.GetInt("LevelStar_5") +
									PlayerPrefs.GetInt("LevelStar_6") +
									PlayerPrefs.GetInt("LevelStar_7") +
									PlayerPrefs.GetInt("LevelStar_8") +
									PlayerPrefs.GetInt("LevelStar_9") +
									PlayerPrefs.GetInt("LevelStar_10") +
									PlayerPrefs.GetInt("LevelStar_11") +
									PlayerPrefs.GetInt("LevelStar_12") +
									PlayerPrefs.GetInt("LevelStar_13") +
									PlayerPrefs.GetInt("LevelStar_14") +
									PlayerPrefs.GetInt("LevelStar_15");
				
				Debug.Log("totalstars " + totalStars);

				if (totalStars < 40)
					{
						GameObject.Find("CompletedPanel").transform.FindChild("Next").gameObject._SetActiveRecursively(false);
					}
				else
					{
						GameObject.Find("CompletedPanel").transform.FindChild("Lock").gameObject._SetActiveRecursively(false);
					}
			}
	}
	
	void CompletePanelIn()
	{
		completedPanel.localPosition = new Vector3(0f, 0f, 0f);
	}
	
	/// <summary>
	/// Plays star animations and sounds for stars 1, 2 and 3 in turn, 0.2 s apart, up to the count
	/// passed in.
	/// </summary>
	IEnumerator ShowStars(int stars)
	{
		if (stars > 0)
			{
				Animator star_1 = GameObject.Find("Star_1").GetComponent<Animator>();
				star_1.Play("Star");

				AudioManager.m_Instance.star.Play();

			}
		
		yield return new WaitForSeconds(0.2f);
		
		if (stars > 1)
			{
				Animator star_2 = GameObject.Find("Star_2").GetComponent<Animator>();
				star_2.Play("Star");

				AudioManager.m_Instance.star.Play();

			}
		
		yield return new WaitForSeconds(0.2f);
		
		if (stars > 2)
			{
				Animator star_3 = GameObject.Find("Star_3").GetComponent<Animator>();
				star_3.Play("Star");

				AudioManager.m_Instance.star.Play();

			}
	}
	
	/// <summary>
	/// The touchpad event is static, so unsubscribing stops it from calling back into a destroyed
	/// controller.
	/// </summary>
	void OnDestroy()
	{
		OVRTouchpad.TouchHandler -= HandleTouchHandler;
	}

	void HandleTouchHandler(object sender, System.EventArgs e)
	{
		OVRTouchpad.TouchArgs touchArgs = ( OVRTouchpad.TouchArgs )e;
		
		if ( touchArgs.TouchType == OVRTouchpad.TouchEvent.SingleTap )
		{
		}
	}

	void LaserOut()
	{
		
	}
	
	/// <summary>
	/// Shows a two second countdown on the tip panel, then allows a tap to close it; hasTip blocks
	/// maze rotation meanwhile.
	/// </summary>
	IEnumerator TipsPanelOut()
	{
		
		hasTip = true;
		
		tapCountDown = tipsPanel.FindChild("New Text").GetComponent<TextMesh>();
		tapCountDown.text = "2";
		yield return new WaitForSeconds(1.0f);
		tapCountDown.text = "1";
		yield return new WaitForSeconds(1.0f);
		tapCountDown.text = "Tap to Exit";
		tipsOut = true;
	}
	
	/// <summary>
	/// Scheduled 1 s after the closing tap; it clears both tip flags so rotation and taps work
	/// again.
	/// </summary>
	void TipOutMethod()
	{
		tipsPanel.gameObject._SetActiveRecursively(false);
		tipsOut = false;
		hasTip = false;
	}

	/// <summary>
	/// Opens the pause panel and stops time; it closes any open purchase popups first so they do
	/// not overlap the pause menu.
	/// </summary>
	public void PauseGame()
	{
		if (isGameEnded)
			{
				return;
			}

		if (Payment.m_Instance != null)
		{
			Payment.m_Instance.PanelOut(Payment.m_Instance.popupPanel_1);
			Payment.m_Instance.PanelOut(Payment.m_Instance.popupPanel_2);
			Payment.m_Instance.isPurchasing = false;
			Payment.m_Instance.wait._SetActiveRecursively(false);
		}
		else
		{
			Debug.Log("支付功能错误");
		}

		usedItem = 0;
		
		pausePanel.localPosition = new Vector3(0f, 0f, 0f);
		gamePanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		isPaused = true;
		Time.timeScale = 0f;
	}
	
	/// <summary>
	/// Applies the item picked while paused by lowering its count, saving it and handing it to the
	/// player, then reloads all counts from PlayerPrefs and resumes time.
	/// </summary>
	public void ResumeGame()
	{
		if (isGameEnded)
			{
				return;
			}

		// Each branch writes the lowered count before the reload below, so the reload keeps the
		// decrement.
		if (usedItem == 1)
			{
				itemQuantity_1 -= 1;
				
				PlayerPrefs.SetInt("sneakyItemQuantity_1", itemQuantity_1);
				
				csGameManager.Player.UseItem(1);
			}
		
		if (usedItem == 2)
			{
				itemQuantity_2 -= 1;
				
				PlayerPrefs.SetInt("sneakyItemQuantity_2", itemQuantity_2);
				
				csGameManager.Player.UseItem(2);
			}
		
		if (usedItem == 3)
			{
				itemQuantity_3 -= 1;
				
				PlayerPrefs.SetInt("sneakyItemQuantity_3", itemQuantity_3);
				
				csGameManager.Player.UseItem(3);
			}
		
		chosen_1.canvasRenderer.SetAlpha(0);
		chosen_2.canvasRenderer.SetAlpha(0);
		chosen_3.canvasRenderer.SetAlpha(0);
		
		itemQuantity_1 = PlayerPrefs.GetInt("sneakyItemQuantity_1");
		itemQuantity_2 = PlayerPrefs.GetInt("sneakyItemQuantity_2");
		itemQuantity_3 = PlayerPrefs.GetInt("sneakyItemQuantity_3");
		
		quantity_1.text = itemQuantity_1.ToString();
		quantity_2.text = itemQuantity_2.ToString();
		quantity_3.text = itemQuantity_3.ToString();
		
		pausePanel.localPosition = new Vector3(9999f, 9999f, 9999f);
		gamePanel.localPosition = new Vector3(0f, 0f, 0f);
		isPaused = false;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Restores time scale, cancels coroutines, shows the loading sprite at full alpha and saves
	/// the level so the menu can return to it.
	/// </summary>
	public void MainPage()
	{
		isPaused = false;
		Time.timeScale = 1f;
		StopAllCoroutines();
		
		color.a = 1;
		loading.color = color;

		PlayerPrefs.SetInt("lastLevel", level);
		Application.LoadLevel("IslandMenu");
	}
	
	/// <summary>
	/// Toggles an item slot in the pause panel and shows its count lowered by one as a preview;
	/// nothing is spent until ResumeGame.
	/// </summary>
	void UseItem(int item)
	{
		chosen_1.canvasRenderer.SetAlpha(0);
		chosen_2.canvasRenderer.SetAlpha(0);
		chosen_3.canvasRenderer.SetAlpha(0);
		
		// Choosing the already picked slot clears the pick, for example 3 tomatoes shows 2 after
		// the first pick and 3 again after the second.
		if (usedItem == item)
			{
				usedItem = 0;
				
				quantity_1.text = itemQuantity_1.ToString();
				quantity_2.text = itemQuantity_2.ToString();
				quantity_3.text = itemQuantity_3.ToString();
			}
		else
			{
				usedItem = item;
				
				switch (item)
				{
					case 1:
						chosen_1.canvasRenderer.SetAlpha(1);
						
						quantity_1.text = (itemQuantity_1 - 1).ToString();
						quantity_2.text = itemQuantity_2.ToString();
						quantity_3.text = itemQuantity_3.ToString();
						break;
					
					case 2:
						chosen_2.canvasRenderer.SetAlpha(1);
						
						quantity_1.text = itemQuantity_1.ToString();
						quantity_2.text = (itemQuantity_2 - 1).ToString();
						quantity_3.text = itemQuantity_3.ToString();
						break;

					case 3:
						chosen_3.canvasRenderer.SetAlpha(1);
						
						quantity_1.text = itemQuantity_1.ToString();
						quantity_2.text = itemQuantity_2.ToString();
						quantity_3.text = (itemQuantity_3 - 1).ToString();
						break;
				}
			}

		}
	

	/// <summary>
	/// Runs input, the gaze ray, movement, the path line and maze rotation in that order each
	/// frame; it still runs while timeScale is 0, so the pause buttons keep working.
	/// </summary>
	void Update ()
	{
		
		// Holding the button for over 1 s swaps the target reticle for the rotate icon and turns
		// the camera root at 24 degrees per second toward the side the pointer moved.
		if (Input.GetMouseButton(0) && !tipsOut)
			{
				holdTime += Time.deltaTime;
				
				if (holdTime > 1f)
					{

					if (!canMove)
						{
							levelTutorial.m_Instance.Step_2();
						}

						// The first frame of a long hold records the start x; later frames read
						// the current x that is compared with it.
						if (isIdling)
							{
								target.transform.localPosition = new Vector3(0f, 9999f, 3.71f);
								rotate.transform.localPosition = new Vector3(0f, 0f, 3.71f);

								preX = Input.mousePosition.x;
								
								isIdling = false;
								idleTime = 0f;
							}
						else
							{
								currentX = Input.mousePosition.x;
							}
					
						if (canRotate)
							{
								if (currentX > preX)
									{
										cameraRoot.Rotate(Vector3.up * 24f * Time.deltaTime);
									}
					
								if (currentX < preX)
									{
										cameraRoot.Rotate(Vector3.up * -24f * Time.deltaTime);
									}
							}
					}
			}
		
		// Releasing restores the reticle and marks the player idle, which restarts nothing but
		// lets idleTime grow again.
		if (Input.GetMouseButtonUp(0))
			{
				target.transform.localPosition = new Vector3(0f, 0f, 3.71f);
				rotate.transform.localPosition = new Vector3(0f, 9999f, 3.71f);

				holdTime = 0f;
				isIdling = true;
			}
		
		// idleTime is reset only when a long hold starts, so a move needs 0.2 s of idling after a
		// drag rotation.
		if (isIdling)
			{
				idleTime += Time.deltaTime;
			}
		
		// The tip closes 1 s after the tap, and the tap itself needs tipsOut, which TipsPanelOut
		// sets only after its countdown.
		if (tipsOut && Input.GetMouseButtonDown(0))
			{
				Invoke("TipOutMethod", 1f);
			}

		mainCamera = HandleManager.Instance.rayTrans;

		Ray ray = new Ray(mainCamera.position, mainCamera.forward * 500f);
		RaycastHit hit;
		
		// All following tag checks use this one hit; when nothing is hit, only the reticle and
		// laser are reset.
		if(Physics.Raycast(ray, out hit, 500f, ~laymask))
			{
				
				Debug.DrawLine(mainCamera.position, hit.point);

				// The info view follows the gaze, and isInfoShown keeps it from being moved again
				// on every frame.
				if (hit.collider.CompareTag("info"))
					{
						if (!isInfoShown)
							{
								LevelInfoIn();
								isInfoShown = true;
							}
					}
				else
					{
						if (isInfoShown)
							{
								LevelInfoOut();
								isInfoShown = false;
							}
					}
				
				// The collider is disabled so the tip countdown starts only once.
				if (hit.collider.CompareTag("tip"))
					{
						if (hit.collider.name == "tipsPanel")
							{
								hit.collider.GetComponent<BoxCollider>().enabled = false;
								
								StartCoroutine("TipsPanelOut");
							}
					}

				// UI points light the laser and fill; a press fires only when isSelecting was set
				// on an earlier frame, so the first frame of gaze just arms the selection.
				if (hit.collider.CompareTag("perspectivePoint"))
				{

				ChangeLaser(true);

				ShowFill(false);

				if (isSelecting)
					{
						if (Input.GetMouseButtonDown(0))
							{
								
								isSelecting = false;
								
								if (hit.collider.name == "pause")
									{
										if (!isPaused)
											{
												PauseGame();
											}
									}
								else
									{
										// 当前页面是已经暂停的情况
										if (hit.collider.name == "resume")
											{
												if (isPaused)
													{
														ResumeGame();
													}
											}
										
										else if (hit.collider.name == "restart")
											{
												isPaused = false;
												Time.timeScale = 1f;
												StopAllCoroutines();


												color.a = 1;
												loading.color = color;

												// Reloads the current level's scene, given levels
												// sit at build index level + 1.
												Application.LoadLevel(level + 1);
											}
										
										else if (hit.collider.name == "home")
											{

												MainPage();

											}
										
										else if (hit.collider.name == "next")
											{
												isPaused = false;
												Time.timeScale = 1f;
												StopAllCoroutines();

												color.a = 1;
												loading.color = color;
												
												// Level 20 has no next scene and returns to the
												// menu; others load build index level + 2.
												if (level == 20)
												{
													MainPage();
												}
												else
												{
													Application.LoadLevel(level + 2);
												}
											}
										else if (hit.collider.name == "tomato") 
										{
											// An empty slot opens a purchase instead of selecting
											// the item.
											if (itemQuantity_1 == 0)
											{
												Payment.m_Instance.BuyItem(1);
											}
											else
											{
												UseItem(1);
											}
										
										}
										else if (hit.collider.name == "steak")
										{
											if (itemQuantity_2 == 0)
											{
												Payment.m_Instance.BuyItem(2);
											}
											else
											{
												UseItem(2);
											}
										}
										else if (hit.collider.name == "super")		
										{
											if (itemQuantity_3 == 0)
											{
												Payment.m_Instance.BuyItem(3);
											}
											else
											{
											UseItem(3);
											}
										}
										else if (hit.collider.name == "btn_ok")
										{
											Payment.m_Instance.Cancel();
										}
										else if (hit.collider.name == "btn_yes")
										{
											Payment.m_Instance.ConfirmPurchase();
										}
										else if (hit.collider.name == "btn_no")
										{
											Payment.m_Instance.Cancel();
										}
										
									}
							}
					}

				// Rearms right after a press, so holding the gaze lets the next press fire too;
				// targetPoint records which corner triangle is being looked at.
				if (!isSelecting)
					{
						isSelecting =  true;
						
						if (hit.collider.name == "InvertedTriangle_1")
							{
								targetPoint = 1;
							}
						
						if (hit.collider.name == "InvertedTriangle_2")
							{
								targetPoint = 2;
							}
						
						if (hit.collider.name == "InvertedTriangle_3")
							{
								targetPoint = 3;
							}
						
						if (hit.collider.name == "InvertedTriangle_4")
							{
								targetPoint = 4;
							}
						
						ShowFill(true);
					}
				}
				else
					{
						if (isSelecting)
							{
								isSelecting = false;
								ShowFill(false);
								ChangeLaser(false);
								selectTimer = 0f;
							}
					}
				
				// Map and enemy hits float the marker 0.5 above the hit point and cancel any UI
				// selection.
				if (hit.collider.CompareTag("map") || hit.collider.CompareTag("enemy"))
					{
						targetFloor.position = hit.point + Vector3.up * 0.5f;
						
						if (isSelecting)
							{
								isSelecting = false;
								ShowFill(false);
								ChangeLaser(false);
								selectTimer = 0f;
							}
					}
				
				// On level 1, where rotation is off, a press on the floor advances the tutorial if
				// one exists.
				if (hit.collider.CompareTag("floor"))
					{
						if (!canRotate)
							{
								if (Input.GetMouseButtonDown(0))
									{
										if (levelTutorial.m_Instance != null)
											{
												levelTutorial.m_Instance.Step_1();
											}
									}
							}

						// The marker sits just above the floor at height 0.1, and targetOnFloor is
						// what allows a move order.
						targetFloor.position = new Vector3(hit.point.x, 0.1f, hit.point.z);
						
						if (!targetOnFloor)
						{
							targetOnFloor = true;
						}
						
						ShowFill(true);

						ChangeLaser(true);

					}
				else
					{
						// Leaving the floor clears targetOnFloor once and restores the plain
						// reticle.
						if (targetOnFloor)
							{
								targetOnFloor = false;
								ShowFill(false);
								ChangeLaser(false);
								target.enabled = true;
							}
					}
				

		}
			
			else
				{
					// Nothing was hit, so the fill and laser are turned off.
					ShowFill(false);

					ChangeLaser(false);
				}

		

		// Charactr moving
		if (OVRInput.GetUp(OVRInput.Button.One) || 
				OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger) ||
				Input.GetKeyDown(KeyCode.Space)) 
		{

			// Returns from the whole Update, so on no-move steps the path line, arrival check and
			// rotation are also skipped for that frame.
			if (!canMove)
				{
					return;
				}

			isIdling = true;


			// A move needs a settled player, no turn or pause, a floor target and a distance above
			// 2.5, so a target 2 units away is ignored.
			if (idleTime > 0.2f && rangeIndex != 3 && !isRotating && !isPaused && targetOnFloor && !csGameManager.GameplayEnded && Vector3.Distance(targetFloor.position, character.position) > 2.5f)
				{
					// The character faces the target, flattened to its own height, and the step
					// sound starts only when a new run begins, not when an order retargets a run
					// already under way.
					if (!isMoving)
					{
						character.LookAt(new Vector3(targetFloor.position.x, character.position.y, targetFloor.position.z));
						AudioManager.m_Instance.step.Play();
					}
					isMoving = true;
					Debug.Log("Run");
					_lineRenderer.enabled = true;
			
					targetPosition.position = targetFloor.position;
					
					navMeshAgent.SetDestination(targetPosition.position);

					csGameManager.Player.IsIdle = false;
					characterAnimator.SetInteger("RunState", 1);

					runGap = 0;
				}
			
		}
		
		// Move line
		if (isMoving)
			{
			// Rebuilds the path every frame from the character's current position with area mask
			// 1, so the drawn line shrinks as the character advances.
			navpath = new NavMeshPath();
			runGap += Time.deltaTime;
			NavMesh.CalculatePath(character.position, targetPosition.position, 1, navpath);
			Vector3[] nodes = navpath.corners; // 路径点数组
			_lineRenderer.SetVertexCount(nodes.Length); // 设置LineRender 长度
			// 线条赋值
			for (int i = 0; i < nodes.Length; i++)
				{
					_lineRenderer.SetPosition(i, nodes[i]);
				}
			}
		
		// Reach the destination
		if (runGap > 0.1f && character != null && navMeshAgent.remainingDistance < 1f && isMoving && navMeshAgent.hasPath)
			{
				// Arrival means less than 1 unit of path left on a path the agent holds, checked
				// only after 0.1 s of running, and it stops the sound, animation, line and marker.
				AudioManager.m_Instance.step.Stop();
				Debug.Log("Stop");
				characterAnimator.SetInteger("RunState", 0);
				normalMan.transform.localPosition = Vector3.zero;
				
				_lineRenderer.enabled = false;
				targetPosition.localPosition = new Vector3(9999f, 9999f, 9999f);
				
				isMoving = false;
				
				runGap = 0;
			}
		
		#region Rotate Maze
		
		// Interpolates the yaw over rotateTime, then snaps to targetY so the last frame lands
		// exactly on the 90 degree step.
		if (isRotating)
			{
				if (rotateTimer < rotateTime)
					{
						rotateTimer += Time.deltaTime;
						cameraRoot.localEulerAngles = new Vector3(0f, Mathf.Lerp(originalY, targetY, rotateTimer / rotateTime), 0f);
					}
				
				if (rotateTimer > rotateTime)
					{
						isRotating = false;
						rotateTimer = 0f;
						cameraRoot.localEulerAngles = new Vector3(0f, targetY, 0f);
					}
			}
		
		#endregion
	}
	
	/// <summary>
	/// Swaps the hollow and filled reticle sprites, so exactly one is visible after each call.
	/// </summary>
	public void ShowFill(bool showFill)
	{
		
		if (showFill)
			{
				targetFilled.enabled = true;

				target.enabled = false;

			}
		else
			{
				targetFilled.enabled = false;

				target.enabled = true;

			}
	}

	/// <summary>
	/// Forwards selection state to HandleManager, which changes the laser to match.
	/// </summary>
	public void ChangeLaser(bool isselected)
	{
		if (isselected)
			{
				HandleManager.Instance.OnSelected();
			}
		else
			{
				HandleManager.Instance.OnDeselected();
			}
	}
}
