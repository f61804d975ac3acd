/*
 * Pooled flying enemy that drifts toward the player, homes in on them for a while, then returns
 * itself to the pool. Update moves the bird and starts the MoveAttack coroutine once the bird is
 * within 7 units of the player. While the bird is still to the right of the player, the repeating
 * ChangeDirAttack call re-aims it. A player bullet starts Die, which drops and spins the bird and
 * sends it back to the pool after 4 seconds. OnEnable resets HP and the flags for each reuse.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

public class BlueBird : MonoBehaviour {
    PoolObject pool;
    [HideInInspector] public int HP = 0;
    Animator animator;
    Collider2D col2d;
    Rigidbody2D rid2d;
    int damage;

    Transform PlayerTransform;

    bool isDie;

    bool isAttack;


    // Use this for initialization
    void Awake () {
        animator = GetComponent<Animator>();
        col2d = GetComponent<Collider2D>();
        rid2d = GetComponent<Rigidbody2D>();
        pool = GetComponent<PoolObject>();

        HP = 10;
        animator.SetInteger("Hp",HP);

        damage = GameData.GetDamageEnemy();
    }

    private void Start()
    {
        // Start runs only once per instance, so a pooled bird keeps this cached player transform
        // across reuses.
        PlayerTransform = GameManager.Instance.Player.transform;
    }

    void OnEnable()
    {
        HP = 10;
        animator.SetInteger("Hp", HP);

        isDie = false;
        isAttack = false;
    }

    // Update is called once per frame
    void Update () {
        if (isDie) return;
        // HP is pushed to the animator every frame until death.
        animator.SetInteger("Hp", HP);
        if (isAttack)
        {
            // Integer Random.Range picks 2, 3 or 4 units per second afresh each frame. Once
            // ChangeDirAttack stops, the bird keeps its last direction.
            transform.position += MoveDir.normalized*Random.Range(2,5)* Time.deltaTime;
            
        }
       else if (transform.position.x < PlayerTransform.position.x+12)
        {
            transform.position += Vector3.left * Time.deltaTime * 2;
        }

        // The isAttack check stops a second MoveAttack from starting on later frames.
        if (transform.position.x < PlayerTransform.position.x + 7 && isAttack == false)
        {
            StartCoroutine(MoveAttack());
        }
	}

    IEnumerator MoveAttack()
    {
        isAttack = true;
        // The re-aim interval is drawn once per attack, between 1 and 2 seconds.
        InvokeRepeating("ChangeDirAttack", 0, Random.Range(1f, 2f));
        yield return new WaitForSeconds(8);
        // A bird shot in the meantime goes back to the pool when Die ends.
        if (!isDie)
            pool._OnDisable();
    }
    Vector3 MoveDir;
    void ChangeDirAttack()
    {
        if(transform.position.x>PlayerTransform.position.x)
            MoveDir = PlayerTransform.position - transform.position;
        else
            CancelInvoke("ChangeDirAttack");
    }

    public void Init(Vector3 posInit)
    {
        transform.position = posInit;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag.Equals(Tags.BulletPlayer))
        {
            StartCoroutine(Die());
        }
        if (c.gameObject.tag.Equals(Tags.Player))
        {
            // The player object must carry a CanTakeDamage component.
            c.gameObject.GetComponent<CanTakeDamage>().TakeDamage(damage, Vector2.zero, gameObject);
        }
    }
    IEnumerator Die()
    {
        HP = 0;
        isDie = true;
        animator.SetInteger("Hp", HP);
        col2d.enabled = false;
        // A little gravity plus torque makes the shot bird tumble down.
        rid2d.gravityScale = 0.5f;
        rid2d.AddTorque(200);
       
        yield return new WaitForSeconds(4);
        rid2d.velocity = Vector3.zero;
        rid2d.angularVelocity = 0;
        // Gravity goes back to zero and the collider is re-enabled, so the bird flies and can be
        // hit when reused.
        rid2d.gravityScale = 0;
        
        col2d.enabled = true;
        // This stops any re-aiming left over from an attack.
        CancelInvoke("ChangeDirAttack");
        pool._OnDisable();
    }
}
