using UnityEngine;
using MelvoVel.Foundation;
using System.Collections;
using MelvoVel.Store;

/// <summary>
/// Handles jumping, landing detection by sensor trigger, power-ups and game-over effects.
/// ResetPlayer must run before ReloadCurrentPlayerData, because only it sets currentPlayer.
/// </summary>
public class Player : MonoBehaviour
{
    [HeaderAttribute("Sounds")]
    /// <summary>
    /// The jump effect.
    /// </summary>
    public AudioSource jumpSound;

    /// <summary>
    /// The spring jump effect.
    /// </summary>
    public AudioSource springJumpSound;

    /// <summary>
    /// The wing jump effect.
    /// </summary>
    public AudioSource wingJumpSound;

    /// <summary>
    /// The spike game over effect.
    /// </summary>
    public AudioSource spikeGameoverSound;

    /// <summary>
    /// The game over effect.
    /// </summary>
    public AudioSource gameoverSound;

    /// <summary>
    /// The gold effect.
    /// </summary>
    public AudioSource goldSound;

    /// <summary>
    /// The shield effect.
    /// </summary>
    public AudioSource shieldSound;

    /// <summary>
    /// The enemy fall effect.
    /// </summary>
    public AudioSource enemyFallSound;

    /// <summary>
    /// The platform hit effect.
    /// </summary>
    public AudioSource platfromHitSound;

    public Transform parent;
    public Vector2 velocity;
    public float torque;
    public bool isPlayerOnPlatform = true;

    public Color color;
    public float pitch;

    public Animator animator;

    /// <summary>
    /// Jump value for spring.
    /// </summary>
    private Vector2 SPRING_JUMP_FORCE = new Vector2(0, 95);

    /// <summary>
    /// The wing jump height.
    /// </summary>
    private float wingJumpHeight = 12;

    /// <summary>
    /// The shield background rotation.
    /// </summary>
    private Vector3 shieldBgRotation = new Vector3(0f, 0f, 1f);

    private int menuJumpAnimHash = Animator.StringToHash("menu_payer_idle");
    private int menuIdleAnimHash = Animator.StringToHash("layout_button");

    /// <summary>
    /// Main menu has jumping player randomly and this is trigger parameter that calls jumping anim.
    /// </summary>
    private int jumpAnimTriggerHash = Animator.StringToHash("menu_jump");

    [HeaderAttribute("Particles")]
    public ParticleSystem destroyParticle;
    public ParticleSystem wingParticle;
    public ParticleSystem enemyDestroyParticle;
    public ParticleSystem rubyParticle;

    public SpriteRenderer sprite;
    public SmoothFollow smoothFollow;
    public Rigidbody2D rb;
    public Collider2D collider2d;
    public Transform leftRayPoint;
    public Transform rightRayPoint;
    public Platform basePlatform;
    public Platform lastStandPlatform;
    public bool springEnabled;
    public Transform shieldBg;
    public bool shieldActivated;

    /// <summary>
    /// A touch control for android devices. Mouse down.
    /// </summary>
    private bool isMouseDown;

    private Vector3 playerInitialPosition;
    private bool init;

    public Wing wing;
    private bool wingJumping;
    private bool wasWingEnabled;

    private bool isDying;

    private bool isSound;

    /// <summary>
    /// Current player object!
    /// </summary>
    private static Player currentPlayer;

    private Vector2 tempV2;
    private Vector3 tempV3;

    public static Player GetCurrentPlayer()
    {
        return currentPlayer;
    }

    /// <summary>
    /// For main menu with an interval player can jump. It is a breath every time.
    /// </summary>
    public void PlayJumpAnim()
    {
        // The first trigger comes after 2 to 3 seconds. SetTrigger then reschedules itself every 4
        // to 5 seconds until CancelJumpAnim. Invoke looks methods up by name, so renaming
        // SetTrigger breaks this silently.
        Invoke("SetTrigger", Random.Range(2f, 3f));
    }

