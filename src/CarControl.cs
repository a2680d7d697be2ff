/*
 * Drives a physics car from two on-screen hold buttons and ends the run when fuel runs out. OnGUI
 * turns the buttons into h (1 for race, -1 for brake, 0 for neither), and FixedUpdate uses h to
 * power both wheel hinge motors and tilt the body. Update drains the fuel slider, shows the coin
 * count and, once fuel is gone, shows the game-over panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarControl : MonoBehaviour
{
	public GameObject RightWheel;
		public GameObject LeftWheel;
    public GUIStyle race;
    public GUIStyle Brake;
	public GameObject smoke;
	/// <summary>
	/// Static, so any script can add coins. Start resets it to 0.
	/// </summary>
	public static int CoinsCounter;

	public Text coin;

	public Texture healthbg;
	public Texture healthfg;
	float speed;
	float h;
	public Slider petrolBar;
	public GameObject gameover;
	public bool gameoveer=false;
	/// <summary>
	/// Lets the fuel-out branch show the interstitial only once per run.
	/// </summary>
	public	bool addchal;
		public GameObject gamewin;
		public ParticleEmitter PE;
		public AudioSource soud;
	// Use this for initialization
	void Start ()
	{
		CoinsCounter = 0;
		addchal = true;
		Time.timeScale = 1;
		
				Vector3 centerOfMass = rigidbody.centerOfMass;
				// Moves the centre of mass one unit down in local space, which changes how the
				// body balances and rotates.
				centerOfMass.y = centerOfMass.y - 1;
				rigidbody.centerOfMass = centerOfMass;
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (pausee.ispaused != true) {
						// Drain is per frame, not per second. A value of 1 lasts 1000 unpaused
						// frames.
						petrolBar.value -= 0.001f;
				}
		coin.text = " "+CoinsCounter;
		if (petrolBar.value <= 0.0001) {
			
			gameoveer = true;
			gameover.SetActive(true);
			if(addchal)
			{
			addchal=false;
				print ("game is over due to petrol");
				AdsManager.Instance.ShowInterstitial();
			}
			}



	}
	
	void FixedUpdate () {
		print (h);
				JointMotor motor = LeftWheel.hingeJoint.motor;
				// Force is 30 while either button is held and 0 otherwise.
				motor.force = 30 * ((h == 0) ? 0 : 1);
				motor.freeSpin = true;


				// Tracing: h = 1 gives -4000 and h = -1 gives 4000.
				motor.targetVelocity =-h * 4000;
				LeftWheel.hingeJoint.useMotor = h != 0;
				// JointMotor is a struct, so the edited copy must be assigned back.
				LeftWheel.hingeJoint.motor = motor;
				RightWheel.hingeJoint.useMotor = h != 0;

				RightWheel.hingeJoint.motor = motor;
				rigidbody.AddRelativeTorque (0,0,-h * 3000);


  if (Input.GetButton ("Fire2"))
        {
          // DeltaAngle gives the signed shortest turn to upright, e.g. z = 30 gives -30. Cubing
          // keeps the sign (-27000), and within 10 degrees nothing is applied.
          float angle = Mathf.DeltaAngle(transform.eulerAngles.z,0);
            if (Mathf.Abs(angle) > 10f)
                rigidbody.AddTorque(0,0,angle*angle*angle, ForceMode.Acceleration);
        }
		
	}

  void OnGUI()
  {
		
		
				if (gameoveer==false) {

						if (GUI.RepeatButton (new Rect (Screen.width * 0.8f, Screen.height * 0.85f, Screen.height * 0.19f, Screen.height * 0.16f), " ", race)) {
								h = 1;
							PE.maxSize=7f;
							soud.volume=1f;
						} else {
								h = 0;
							soud.volume=0f;
							PE.maxSize=1.0f;
						}

						// This is checked after race, so holding both buttons leaves h at -1.
						if (GUI.RepeatButton (new Rect (Screen.width * 0.05f, Screen.height * 0.85f, Screen.height * 0.19f, Screen.height * 0.16f), " ", Brake)) {
								h = -1;
						soud.volume=1f;
							PE.maxSize=2.4f;
						}

				} else {
						h = 0;
				}
  }
}
