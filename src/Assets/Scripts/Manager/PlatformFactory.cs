using System;
using System.Collections.Generic;
using UnityEngine;
using MelvoVel.Foundation;
using Random = UnityEngine.Random;

/// <summary>
/// Builds the climbing column of platforms. Each new platform is placed relative to the last one
/// created and drawn from a shared recycler, so most state is static and rebuilt by ResetFactory.
/// </summary>
public class PlatformFactory : MonoBehaviour
{
    /// <summary>
    /// Platform sprites
    /// </summary>
    public Sprite[] sprites;

    /// <summary>
    /// This stand on the best score platform of the player.
    /// </summary>
    public GameObject bestScoreStand;

    /// <summary>
    /// The platform parent for recyler objects.
    /// </summary>
    public GameObject platformParent;

    /// <summary>
    /// The base platfrom object for recycler and position
    /// </summary>
    public Platform basePlatfrom;

    /// <summary>
    /// Recycler ui objects
    /// </summary>
    public static ObjectRecycler<Platform> platfromRecycler;

    /// <summary>
    /// Singleton instance.
    /// </summary>
    public static PlatformFactory self;

    /// <summary>
    /// The level speed of the platfroms in enemy mode
    /// </summary>
    public float enemyPlatformSpeed = 2.5f;

    /// <summary>
    /// Instead of starting from a blank scene, platforms are available for main menu.
    /// </summary>
    public Platform[] menuViewPlatforms = new Platform[11];

    /// <summary>
    /// If this parameter is true, spawner is active on platforms.
    /// </summary>
    public bool enableEnemy;

    /// <summary>
    /// If this parameter is true spring is active on platforms.
    /// </summary>
    public bool enableSpring;

    /// <summary>
    /// If this parameter is true wing is active on platforms.
    /// </summary>
    public bool enableWing;

    /// <summary>
    /// Wing steps track list with the platform count
    /// </summary>
    public StepTrackList wingTrackList = new StepTrackList(6);

    /// <summary>
    /// Spring steps track list with the platform count
    /// </summary>
    public StepTrackList springTrackList = new StepTrackList(4);

    /// <summary>
    /// The previous platform object to change position of the next platform.
    /// </summary>
    private static Platform relativePlatform;

    private Vector3 basePlatformInitialPosition;

    private bool initialize;
    private static int platformCount;
    private static int totalPlatformSprite;

    private static bool wingTime;
    private static bool wingStep;
    private static bool springTime;
    private static bool springStep;
    private static bool enemyTime;
    private static bool spikeTime;
    private static bool shieldTime;
    private static bool rubyTime;

    private static float offset;
    private static Vector3 tempPos;
    private static Vector3 randPlatformSize;
    private static bool isAvailableBestScoreStand;
    private static int tempBestScore;

    void Awake()
    {
        // Only the first instance becomes the singleton. Later instances leave the existing
        // reference in place.
        if (self == null)
        {
            self = this;
        }
    }

    /// <summary>
    /// Resets and starts new platform game.
    /// </summary>
    public void ResetFactory()
    {
        // The recycler and the base platform's starting position are captured only on the first
        // reset. Later resets move the base platform back to that stored position.
        if (!initialize)
        {
            initialize = true;
            basePlatformInitialPosition = basePlatfrom.transform.position;

            // The nine objects here match the nine platforms the loop at the end of ResetFactory
            // draws.
            platfromRecycler = new ObjectRecycler<Platform>(
                platformParent,
                basePlatfrom,
                9
                );
        }

        // Used as the exclusive upper bound of Random.Range, so any sprite index can be picked.
        // The sprites array must not be empty.
        totalPlatformSprite = sprites.Length;

        //track step list reseting
        wingTrackList.Reset();
        springTrackList.Reset();

        wingTime = false;
        wingStep = false;
        springTime = false;
        springStep = false;
        enemyTime = false;
        spikeTime = false;
        shieldTime = false;
        rubyTime = false;

        //Reseting of all recyler objects
        Loop(platfromRecycler.GetObjectList(), (platform) => platform.ResetPlatform());

        //Variables for platform positioning.
        platformCount = 1;
        // The stand is hidden until ShowBestScoreStand parents it to the platform numbered best
        // score + 1.
        bestScoreStand.SetActive(false);
        // The first created platform takes its side and height from this reference, so it must be
        // reset to the base platform before the loop below.
        relativePlatform = basePlatfrom;
        basePlatfrom.transform.position = basePlatformInitialPosition;

        //First platform settings and activation.
        basePlatfrom.Move(false, 4);
        basePlatfrom.spike.SetActive(false);
        basePlatfrom.wing.SetActive(false);
        basePlatfrom.shield.SetActive(false);
        basePlatfrom.ruby.SetActive(false);
        basePlatfrom.enemy.SetActive(false, 0f, Direction.None);

        // platformCount is 1 here, so the base platform is number 1 and the first CreatePlatform
        // call produces number 2.
        basePlatfrom.platformNo = platformCount;
        basePlatfrom.side = Direction.Right;
        basePlatfrom.hasPlayerStand = true;
        basePlatfrom.SetActive(true);

        //Base platform is generated for recycler objects.
        //In the last loop has 'x' position to generate platform.
        //Side of the platform is obtained.
        Vector3 position = VECTOR.V3_0;
        // The nine platforms are pushed out to x = ±7 so that ShowPlatforms can slide them in to
        // ±2.5. A platform whose side is neither Left nor Right keeps the previous x value.
        for (int i = 0; i < 9; i++)
        {
            var platform = CreatePlatform();
            // Only slots 0 to 8 are filled, although the array has 11 slots.
            menuViewPlatforms[i] = platform;

            position.y = platform.transform.position.y;
            position.z = platform.transform.position.z;

            if (platform.side == Direction.Left)
            {
                position.x = -7f;
            }
            else if (platform.side == Direction.Right)
            {
                position.x = 7f;
            }

            platform.transform.position = position;
        }
    }