    /// <summary>
    /// Jump was happened or the game was exited.
    /// </summary>
    public void CancelJumpAnim()
    {
        CancelInvoke("SetTrigger");

        animator.Play(menuIdleAnimHash);
    }

    private void SetTrigger()
    {
        animator.SetTrigger(jumpAnimTriggerHash);

        Invoke("SetTrigger", Random.Range(4f, 5f));
    }

    /// <summary>
    /// The player has one current object and it has restored datas before each game start according to the selected character.
    /// Current object is referenced from anywhere.
    /// </summary>
    /// <param name="character"></param>
    public static void ReloadCurrentPlayerData(Character character)
    {
        // Throws if no ResetPlayer call has set currentPlayer yet.
        currentPlayer.color = character.color;
        currentPlayer.pitch = character.pitch;

        currentPlayer.destroyParticle.startColor = character.color;
        currentPlayer.gameoverSound.pitch = character.pitch;

        currentPlayer.jumpSound.pitch = character.pitch;

        currentPlayer.sprite.sprite = character.sprite;
    }

    /// <summary>
    /// It is called from game manager script. It is after the game scene was loaded.
    /// </summary>
    public void ResetPlayer()
    {
        // The start position is captured on the first reset only, then restored on every reset.
        if (!init)
        {
            init = true;
            playerInitialPosition = transform.position;
        }

        lastStandPlatform = basePlatform;
        rb.isKinematic = true;
        transform.parent = parent;
        transform.position = playerInitialPosition;
        transform.localRotation = Quaternion.identity;
        isPlayerOnPlatform = true;
        sprite.enabled = true;
        currentPlayer = this;
        // Cancelling stops a pending timer from an earlier game from removing a shield picked up
        // in this one.
        CancelInvoke("DeactivateShield");
        DeactivateShield();
        wing.SetActive(false);
        isDying = false;
        destroyParticle.startColor = color;
        ChangeSound();
    }

    public void ChangeSound()
    {
        isSound = SoundManager.CheckMode(SoundMode.Sound);
    }

    public void OnEnd()
    {
        isPlayerOnPlatform = false;
    }

    void Update()
    {
        if (springEnabled)
        {
            // The collider stays off while rising from a spring and comes back once the player
            // starts to fall, so it can land on a platform.
            if (rb.velocity.y < 0)
            {
                springEnabled = false;
                collider2d.enabled = true;
            }
        }

        //rotation of the shield object.
        if (shieldActivated)
        {
            // Turns 1 degree about z each frame, so the spin speed depends on frame rate.
            shieldBg.Rotate(shieldBgRotation);
        }
    }

    public void Jump()
    {
        if (isPlayerOnPlatform)
        {
            if (isDying) return;

            isPlayerOnPlatform = false;

            // The sensor of the platform being left is turned off, so only other platforms can
            // register a landing.
            lastStandPlatform.hasPlayerStand = false;
            lastStandPlatform.pointSensor.SetActive(false);
            // The body must be non-kinematic for the impulses below to act. Reparenting stops the
            // player moving with the platform.
            rb.isKinematic = false;
            transform.parent = parent;
            rb.gravityScale = 5;

            //Player touch the right side of the screen will be jumped to left.
            if (lastStandPlatform.side == Direction.Left)
            {
                rb.AddForce(velocity, ForceMode2D.Impulse);
                rb.AddTorque(-torque, ForceMode2D.Impulse);
            }
            else if (lastStandPlatform.side == Direction.Right)
            {
                rb.AddForce(new Vector2(-velocity.x, velocity.y), ForceMode2D.Impulse);
                rb.AddTorque(torque, ForceMode2D.Impulse);
            }

            // The enemy on the platform being left is stopped as the player leaves it.
            if (lastStandPlatform.enemy.IsActive())
            {
                lastStandPlatform.enemy.Move(false);
            }

            SoundManager.Play(jumpSound);

            BackgroundManager.Refresh();
        }
    }

