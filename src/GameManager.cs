using UnityEngine;
using RacingGameKit;

public class GameManager : MonoBehaviour {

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
    private void Awake()
    {
        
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
