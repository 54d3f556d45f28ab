/*
 * Switches a player between walking and driving this vehicle by swapping cameras, audio listeners,
 * the minimap target, the shared exit button and the controller's control flag. Act stores the
 * player and calls GetIn, setting opened and waiting; waiting clears after waitTime. GetOutCar,
 * called from the key in Update or the exit button, calls GetOut, which reads the
 * CollisionDetection flags to finish one task and adjust CounterManager.loadCounter. Tags act as
 * shared state between vehicles: a truck's GetIn parents "Car" objects under the "Trolley" and
 * retags them "CarOff", and every GetOut releases all "CarOff" objects again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;


/// <summary>
/// Enter or exit the cars.
/// </summary>
public class RCC_EnterExitCar : MonoBehaviour {

	/// <summary>
	/// Looked up in Start; Update overwrites its canControl every frame from isPlayerIn.
	/// </summary>
	RCC_CarControllerV3 carController;		// Main Controller.		
	public GameObject carCamera;			// Interior camera Inside of the car.
	public Camera PlayerCamera;				// MainCamera.
	GameObject player;						// Reference to the gameobject needs to be toggled.
	GameObject dashboard;					// Inside the car object.
	public Transform getOutPosition;		// Where will be player be moved when getting out of the vehicle.
	public Animator bodySliderAnim;         // Highlighter animator.

	GameObject[] carObjects;				// Store GameObjects With Tag.
	/// <summary>
	/// Seconds Act keeps waiting set after entering, so the key in Update cannot exit during that
	/// time.
	/// </summary>
	float waitTime = 1f;					// How long do you want to wait to reenter/exit the vehicle.

	/// <summary>
	/// Holds the CounterManager whose loadCounter GetOut raises when a car is loaded and lowers
	/// when a car is parked.
	/// </summary>
	public GameObject CounterManager;       // Counter Manager
	/// <summary>
	/// Found by the "Temp" tag in Start; GetIn moves the player object here while driving.
	/// </summary>
	Transform TempPosition;                 // Where Player will be placed
	bl_MiniMap Map;							// Assigns The players to the minimap
	bl_MiniMapItem item;                    // Assignes Loadingpoint to minimap

	Button ExitCarBtn;						// Exit car button.

	/// <summary>
	/// Set by GetOut when CollisionDetection reports carLoaded; this class never sets it back to
	/// false.
	/// </summary>
	public bool carLoad = false;            // Is the car loaded 
	/// <summary>
	/// Set by GetOut on truckLoaded; MakeChild only reparents cars once this is true.
	/// </summary>
	public bool truckLoad = false;          // Is the Truck loaded 

	public bool isPlayerIn;					// Activated if the player is in.
	/// <summary>
	/// True from GetIn until the player exits; Act only enters while it is false.
	/// </summary>
	bool opened;							// Opened.
	bool waiting;							// Set while waitTime runs after entering.
	/// <summary>
	/// Captured once in Start because GetOut and UnChild can change the live tag between "Car" and
	/// "CarOff".
	/// </summary>
	string myTag;							// Used to get the tag of the vehicle which we interact with. (There are 2 tags: Truck and Car).
	void Start (){

		myTag = gameObject.tag;

		// Getting controller.
		carController = GetComponent<RCC_CarControllerV3> ();

		if (FindObjectOfType <RCC_DashboardInputs>())
			dashboard = FindObjectOfType <RCC_DashboardInputs> ().gameObject;

		// Checking get out position.
		if (!getOutPosition) {

			GameObject newGetOutPos = new GameObject ("Get Out Position");
			newGetOutPos.transform.SetParent (transform);
			newGetOutPos.transform.localPosition = new Vector3 (-3f, 0f, 0f);
			newGetOutPos.transform.localRotation = Quaternion.identity;
			getOutPosition = newGetOutPos.transform;

		}

		// Hidden at the end of the first frame instead of here, so it stays active through that
		// frame.
		if (dashboard)
			StartCoroutine ("DisableDashboard");

		// The scene needs objects tagged "Temp" and "Exit" carrying these components.
		TempPosition = GameObject.FindGameObjectWithTag("Temp").GetComponent<Transform>();
        ExitCarBtn = GameObject.FindGameObjectWithTag("Exit").GetComponent<Button>();
		// Start and GetOut pass 0; GetIn passes 1.
		GameManager.Instance.SwitchPlayer(0);
	}
	IEnumerator DisableDashboard (){

		yield return new WaitForEndOfFrame ();
		dashboard.SetActive (false);

	}
	void Update (){

		// Key exit works only with the keyboard controller type, after entering, and once waitTime
		// has passed.
		if (RCC_Settings.Instance.controllerType == RCC_Settings.ControllerType.Keyboard && Input.GetKeyDown (RCC_Settings.Instance.enterExitVehicleKB) && opened && !waiting) {
			GetOutCar ();
			opened = false;
			waiting = false;
		}

		// Applied every frame, so canControl set anywhere else lasts only until the next Update.
		if (isPlayerIn)
			carController.canControl = true;
		else
			carController.canControl = false;
    }
	public void GetOutCar() {

		// Points the minimap back at the player object stored by Act before GetOut moves it.
		GameObject.FindGameObjectWithTag ("MiniMap").GetComponent<bl_MiniMap> ().m_Target = player.gameObject;
		GetOut();
		opened = false;
		waiting = false;
	}
	/// <summary>
	/// Player is stored even if entry is refused. With waitTime 1, a second call 0.5 s after
	/// entering finds waiting set and does nothing.
	/// </summary>
	IEnumerator Act (GameObject fpsplayer){

		player = fpsplayer;

        // Execute action.
		if (!opened && !waiting) {

			GetIn ();
			opened = true;
			waiting = true;
			yield return new WaitForSeconds(waitTime);
			waiting = false;
		}

	}

	void GetIn(){

		gameObject.GetComponent<CollisionDetection>().highlighter.SetActive(false);
        // Getting player inside of the car.
        isPlayerIn = true;

		// A car retagged "CarOff" after loading gets its "Car" tag back when driven again.
		if (myTag == "Car") {
			gameObject.tag = "Car";
		}

        if (myTag == "Truck") {

            MakeChild();

			// Collected only when more than one load has been counted; the next UnChild or
			// MakeChild replaces the array.
			if(CounterManager.GetComponent<CounterManager>().loadCounter > 1)
			{
				 carObjects = GameObject.FindGameObjectsWithTag("CarOff");
			}
        }

        // Restores the drag values GetOut sets to zero when a car is loaded.
        gameObject.GetComponent<Rigidbody> ().angularDrag = .05f;
		gameObject.GetComponent<Rigidbody> ().drag = .5f;
        		
		GetComponent<RCC_CarControllerV3> ().enabled = true;

		GameObject.FindGameObjectWithTag ("MiniMap").GetComponent<bl_MiniMap> ().m_Target = this.gameObject;
		ExitCarBtn.gameObject.SetActive(true);
		// Cleared first so the shared button calls only the GetOutCar of the vehicle last entered.
		ExitCarBtn.onClick.RemoveAllListeners();
		ExitCarBtn.onClick.AddListener(() => { GetOutCar(); });

		// Swaps which AudioListener is enabled; GetOut does the reverse.
		carCamera.GetComponentInChildren<AudioListener>().enabled = true;
		PlayerCamera.gameObject.GetComponent<AudioListener>().enabled = false;

		// Activating and toggling.
		carCamera.SetActive (true);
		GameManager.Instance.SwitchPlayer(1);

		
		if (carCamera.GetComponent<RCC_Camera> ()) {
			carCamera.GetComponent<RCC_Camera> ().cameraSwitchCount = 10;
			carCamera.GetComponent<RCC_Camera> ().ChangeCamera ();
		}

        //Setting the position of player
        carCamera.transform.GetComponent<RCC_Camera>().SetPlayerCar(this.gameObject);
        // The player object is moved aside rather than deactivated.
        player.transform.position = TempPosition.position;
		player.transform.rotation = Quaternion.identity;
		GetComponent<RCC_CarControllerV3> ().canControl = true;


		// Getting dashboard.
		if (dashboard) {
			dashboard.SetActive (true);
			dashboard.GetComponent<RCC_DashboardInputs> ().GetVehicle (GetComponent<RCC_CarControllerV3>());
		}
		
		// SendMessage reaches any component on this object with a StartEngine method.
		if (!GetComponent<RCC_CarControllerV3> ().engineRunning)
			SendMessage ("StartEngine");
        
    }

	void GetOut (){

		// Runs on every exit, for cars and trucks alike, before the load checks below.
		UnChild();
		// Getting player outside of the car.
		isPlayerIn = false;
        GameManager.Instance.SwitchPlayer(0);

        carCamera.GetComponentInChildren<AudioListener>().enabled = false;
        PlayerCamera.gameObject.GetComponent<AudioListener>().enabled = true;

        // Moving player to get out position.
        player.transform.position = getOutPosition.position;
		player.transform.rotation = getOutPosition.rotation;
		// Keeps only the yaw, so the player stands upright even if the exit point is tilted.
		player.transform.rotation = Quaternion.Euler (0f, player.transform.eulerAngles.y, 0f);

		// Enable main camera.
		PlayerCamera.enabled = true;

		// Disable car camera.
		carCamera.SetActive (false);
		GetComponent<RCC_CarControllerV3> ().canControl = false;

		// Stop engine
		if (!RCC_Settings.Instance.keepEnginesAlive)
			GetComponent<RCC_CarControllerV3> ().engineRunning = false;
		
		// Disable dashboard.
		if (dashboard) {
			dashboard.SetActive (false);
		}

        // Only the first true flag is handled, in the order carLoaded, truckLoaded, truckParked,
        // carParked; each handled flag is cleared so its task completes once.
        if (gameObject.GetComponent<CollisionDetection>().carLoaded == true)
        {
            // A loaded car loses its controller and all drag; GetIn restores both.
            GetComponent<RCC_CarControllerV3>().enabled = false;
            gameObject.GetComponent<CollisionDetection>().carLoaded = false;
            gameObject.GetComponent<Rigidbody>().angularDrag = 0;
            gameObject.GetComponent<Rigidbody>().drag = 0;

            carLoad = true;

			GameObject.FindGameObjectWithTag("LoadingPoint").GetComponent<bl_MiniMapItem>().HideItem();
			GameManager.Instance.TaskComplete();

			// A loaded Car is retagged "CarOff" so the next MakeChild or UnChild picks it up, and
			// its CollisionDetection stops reporting.
			if (myTag == "Car")
			{
				
				print(CounterManager.GetComponent<CounterManager>().loadCounter);
                if (carLoad == true)
                {
					gameObject.tag = "CarOff";
					CounterManager.GetComponent<CounterManager>().loadCounter = CounterManager.GetComponent<CounterManager>().loadCounter + 1;
					gameObject.GetComponent<CollisionDetection>().enabled = false;
				}
			}
		}

		else if (gameObject.GetComponent<CollisionDetection>().truckLoaded == true)
		{
			truckLoad = true;
			GameObject.FindGameObjectWithTag("TruckLoadingPoint").GetComponent<bl_MiniMapItem>().HideItem();
			bodySliderAnim.SetTrigger("highlight");
			gameObject.GetComponent<CollisionDetection>().truckLoaded = false;
			GameManager.Instance.TaskComplete();
		}

		else if (gameObject.GetComponent<CollisionDetection>().truckParked == true)
		{
			GameManager.Instance.TaskComplete();
			gameObject.GetComponent<CollisionDetection>().truckParked = false;
        }

		else if (gameObject.GetComponent<CollisionDetection>().carParked == true)
		{
			GameObject.FindGameObjectWithTag("ParkingPoint").GetComponent<bl_MiniMapItem>().HideItem();
			// Parking a car takes back one counted load.
			CounterManager.GetComponent<CounterManager>().loadCounter = CounterManager.GetComponent<CounterManager>().loadCounter - 1;
			GameManager.Instance.TaskComplete();
			gameObject.GetComponent<CollisionDetection>().carParked = false;
		}

		// Fires on every exit, whichever flag was set.
		bodySliderAnim.SetTrigger("highlight");


	}

	//Make the parent Null
	void UnChild()
	{
		// An empty array comes back when nothing has the tag, and then the loop is skipped.
		carObjects = GameObject.FindGameObjectsWithTag("CarOff");

		if (carObjects != null)
		{
			print("un Child Called");

			// Go through all cars..
			for (int i = 0; i < carObjects.Length; i++)
			{

				carObjects[i].gameObject.transform.parent = null;

                carObjects[i].GetComponent<CollisionDetection>().enabled = false;

                // Gives each released car character components with user control disabled, and a
                // kinematic Rigidbody with frozen rotation, so physics neither moves nor turns it.
                carObjects[i].AddComponent<ThirdPersonCharacter>();
                carObjects[i].AddComponent<ThirdPersonUserControl>();

                carObjects[i].GetComponent<ThirdPersonUserControl>().enabled = false;

                carObjects[i].AddComponent<Rigidbody>();
				carObjects[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				carObjects[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
				carObjects[i].GetComponent<Rigidbody>().useGravity = true;
				carObjects[i].GetComponent<Rigidbody>().isKinematic = true;
                carObjects[i].tag = "Car";
                // Turning the object off and on makes its components receive OnDisable and
                // OnEnable.
                carObjects[i].SetActive(false);
                carObjects[i].SetActive(true);
            }

			// Drops the references so the field does not keep the released cars.
			carObjects = null;
		}
	}

	void MakeChild()
	{
		// Called only from a Truck-tagged vehicle's GetIn, so this vehicle is not among the
		// results.
		carObjects = GameObject.FindGameObjectsWithTag("Car");

		if (carObjects != null && truckLoad == true)
		{
			print("Make Child Called");

			// Go through all cars..
			for (int i = 0; i < carObjects.Length; i++)
			{
				
				// Removes the physics and controls UnChild added, so the cars follow the trolley;
				// Destroy completes at the end of the frame.
				Destroy(carObjects[i].gameObject.GetComponent<Rigidbody>());
                Destroy(carObjects[i].gameObject.GetComponent<ThirdPersonUserControl>());
                Destroy(carObjects[i].gameObject.GetComponent<ThirdPersonCharacter>());

                // Needs an object tagged "Trolley"; the "CarOff" tag marks each car for the next
                // UnChild.
                carObjects[i].transform.parent = GameObject.FindGameObjectWithTag("Trolley").gameObject.transform;
				carObjects[i].tag = "CarOff";
			}

			carObjects = null;
		}
	}
}
