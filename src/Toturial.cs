/*
 * Runs a one-time tutorial for the first level, driven each frame by the player's position. Start
 * either skips it or prepares it. It is skipped when level 2 of map 1 is unlocked or the saved
 * checkpoint index is at least 1. In that case it spawns a random enemy at each of the three enemy
 * markers and destroys itself. Otherwise it finds the four tutorial panels, the player and the
 * on-screen buttons, and hides the buttons whose stage has not been shown yet. Update then steps
 * through four stages. Each stage is shown when the player passes an x threshold and ends when its
 * exit condition holds. The shared isShow flag links each show step to its finish step, and
 * PlayerPrefs flags record which stages were already shown.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class Toturial : MonoBehaviour
{
    public Transform PlayerTrans;
    /// <summary>
    /// Read for the grounded state, so a stage only starts once the player has landed.
    /// </summary>
    private CorgiController control;
    public GameObject Toturial1;
    public GameObject Toturial2;
    public GameObject Toturial3;
    public GameObject Toturial4;
    public GameObject BtJump;
    public GameObject BtPunch;
    public GameObject BtFire;
    public GameObject BtMoveLeft;
    public GameObject BtMoveRight;

    /// <summary>
    /// Marker objects; a stage counts as finished once its marker compares equal to null, that is,
    /// once it is destroyed.
    /// </summary>
    public GameObject EnemyToturial1;
    public GameObject EnemyToturial2;
    public GameObject EnemyToturial3;

    private bool IsDoneToturial1;
    private bool IsDoneToturial2;
    private bool IsDoneToturial3;
    private bool IsDoneToturial4;

    /// <summary>
    /// True between a stage being shown and its finish step running.
    /// </summary>
    private bool isShow;

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so this flag stops Update from running
    /// with unassigned references after the skip branch.
    /// </summary>
    private bool IsEnableUpdate = true;

    // Use this for initialization
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save reads as checkpoint 0
        // and every tutorial flag as not shown.
        int checkpointIndex = PlayerPrefs.GetInt("IndexCheckPoint1");

        if (GameData.IsUnlockLevel(1, 2) || checkpointIndex >= 1)
        {
            string[] enemyNames = { "MO1Enemy", "MO2Enemy", "MO3Enemy", "MO4Enemy" };

            // Each marker gets one of the four names, picked independently; the int overload of
            // Random.Range excludes the upper bound, giving indices 0 to 3.
            PathologicalGames.PoolManager.Pools["Enemy"].Spawn(enemyNames[Random.Range(0, enemyNames.Length)], EnemyToturial1.transform.position, Quaternion.identity);
            PathologicalGames.PoolManager.Pools["Enemy"].Spawn(enemyNames[Random.Range(0, enemyNames.Length)], EnemyToturial2.transform.position, Quaternion.identity);
            PathologicalGames.PoolManager.Pools["Enemy"].Spawn(enemyNames[Random.Range(0, enemyNames.Length)], EnemyToturial3.transform.position, Quaternion.identity);

            IsEnableUpdate = false;

            Destroy(gameObject);
        }
        else
        {
            PlayerTrans = GameManager.Instance.Player.transform;
            // Expects an active object named "Toturial" with at least four children, in stage
            // order.
            Toturial1 = GameObject.Find("Toturial").transform.GetChild(0).gameObject;
            Toturial2 = GameObject.Find("Toturial").transform.GetChild(1).gameObject;
            Toturial3 = GameObject.Find("Toturial").transform.GetChild(2).gameObject;
            Toturial4 = GameObject.Find("Toturial").transform.GetChild(3).gameObject;
            control = PlayerTrans.GetComponent<CorgiController>();
            // GameObject.Find only returns active objects, so these buttons must be active when
            // the scene starts.
            BtJump = GameObject.Find("Button_Jump");
            BtPunch = GameObject.Find("Button_Punch");
            BtFire = GameObject.Find("Button_Fire");
            BtMoveLeft = GameObject.Find("Button_MoveLeft");
            BtMoveRight = GameObject.Find("Button_MoveRight");

            // A stage already shown on an earlier run is marked done, so its finish step never
            // fires again.
            if (PlayerPrefs.GetInt("IsShowToturial1") == 0)
                BtJump.SetActive(false);
            else
                IsDoneToturial1 = true;

            if (PlayerPrefs.GetInt("IsShowToturial2") == 0)
                BtPunch.SetActive(false);
            else
                IsDoneToturial2 = true;

            if (PlayerPrefs.GetInt("IsShowToturial3") == 0)
                BtFire.SetActive(false);
            else
                IsDoneToturial3 = true;

            if (PlayerPrefs.GetInt("IsShowToturial4") == 1)
                IsDoneToturial4 = true;
            else
                BtFire.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsEnableUpdate)
            return;

        // Stage 1 show step: past x 9.4 the jump button and the first panel appear and moving left
        // is disabled. Setting the flag at once makes this fire only once.
        if (PlayerTrans.position.x > 9.4f && PlayerPrefs.GetInt("IsShowToturial1") == 0)
        {
            BtJump.SetActive(true);
            isShow = true;
            PlayerPrefs.SetInt("IsShowToturial1", 1);
            BtMoveLeft.SetActive(false);
            Toturial1.SetActive(true);
            return;
        }

        // Stage 1 finishes when the player is past x 9.6 and above y 5.5, for example after
        // jumping from below 5.5 to 6. Movement is then restored and the panel and jump button are
        // hidden.
        if (PlayerTrans.position.x > 9.6f)
        {
            if (PlayerTrans.position.y > 5.5f)
            {
                if (isShow && !IsDoneToturial1)
                {
                    IsDoneToturial1 = true;
                    isShow = false;
                    BtMoveLeft.SetActive(true);
                    BtMoveRight.SetActive(true);
                    Toturial1.SetActive(false);
                    BtJump.SetActive(false);
                    return;
                }
            }
        }

        // Stage 2 show step: the player's input is zeroed and movement is locked so that only the
        // punch button is usable.
        if (PlayerTrans.position.x > 15.2f && PlayerPrefs.GetInt("IsShowToturial2") == 0 && control.State.IsGrounded)
        {
            PlayerTrans.GetComponent<CharacterBehavior>().SetHorizontalMove(0f);
            PlayerTrans.GetComponent<CharacterBehavior>().SetVerticalMove(0f);
            BtMoveLeft.SetActive(false);
            BtMoveRight.SetActive(false);
            BtJump.SetActive(false);
            BtPunch.SetActive(true);
            isShow = true;
            PlayerPrefs.SetInt("IsShowToturial2", 1);
            Toturial2.SetActive(true);
            return;
        }

        // Stage 2 finishes once the first marker is destroyed. Melee input is stopped first so the
        // punch does not stay held while its button is hidden.
        if (isShow && EnemyToturial1 == null && !IsDoneToturial2)
        {
            GameManager.Instance.GetComponent<InputManager>().MeleeStop();
            IsDoneToturial2 = true;
            isShow = false;
            BtMoveLeft.SetActive(true);
            BtMoveRight.SetActive(true);
            BtPunch.SetActive(false);
            Toturial2.SetActive(false);
            BtJump.SetActive(true);
            return;
        }

        // Stage 3 show step: this runs only after stage 2 has set its flag, since x 19.5 lies
        // beyond 15.2. It offers jump and fire with movement locked.
        if (PlayerTrans.position.x > 19.5f && PlayerPrefs.GetInt("IsShowToturial3") == 0 && control.State.IsGrounded)
        {
            PlayerTrans.GetComponent<CharacterBehavior>().SetHorizontalMove(0f);
            PlayerTrans.GetComponent<CharacterBehavior>().SetVerticalMove(0f);
            BtMoveLeft.SetActive(false);
            BtMoveRight.SetActive(false);
            BtJump.SetActive(true);
            BtFire.SetActive(true);
            isShow = true;
            PlayerPrefs.SetInt("IsShowToturial3", 1);
            Toturial3.SetActive(true);
            return;
        }

        // Stage 3 finishes when the second marker is gone, and every action button is hidden
        // again.
        if (isShow && EnemyToturial2 == null && !IsDoneToturial3)
        {
            IsDoneToturial3 = true;
            isShow = false;
            BtMoveLeft.SetActive(true);
            BtMoveRight.SetActive(true);
            BtPunch.SetActive(false);
            Toturial3.SetActive(false);
            BtJump.SetActive(false);
            BtFire.SetActive(false);
            return;
        }

        // Between x 27 and 31.7 after stage 3, this hides the action buttons every frame and
        // returns. That blocks the final check until stage 4 has been shown.
        if (PlayerTrans.position.x >= 27f)
            if (IsDoneToturial3 && PlayerPrefs.GetInt("IsShowToturial4") == 0)
            {
                BtFire.SetActive(false);
                BtJump.SetActive(false);
                BtPunch.SetActive(false);

                if (PlayerTrans.position.x >= 31.7f && control.State.IsGrounded)
                {
                    PlayerTrans.GetComponent<CharacterBehavior>().SetHorizontalMove(0f);
                    PlayerTrans.GetComponent<CharacterBehavior>().SetVerticalMove(0f);
                    BtMoveLeft.SetActive(false);
                    BtMoveRight.SetActive(false);
                    BtJump.SetActive(true);
                    BtPunch.SetActive(true);
                    isShow = true;
                    PlayerPrefs.SetInt("IsShowToturial4", 1);
                    Toturial4.SetActive(true);
                    return;
                }
                return;
            }

        // Stage 4 finishes when the third marker is gone. All controls are restored and a separate
        // key records that the whole tutorial was completed.
        if (isShow && EnemyToturial3 == null && !IsDoneToturial4)
        {
            IsDoneToturial4 = true;
            isShow = false;
            BtMoveLeft.SetActive(true);
            BtMoveRight.SetActive(true);
            BtPunch.SetActive(true);
            Toturial4.SetActive(false);
            BtJump.SetActive(true);
            BtFire.SetActive(true);
            PlayerPrefs.SetInt("IsShowToturial", 1);
            return;
        }
    }
}