    /// <summary>
    /// For main menu
    /// </summary>
    public static void ShowMenuPlatforms()
    {
        //Circle is closed.
        self.ShowPlatforms();
    }

    public void ShowPlatforms()
    {
        Platform platform;
        Direction side = Direction.None;
        // tempPos is static scratch space shared with CreatePlatform and ShowBestScoreStand, so
        // each use rewrites the components it needs.
        tempPos = VECTOR.V3_0;

        Helper.Animate(this, 0.2f, (t) =>
        {
            //Platfroms are positioned to out of the game view for main menu has circle that hides them. It is reversed.
            for (int a = 0; a < 9; a++)
            {
                platform = menuViewPlatforms[a];
                side = platform.side;

                tempPos.y = platform.transform.position.y;
                tempPos.z = platform.transform.position.z;

                if (side == Direction.Left)
                {
                    // Mathf.Lerp clamps t to 0..1. For example, t = 0.5 gives x = -4.75, and t = 1
                    // lands exactly on -2.5.
                    tempPos.x = Mathf.Lerp(-7f, -2.5f, t);
                }
                else if (side == Direction.Right)
                {
                    tempPos.x = Mathf.Lerp(7f, 2.5f, t);
                }

                platform.transform.position = tempPos;
            }
        });
    }

    /// <summary>
    /// Creates a platform.
    /// Platform sprite is defined by a criteria.
    /// Position of the spikes, wings, shield, spring, rubies and enemy are defined.
    /// </summary>
    /// <returns>Platform.</returns>
    public static Platform CreatePlatform()
    {
        // The best score is read once per platform and drives both the size and the speed chosen
        // below.
        tempBestScore = StatManager.GetBestScore();
        // The count is incremented before use, so platformNo and the best-score-stand check both
        // see the new platform's number.
        platformCount++;
        var platform = platfromRecycler.GetFreeObject();
        platform.platformNo = platformCount;
        platform.spriteRenderer.sprite = self.sprites[Random.Range(0, totalPlatformSprite)];

        var side = Directions.GetOppositeDirection(relativePlatform.side);

        // These are true when this platform number was recorded by Add at the wing or spring step
        // below.
        wingStep = self.wingTrackList.Contains(platformCount);
        springStep = self.springTrackList.Contains(platformCount);
        isAvailableBestScoreStand = IsAvailableBestScoreStand();

        //When wing or spring or bestscore stand is active the platfrom size is 4 block. Otherwise size of the platform is defined by the best score.
        randPlatformSize = (springStep || wingStep || isAvailableBestScoreStand) ? Difficulties.platformSize[2] : Difficulties.GetPlatfromSize(tempBestScore);
        // The order matters. springTime and enemyTime exclude wingTime, rubyTime excludes spring
        // and wing, and shieldTime excludes ruby. So wing and spring never share a platform, and
        // neither do ruby and shield.
        wingTime = !wingStep && !springStep && self.enableWing && Wing.IsAvailable();
        springTime = !wingStep && !springStep && self.enableSpring && !wingTime && Difficulties.PercentChance(20);
        // Enemy.IsAvailable receives the size, so randPlatformSize must be chosen before this
        // line.
        enemyTime = self.enableEnemy && !wingTime && !wingStep && !springStep && Enemy.IsAvailable(randPlatformSize, 50);

        //Spike is only avaible for long platform and this platfrom does not has wing, spring and bestscore stand. The platform 4 block is long for place the spikes.
        spikeTime = !enemyTime && !wingStep && !springStep && (randPlatformSize.Equals(Difficulties.platformSize[2])) && Random.Range(0, 100) > 50;
        rubyTime = !springTime && !wingTime && Ruby.IsRubyTime();
        shieldTime = !rubyTime && !wingTime && !springTime && Shield.IsAvailable(50);

        // The scale is applied to the inner platform transform, not to the Platform object's own
        // transform.
        platform.platform.localScale = randPlatformSize;
        platform.rb.isKinematic = true;
        platform.side = side;

        //A distance is between two platforms. The distance is shortened when a criteria (a platfform has a wing or a spring) retrances to avoid the palyer death. 
        offset = (wingStep || springStep || springTime) ? 2 : Random.Range(2f, 3f); //Two elements are random. The platforms position is random to difficulty.
        // The side's integer enum value multiplies the offset, so the sign of x comes from the
        // side.
        tempPos.x = (int)side * offset;//Horizontal position of the platfrom is different according to the side.
        // Every platform sits exactly 2 units above the previous one. After the initial nine, the
        // top platform is 18 units above the base platform.
        tempPos.y = relativePlatform.transform.position.y + 2; //Vertical position of the platfrom.
        tempPos.z = 0;
        platform.transform.position = tempPos;

        //These parameters are reset and activated for event algorithm.
        platform.used = false;
        platform.pointSensor.SetActive(true);
        platform.SetActive(true);

        //This platfrom has a wing.
        if (wingTime)
        {
            platform.wing.SetActive(true);
            self.wingTrackList.Add(platformCount);
        }

        //Enemy is active. This is process is after setting platform size and side.
        //Because enemy moves horizantal to this platform. Spawning is outside if it this platform has spike, we set new platform position. We don't have size and side of this platfrom.
        platform.enemy.SetActive(enemyTime, 1f, platform.side);

        //This platfrom has spring.
        if (springTime)
        {
            platform.spring.SetActive(springTime);
            self.springTrackList.Add(platformCount);
        }

        //Shpike controller.
        platform.ruby.SetActive(rubyTime);
        platform.spike.SetActive(spikeTime, platform.side);

        //this platfrom has a shield to protect the player against the enemy.
        platform.shield.SetActive(shieldTime);

        //Step is checked for speed.
        SetPlatformSpeed(platform, enemyTime);

        // Passing false still clears hasBestScoreStand, which a recycled platform may carry over.
        ShowBestScoreStand(isAvailableBestScoreStand, platform);

        //The platform gets next platform as child to generate the platform with respect to the previous platform.
        relativePlatform.nextPlatform = platform;
        platform.previousPlatform = relativePlatform;
        relativePlatform = platform;

        return platform;
    }