    /// <summary>
    /// Player is jumped intenselly when player has a collision with arbitrary platform.
    /// </summary>
    private void SpringJump()
    {
        //Beacuse player load so much more in comparing with common jump, score is adding 4 time to be fast.
        StatManager.AddScore(1);
        StatManager.AddScore(1);
        StatManager.AddScore(1);
        StatManager.AddScore(1);

        //Because collider is off, this circle collider is stuck with platform at jump time.
        //If player is falling, spring collider is open but platform collider off.
        collider2d.enabled = false;
        springEnabled = true;

        // Gravity 2 here, 5 on a normal jump and 1 after a wing jump set how fast each kind of
        // flight falls back.
        rb.gravityScale = 2;
        rb.isKinematic = true;
        transform.parent = parent;
        transform.rotation = Quaternion.identity;
        rb.isKinematic = false;

        // The spin direction follows the side of the platform stood on, at twice the torque of a
        // normal jump.
        rb.AddTorque(((int)lastStandPlatform.side) * torque * -2, ForceMode2D.Impulse);
        rb.AddForce(SPRING_JUMP_FORCE, ForceMode2D.Impulse);

        lastStandPlatform.hasPlayerStand = false;

        SoundManager.Play(springJumpSound);

        BackgroundManager.Refresh();
    }

