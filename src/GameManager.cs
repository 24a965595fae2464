using UnityEngine;
using RacingGameKit;
using VELVADOR;

public class GameManager : MonoBehaviour {

    private static GameManager instance;
    private const string PREMIUMPREFIX = "PREMIUMPREFIX";

    // Static, so the flag set in the menu is still there in the race scene.
    public static bool QuickRaceStarted;

    public string MainMenuScene = "MainMenu";
    public string GarageScene = "Garage";
    public string LoadingScene = "Loading";

    private bool canUpdate;
    public Race_Manager RaceManager;
    public RaceUIMobileSample RaceUI;
    public Rigidbody PlayerRigidbody;

    public GameObject CheckPointManager;

    public Collider[] CheckPoints;

    [SerializeField]
    private float score;
    public float Score {
        get {
            return score;
        }
    }
    public bool PremiumAccount {
        get {
            return PlayerPrefs.GetInt(PREMIUMPREFIX) == 1;
        }
        set {
            PlayerPrefs.SetInt(PREMIUMPREFIX, value ? 1 : 0);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public static GameManager GetInstance() {
        return instance;
    }

    /// <summary>
    /// Goes through the loading scene, which loads the level; a level that loads itself again is a restart.
    /// </summary>
    public void LoadLevel(string level) {
        StaticLoader.RestartLevel = level == Application.loadedLevelName;
        StaticLoader.RequestLoading(level);
        Application.LoadLevel(LoadingScene);
    }

    public void ReturnToGarage() {
        Application.LoadLevel(GarageScene);
    }

    public void ReturnToMainMenu() {
        Application.LoadLevel(MainMenuScene);
    }

    // Use this for initialization
    void Start() {
        CheckPointManager = RaceManager.CheckPoints;
        CheckPoints = CheckPointManager.GetComponentsInChildren<Collider>();
        canUpdate = true;
        
    }
	
	// Update is called once per frame
	void Update () {
        // Update can run before Start has collected the checkpoints, so this flag holds back
        // scoring until then.
        if (!canUpdate)
            return;

        // Score is race time scaled by 1000, so 12.5 becomes 12500.
        score = RaceManager.TimeCurrent * 1000;
        // Rigidbody velocity is in metres per second; times 3.6 gives km/h, so 10 m/s shows as 36.
        RaceUI.PlayerSpeed = PlayerRigidbody.velocity.magnitude * 3.6f;
	}
}
