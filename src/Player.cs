/*
 * Switches a character between walking, ragdolling and riding a vehicle. Update keeps the boarding
 * key and calls EnterCar every frame. FixedUpdate passes that key to the physics step, where
 * OnTriggerStay boards a collider tagged "Vehicle": it parents the character to the Car seat and
 * removes the Bz walking components. EnterCar then waits for the "Driving" animator state before
 * starting the vehicle, switches between the two cameras while inside, and on exit either steps
 * out at low speed or calls Diving. TheVehicle is the shared state: it is non-null while boarding
 * or driving.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using BzKovSoft.RagdollTemplate.Scripts.Charachter;
using UnityStandardAssets.Vehicles.Aeroplane;
using UnityStandardAssets.Vehicles.Car;
using BzKovSoft.RagdollTemplate.Scripts.Tools;
using UnityStandardAssets.Cross_Platform_Input.Inputs;
using UnityStandardAssets.Cameras;

public class Player : MonoBehaviour
{
    CapsuleCollider TheCol;
    Rigidbody rbdy;
    public bool IsRagdolled;
    ThirdPersonOrbitCamBasic Cam;
    public Transform Ragdoll;
    public GameObject RagdollHolder;
    public bool IsDriving;
    public bool isVehicle;
    public GameObject TheVehicle;
    Animator anim;
    public GameObject TheBody;
    public GameObject Bomb;
    public GameObject CarCamera;
    public GameObject TheCamera;
    /// <summary>
    /// The "EnterButton" prompt, shown while touching a vehicle and hidden when leaving it.
    /// </summary>
    public GameObject Interect;
    /// <summary>
    /// Copied each frame from GameManager. It works as an alternative to the E key, for both
    /// boarding and leaving.
    /// </summary>
    public bool EnterPressed;
    float timestamp;
    bool enterKey;
    bool enterStep;

    // Use this for initialization
    void Start()
    {
        TheCol = GetComponent<CapsuleCollider>();
        rbdy = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        // FindGameObjectWithTag only finds active objects, so the prompt must be active in the
        // scene at start; it is found first and then hidden. Without it, the next line throws.
        Interect = GameObject.FindGameObjectWithTag("EnterButton");
        Interect.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Looked up by tag every frame, so a scene without a "GameManager" object throws here.
        EnterPressed = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().EnterPressed;
        // A key-down lasts one frame, so it is kept for the next physics step, where boarding is read.
        if ((Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Escape)) && TheVehicle == null)
        {
            enterKey = true;
        }
        // RagdollManager clears this flag once the body has settled.
        if (Input.GetKeyDown(KeyCode.V))
        {
            IsRagdolled = true;
        }
        EnterCar();
    }
    void FixedUpdate()
    {
        // FixedUpdate may run several times or not at all in a frame. Copying and then clearing
        // makes enterStep true for only the first physics step after the key-down. If no step
        // runs, enterKey carries over to the next frame.
        enterStep = enterKey;
        enterKey = false;
    }
    /// <summary>
    /// While ragdolled, the root body is made kinematic and its capsule disabled; both are restored
    /// otherwise.
    /// </summary>
    void RagdollCheck()
    {
        if (IsRagdolled == false)
        {
            rbdy.isKinematic = false;
            TheCol.enabled = true;
        }
        else
        {
            rbdy.isKinematic = true;
            TheCol.enabled = false;
        }
    }
    void EnterCar()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
        {
            gameObject.layer = 9;
        }
        if (TheVehicle != null)
        {
            // Cars get a fast camera follow speed, and the free-look distance limits come from the
            // vehicle's Car component.
            if (TheVehicle.GetComponent<CarUserControl>() != null)
            {
                CarCamera.GetComponent<AutoCam>().m_MoveSpeed = 50;
                TheCamera.GetComponent<BzFreeLookCam>()._maxDistanse = TheVehicle.GetComponent<Car>().maxdist;
                TheCamera.GetComponent<BzFreeLookCam>()._minDistanse = TheVehicle.GetComponent<Car>().mindist;
            }
            // Aeroplanes get a slower follow speed but still read Car, so an aeroplane vehicle
            // also needs a Car component or this throws.
            if (TheVehicle.GetComponent<AeroplaneUserControl2Axis>() != null)
            {
                CarCamera.GetComponent<AutoCam>().m_MoveSpeed = 10;
                TheCamera.GetComponent<BzFreeLookCam>()._maxDistanse = TheVehicle.GetComponent<Car>().maxdist;
                TheCamera.GetComponent<BzFreeLookCam>()._minDistanse = TheVehicle.GetComponent<Car>().mindist;
            }
            // On Android, the free-look camera is shown only while Fire1 is held in the
            // upper-right quarter of the screen. For example, on 1920×1080 the pointer or first
            // touch must be past (960, 540).
            if (GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().isAndroid)
            {
                if ((Input.GetButton("Fire1") && (Input.mousePosition.x > Screen.width / 2 && Input.mousePosition.y > Screen.height / 2)) || (Input.GetButton("Fire1") && Input.touchCount > 0 && Input.GetTouch(0).position.x > Screen.width / 2 && Input.GetTouch(0).position.y > Screen.height / 2))
                {
                    CarCamera.SetActive(false);
                    if (!TheCamera.activeSelf)
                    {
                        TheCamera.SetActive(true);
                    }

                }
                else
                {
                    if (!CarCamera.activeSelf)
                    {
                        CarCamera.SetActive(true);
                    }
                    TheCamera.SetActive(false);
                }
            }
            else
            {
                // On other platforms, holding Fire1 anywhere shows the free-look camera.
                if (Input.GetButton("Fire1"))
                {
                    CarCamera.SetActive(false);
                    if (!TheCamera.activeSelf)
                    {
                        TheCamera.SetActive(true);
                    }

                }
                else
                {
                    if (!CarCamera.activeSelf)
                    {
                        CarCamera.SetActive(true);
                    }
                    TheCamera.SetActive(false);
                }
            }

            // The free-look camera follows the vehicle camera's position, so switching between
            // them does not jump.
            TheCamera.transform.position = CarCamera.transform.position;
            // Falls back to the vehicle's own transform when no camera target is set.
            if (TheVehicle.GetComponent<Car>().cameraTarget == null)
            {
                CarCamera.GetComponent<AutoCam>().SetTarget(TheVehicle.GetComponent<Car>().transform);
            }
            else
            {
                CarCamera.GetComponent<AutoCam>().SetTarget(TheVehicle.GetComponent<Car>().cameraTarget);
            }
            // Boarding phase, repeated each frame until the animator reaches "Driving". The
            // vehicle stays kinematic so it cannot move during the enter animation.
            if (IsDriving == false)
            {
                gameObject.layer = 0;
                rbdy.isKinematic = false;
                TheVehicle.GetComponent<Rigidbody>().isKinematic = true;
                anim.SetBool("EnterCar", true);
                // Hand-off: the vehicle becomes driveable and root motion is turned off, so the
                // seat alone places the character.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Driving") == true)
                {
                    TheVehicle.GetComponent<Car>().InCar = true;
                    TheVehicle.GetComponent<Rigidbody>().isKinematic = false;
                    IsDriving = true;
                    anim.applyRootMotion = false;
                    // Parents only when not already parented, so the seat parenting from
                    // OnTriggerStay is kept.
                    if (transform.parent == null)
                    {
                        transform.position = TheVehicle.GetComponent<Car>().Seat.position;
                        transform.rotation = TheVehicle.GetComponent<Car>().Seat.rotation;
                        transform.parent = TheVehicle.GetComponent<Car>().Seat;
                    }
                }
            }
            else
            {
                // While driving, the character is pinned to the seat and made kinematic every
                // frame.
                transform.position = TheVehicle.GetComponent<Car>().Seat.position;
                transform.rotation = TheVehicle.GetComponent<Car>().Seat.rotation;
                gameObject.layer = 1;
                rbdy.isKinematic = true;
                anim.enabled = true;
                if ((Input.GetKeyDown(KeyCode.E) || EnterPressed == true) || Input.GetKeyDown(KeyCode.Escape))
                {
                    timestamp = Time.time + 1;
                    // Speed limit for a normal exit. At 4 units/s the character steps out at
                    // StandPos; at 12 units/s Diving runs instead.
                    if (TheVehicle.GetComponent<Rigidbody>().velocity.magnitude <= 5)
                    {
                        transform.rotation = Quaternion.Euler(Vector3.zero);
                        transform.position = TheVehicle.GetComponent<Car>().StandPos.position;

                        transform.parent = null;
                        anim.applyRootMotion = true;
                        TheVehicle.GetComponent<Rigidbody>().isKinematic = true;
                        rbdy.isKinematic = false;
                        rbdy.useGravity = true;
                        TheCol.enabled = true;
                        anim.SetBool("EnterCar", false);
                        TheVehicle.GetComponent<Car>().InCar = false;
                        IsDriving = false;
                        TheVehicle.GetComponent<Rigidbody>().isKinematic = false;
                        // Clearing the vehicle sends the next EnterCar call to the on-foot branch.
                        TheVehicle = null;
                    }
                    else
                    {
                        Diving();
                    }

                }
            }
        }
        else
        {
            // On foot, the ragdoll falling below y = -50 ends the game.
            if (Ragdoll.position.y < -50)
            {
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().GameOver=true;
            }
            // The on-foot orbit distance is limited to 0.7 to 3.
            TheCamera.GetComponent<BzFreeLookCam>()._maxDistanse = 3;
            TheCamera.GetComponent<BzFreeLookCam>()._minDistanse = .7f;
            CarCamera.transform.position = TheCamera.transform.position;
            // The walking components removed when boarding are added back only once the animator
            // is in "Grounded" or "Airborne".
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded") || anim.GetCurrentAnimatorStateInfo(0).IsName("Airborne"))
            {
                CarCamera.SetActive(false);
                if (!TheCamera.activeSelf)
                {
                    TheCamera.SetActive(true);
                }

                gameObject.layer = 0;
                if (GetComponent<BzThirdPersonControl>() == null)
                {
                    gameObject.AddComponent<BzThirdPersonControl>();
                }
                if (GetComponent<BzRagdoll>() == null)
                {
                    gameObject.AddComponent<BzRagdoll>();
                }
                if (GetComponent<BzThirdPersonRigid>() == null)
                {
                   gameObject.AddComponent<BzThirdPersonRigid>();
                }
            }
        }
    }
    /// <summary>
    /// Bails out of a moving vehicle. The character is unparented beside the seat and control goes
    /// back to the walking components. BzRagdoll's Dive flag and IsRagdolled are set, and a Bomb is
    /// spawned at the vehicle's BombPoint.
    /// </summary>
    void Diving()
    {
        Debug.Log("Dived");
        CarCamera.SetActive(false);
        if (!TheCamera.activeSelf)
        {
            TheCamera.SetActive(true);
        }
        // Offset by one unit along world -x from the seat.
        transform.position = TheVehicle.GetComponent<Car>().Seat.position + new Vector3(-1, 0, 0);
        transform.parent = null;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        anim.SetBool("Dive", true);
        TheVehicle.GetComponent<Car>().InCar = false;
        gameObject.layer = 0;
        IsDriving = false;
        anim.applyRootMotion = true;
        rbdy.isKinematic = false;
        TheCol.enabled = true;

        if (GetComponent<BzThirdPersonRigid>() == null)
        {
            gameObject.AddComponent<BzThirdPersonRigid>();
        }
        if (GetComponent<BzThirdPersonControl>() == null)
        {
            gameObject.AddComponent<BzThirdPersonControl>();
        }
        if (GetComponent<BzRagdoll>() == null)
        {
            gameObject.AddComponent<BzRagdoll>();
        }
        if (GetComponent<BzRagdoll>() != null)
        {
            GetComponent<BzRagdoll>().Dive = true;
            anim.SetBool("Dive", false);

        }
        anim.SetBool("EnterCar", false);
        // The bomb object is destroyed one second after it spawns.
        GameObject bomb = Instantiate(Bomb, TheVehicle.GetComponent<Car>().BombPoint.transform.position, TheVehicle.GetComponent<Car>().BombPoint.transform.rotation);
        IsRagdolled = true;

        Destroy(bomb, 1);
        // Must come last, because every earlier step in this method reads TheVehicle.
        TheVehicle = null;



    }

    /// <summary>
    /// While on foot with the animator enabled, touching a "Vehicle" collider shows the prompt.
    /// Pressing E or Escape, or the GameManager enter flag, starts boarding when no vehicle is held
    /// yet.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (IsDriving == false && other.gameObject.tag == "Vehicle" && anim.enabled == true)
        {
            Interect.SetActive(true);
            Debug.Log(other.gameObject.transform.name);
            if ((enterStep && TheVehicle == null) || (EnterPressed == true && TheVehicle == null))
            {
                gameObject.layer = 1;
                // The walking components are removed while riding; EnterCar or Diving adds them
                // back.
                Destroy(GetComponent<BzThirdPersonControl>());
                Destroy(GetComponent<BzRagdoll>());
                Destroy(GetComponent<BzThirdPersonRigid>());
                anim.applyRootMotion = true;
                TheVehicle = other.gameObject;
                TheVehicle.GetComponent<Rigidbody>().isKinematic = true;
                transform.position = TheVehicle.GetComponent<Car>().Seat.position;
                transform.rotation = TheVehicle.GetComponent<Car>().Seat.rotation;
                transform.parent = TheVehicle.GetComponent<Car>().Seat;
            }
        }


    }
    /// <summary>
    /// Hides the prompt on leaving any vehicle collider.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Vehicle")
        {
            Interect.SetActive(false);
        }
    }
}