    /// <summary>
    /// Player is jumped to high above.
    /// </summary>
    private void WingJump()
    {
        // StartCoroutine runs WingEnumerator up to its first yield straight away, so wingJumping
        // is already true before this method returns, which blocks re-entry.
        if (!wingJumping)
        {
            wing.SetActive(true);

            //Beacuse player load so much more in comparing with common jump, score is adding 6 time to be fast.
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);

            SoundManager.Play(wingJumpSound);

            StartCoroutine(WingEnumerator());
        }
    }

    private IEnumerator WingEnumerator()
    {
        // wasWingEnabled lets the next sensor hit count as a landing even on the platform last
        // stood on.
        wasWingEnabled = true;
        wingJumping = true;
        collider2d.enabled = false;
        rb.isKinematic = true;

        //Player is jumpted center point of the screen as random on x-axis with time slow.
        //Placing with lerp function to stay away from a offset angle. 
        //Lerp algoritm was used because the control in android deviceses is easier than the position incremental algorithm
        //Time algorithm: To time = 0 f / to time = 1 end ... to time = deltatime / 0.8f (time is incremental by deltatime divided total time (0.8)) 
        //Lerp function with start and end and t(time)

        //-2 or 2: Sideway position if player's position is negative, the player jump to -2 or reverse side.
        var x = transform.position.x < 0 ? -2 : 2;

        var destination = new Vector3(x, transform.localPosition.y + 13f, 0);
        var start = transform.localPosition;
        var t = 0.0f;

        // t advances by deltaTime / 0.8, so the flight takes about 0.8 s, roughly 48 frames at 60
        // fps. The loop can stop just short of t = 1, which is why the position is snapped to the
        // destination afterwards.
        while (t <= 1.0f)
        {
            transform.localPosition = Vector3.Lerp(start, destination, t);
            yield return null;
            t += Time.deltaTime / 0.8f;
        }

        wingParticle.transform.position = transform.position;
        wingParticle.Play();

        wing.SetActive(false);
        transform.position = destination;
        wingJumping = false;

        rb.isKinematic = false;
        collider2d.enabled = true;
        rb.gravityScale = 1;
        lastStandPlatform.hasPlayerStand = false;
        BackgroundManager.Refresh();
    }

    /// <summary>
    /// If shield is enabledr before, it should be deactivate. If shield is not enabled before this function will called coincidentally.
    /// Shield bg object is unactive and bolean flag is false.
    /// </summary>
    private void DeactivateShield()
    {
        shieldActivated = false;
        shieldBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// All collison events.
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        var layer = other.gameObject.layer;

        // The hit sound is played before the game-state check, so it sounds even after the game
        // has ended.
        if (layer == 20)
        {
            //Layer 20: Platfrom collides with the player center to play collision sound.
            SoundManager.Play(platfromHitSound);
        }

        //If the game is over, some event do not work.
        if (!GameManager.IsPlay() && !GameplayPanel.clickToStart || springEnabled || wingJumping || isDying)
        {
            return;
        }
        else if ((layer == 11) || (layer == 18))
        {
            //Collision layer of the spike. (11) or the enemy. (18)
            if (shieldActivated && layer == 18)
            {
                //If player is on platform and enemy is there, enemy cuts from the middle and falls down.
                CancelInvoke("DeactivateShield");
                DeactivateShield();

                SoundManager.Play(shieldSound);
                SoundManager.Play(enemyFallSound);
                lastStandPlatform.enemy.Fall();
            }
            else
            {
                GameEndWithDestroyParticle();
            }
        }
        else if (layer == 12)
        {
            //Spring collision. Spring jump only works on the platfrom's top.
            SpringJump();
        }
        else if (!isDying && layer == 9)
        {
            //Ruby collision and play sound, particle and balance.
            SoundManager.Play(goldSound);
            StoreManager.AddBalance(1);
            rubyParticle.transform.position = other.transform.position;
            rubyParticle.Play();
            other.gameObject.SetActive(false);
        }
        else if (layer == 17)
        {
            //Shield is take and shield is activated for 10 second (Invoke)
            SoundManager.Play(shieldSound);
            other.gameObject.SetActive(false);
            // Picking up a shield while one is active restarts the full 10 seconds.
            if (shieldActivated)
            {
                CancelInvoke("DeactivateShield");
            }
            shieldBg.gameObject.SetActive(true);
            shieldActivated = true;
            Invoke("DeactivateShield", 10);
        }
        else if (!isPlayerOnPlatform && layer == 16)
        {
            //Wing collision layer (16) means wing jump.
            rb.isKinematic = true;
            collider2d.enabled = false;
            transform.rotation = Quaternion.identity;
            wing.SetActive(true);
            other.gameObject.SetActive(false);
            WingJump();
        }

        // This is a separate if after the chain, so pickup branches that do not return still reach
        // the landing check.
        if (!isDying && !isPlayerOnPlatform && layer == 10)
        {
            //The most important collision event is the player is falling and the player's collider collides the sensor.
            //Sensor is placed the platform top.
            var platform = other.transform.parent.transform.parent.GetComponent<Platform>();

            if (platform != null)
            {
                //If this platform has been used, player is died.
                if (platform.used)
                {
                    GameEndWithDestroyParticle();
                }
                else
                {
                    //Platfrom and player has two type event. Player is stand on the platform is the first event.
                    //Player does the same platfrom is the second event.
                    //If the platform is not new one or player is not the same the platform, platform goes down.
                    //The other hand the the new platfrom jump again when the platfrom is the same and the player falling.
                    //The wing object also has collider object with the sensor and one event.
                    if (lastStandPlatform != null && !lastStandPlatform.Equals(platform) || wasWingEnabled)
                    {
                        // The player is snapped onto the platform first, so the rays below start
                        // from the landing position.
                        FreezePlayer(platform);

                        //Left ray or right ray detects hosted platfrom presence.
                        //Iternal platfrom hosts the player and the platform is not skew.
                        var leftRayCast = Physics2D.Raycast(leftRayPoint.position, VECTOR.V2_DOWN, 1);
                        var rightRayCast = Physics2D.Raycast(rightRayPoint.position, VECTOR.V2_DOWN, 1);
                        bool leftHit = leftRayCast.collider ? true : false;
                        bool rightHit = rightRayCast.collider ? true : false;

                        if (!leftHit || !rightHit)
                        {
                            //Game over event. Platform is skewed so game is over.
                            GameEndForRayCast(leftHit, rightHit);
                            return;
                        }
                        else if (platform.enemy.IsActive())
                        {
                            //Enemy goes down when the platfrom goes down because the enemy is a child. 
                            platform.enemy.Move(true);
                        }

                        //if platfrom has empty player has no joints.
                        platform.Move(true, 0);
                        platform.used = true;

                        //To rise the score.
                        StatManager.AddScore(1);


                        // Once landed, the ruby is handed to physics and the spring, wing and
                        // spike colliders are disabled so they cannot fire on this used platform.
                        if (platform.ruby.IsActive())
                        {
                            platform.ruby.rb.isKinematic = false;
                        }

                        if (platform.spring.IsActive())
                        {
                            platform.spring.collider2d.enabled = false;
                        }

                        if (platform.wing.IsActive())
                        {
                            platform.wing.collider2D.enabled = false;
                        }

                        if (platform.spike.IsActive())
                        {
                            platform.spike.collider2D.enabled = false;
                        }
                    }

                    // Cleared on every landing attempt, including a repeat touch of the same
                    // platform.
                    wasWingEnabled = false;
                    lastStandPlatform = platform;
                }
            }
        }
    }

    /// <summary>
    /// The game ended with a physical rotating equation. The platfrom is skew so the player rotates and player jumps to upside. Game is over.
    /// </summary>
    /// <param name="leftHit">Left ray controls left side have support is existing.</param>
    /// <param name="rightHit">Right ray controls right side have support is existing.</param>
    public void GameEndForRayCast(bool leftHit, bool rightHit)
    {
        // isDying makes sure only one of the two game-over paths runs per game.
        if (!isDying)
        {
            SoundManager.Play(platfromHitSound);
            SoundManager.Play(gameoverSound);
            isDying = true;
            smoothFollow.Follow(false);
            rb.isKinematic = false;

            tempV2 = VECTOR.V2_0;
            float fallTorque = 0;

            // When both rays miss, only this branch applies, so the player is thrown to the left.
            if (!leftHit)
            {
                tempV2.x = -10f;
                tempV2.y = 10f;
                fallTorque = -5;
            }
            else if (!rightHit)
            {
                tempV2.x = 10f;
                tempV2.y = 10f;
                fallTorque = 5;
            }

            rb.AddTorque(fallTorque, ForceMode2D.Impulse);
            rb.AddForce(tempV2, ForceMode2D.Impulse);

            lastStandPlatform.enemy.Move(false);

            //Wait event is called because some events are executing. After one second the game is ended.
            AppController.WaitAction(() =>
            {
                GameManager.End(true);
            }, 1);
        }
    }

    /// <summary>
    /// The game ended only particle skew style.
    /// </summary>
    public void GameEndWithDestroyParticle()
    {
        if (!isDying)
        {
            SoundManager.Play(gameoverSound);
            isDying = true;
            smoothFollow.Follow(false);
            sprite.enabled = false;
            rb.isKinematic = true;
            destroyParticle.transform.position = transform.position;
            destroyParticle.Play();
            lastStandPlatform.enemy.Move(false);

            // Only the visual is hidden. shieldActivated stays true until the next ResetPlayer.
            if (shieldActivated)
            {
                shieldBg.gameObject.SetActive(false);
            }

            //Wait event is called because some events are executing. After one second the game is ended.
            AppController.WaitAction(() =>
            {
                GameManager.End(true);
            }, 1);
        }
    }

    /// <summary>
    /// Freezes the player on the platform it has landed on.
    /// </summary>
    private void FreezePlayer(Platform platform)
    {
        //after jump player is freezed and its statem killed.
        rb.isKinematic = true;
        isPlayerOnPlatform = true;
        platform.hasPlayerStand = true;
        transform.parent = platform.transform;
        transform.rotation = Quaternion.identity;

        tempV3.x = transform.localPosition.x;
        // The player is kept at its landed x and set 0.4 units above the platform's local origin.
        tempV3.y = 0.4f;
        tempV3.z = transform.localPosition.z;

        transform.localPosition = tempV3;
    }
}