    /// <summary>
    /// The platfrom speed is changed according to the enemy mode. Otherwise it is changed according to the best score increasingly.
    /// </summary>
    /// <param name="platform"></param>
    /// <param name="enemyTime"></param>
    private static void SetPlatformSpeed(Platform platform, bool enemyTime)
    {
        if (enemyTime)
        {
            platform.speed = self.enemyPlatformSpeed;
        }
        else
        {
            platform.speed = Difficulties.GetPlatfromSpeed(tempBestScore);
        }
    }

    private static bool IsAvailableBestScoreStand()
    {
        // With a best score of 10, the stand goes on platform 11. The base platform is number 1,
        // and each normal landing adds one point.
        return platformCount == StatManager.GetBestScore() + 1;
    }

    /// <summary>
    /// Best score stand prepared. It will shown on the specific platfrom.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="platform"></param>
    private static void ShowBestScoreStand(bool value, Platform platform)
    {
        if (value)
        {
            // Parenting makes the stand move with its platform. The local offset of (-0.5, 0.6, 0)
            // is applied after reparenting.
            self.bestScoreStand.transform.SetParent(platform.transform);

            tempPos.x = -0.5f;
            tempPos.y = 0.6f;
            tempPos.z = 0;
            self.bestScoreStand.transform.localPosition = tempPos;
            self.bestScoreStand.SetActive(true);

            platform.hasBestScoreStand = true;
        }
        else
        {
            platform.hasBestScoreStand = false;
        }
    }

    /// <summary>
    /// Destroies by player and resetted platform and the new platform is created.
    /// </summary>
    /// <param name="platform">Destroyed platform</param>
    public static void DestroyPlatform(Platform platform)
    {
        // Only the stand's visibility changes here. It stays parented to this platform until
        // another platform claims it.
        if (platform.hasBestScoreStand)
        {
            self.bestScoreStand.SetActive(false);
        }

        // One platform is reset and one is created, so the number of live platforms stays
        // constant.
        platform.ResetPlatform();

        CreatePlatform();
    }

    /// <summary>
    /// Count is read once, so items added by run during the loop are not visited.
    /// </summary>
    public void Loop<T>(List<T> list, Action<T> run)
    {
        var len = list.Count;
        for (int i = 0; i < len; i++)
        {
            run(list[i]);
        }
    }
}
