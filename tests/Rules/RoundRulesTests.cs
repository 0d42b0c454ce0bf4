/*
 * Builds in code the scene parts that Platform, PlatformFactory and Player expect. At places a
 * child at a local position on a layer, Part adds a hidden piece with a box collider, and
 * MakePlatform puts a whole platform together. The first fact grows a long column of platforms
 * from a fixed random seed and checks their spacing, sides and which pieces may share a platform.
 * The other facts drive one player with single-frame contacts by physics layer and check score,
 * rubies, shields and how a round ends.
 */
using System.Collections.Generic;
using System.Linq;
using MelvoVel.Foundation;
using MelvoVel.Store;
using UnityEngine;
using UnityHost;
using Xunit;

// What a round decides that a played round reaches only by luck: how PlatformFactory lays out
// platforms and their pieces, and what each collision does to the player. Both scenes stand far
// from the others' objects and are built once (the factory and the player's statics live on).
[Collection("engine")]
public class RoundRulesTests
{
    /// <summary>
    /// Both are built on first use and then reused by every fact, so anything a fact changes on
    /// them carries over.
    /// </summary>
    static PlatformFactory factory;
    static Player player;

    static GameObject At(GameObject parent, string name, float x, float y, int layer = 0)
    {
        GameObject go = Scene.Child(parent, name);
        go.layer = layer;
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// The piece sits 0.4 above the platform root. The name passed in is the field on T that
    /// Scene.Set fills with the box: "collider2D" or "collider2d" as each type spells it, or null
    /// to set none, as for Ruby.
    /// </summary>
    static T Part<T>(GameObject root, int layer, string collider = "collider2D") where T : Component
    {
        GameObject go = At(root, typeof(T).Name, 0f, 0.4f, layer);
        // Kept inactive so the piece starts hidden, as the platform expects its pieces to be.
        go.SetActive(false);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        return collider == null ? go.AddComponent<T>() : Scene.Set(go.AddComponent<T>(), collider, box);
    }

    // A platform as the scene has it: body and sensor (layer 10) under the root, pieces hidden.
    static Platform MakePlatform(GameObject parent, float x, float y)
    {
        GameObject root = new GameObject("platform");
        // The root stays inactive until every reference is set, so Platform's Awake runs only at
        // the SetActive(true) at the end with all fields in place.
        root.SetActive(false);
        root.transform.SetParent(parent.transform, false);
        root.transform.position = new Vector3(x, y, 0f);
        Platform p = root.AddComponent<Platform>();
        p.rb = root.AddComponent<Rigidbody2D>();
        // Kinematic, so gravity does not move the platform.
        p.rb.isKinematic = true;
        // Body on layer 20, 3.2 by 0.4. Its sensor sits 0.2 above on layer 10, the layer the
        // player treats as landing on a platform.
        GameObject body = At(root, "body", 0f, 0f, 20);
        body.AddComponent<BoxCollider2D>().size = new Vector2(3.2f, 0.4f);
        p.platform = body.transform;
        p.spriteRenderer = body.AddComponent<SpriteRenderer>();
        p.pointSensor = At(body, "sensor", 0f, 0.2f, 10);
        p.pointSensor.AddComponent<BoxCollider2D>().size = new Vector2(3.2f, 0.2f);
        p.ruby = Part<Ruby>(root, 9, null);
        p.ruby.rb = p.ruby.gameObject.AddComponent<Rigidbody2D>();
        p.spring = Part<Spring>(root, 12, "collider2d");
        p.wing = Part<Wing>(root, 16);
        p.shield = Part<Shield>(root, 17);
        p.spike = Part<Spike>(root, 11);
        p.enemy = Part<Enemy>(root, 18, "collider2d");
        p.enemy.rb = p.enemy.gameObject.AddComponent<Rigidbody2D>();
        p.enemy.animator = p.enemy.gameObject.AddComponent<Animator>();
        p.enemy.spriteRenderer = Scene.Child<SpriteRenderer>(p.enemy.gameObject, "enemy_sprite");
        root.SetActive(true);
        return p;
    }

    static PlatformFactory Factory()
    {
        if (factory != null) return factory;
        GameObject world = new GameObject("rules_platforms");
        // Inactive while built, so the factory starts only once its sprites, flags, parent and
        // base platform are set.
        world.SetActive(false);
        factory = Scene.Child<PlatformFactory>(world, "factory");
        factory.platformParent = Scene.Child(world, "platforms");
        factory.sprites = new[] { new Sprite("grass", new Vector2(3.2f, 0.4f)) };
        factory.enableEnemy = factory.enableSpring = factory.enableWing = true;
        // The base platform at y 5000 keeps this column far above the player scene at (-5000, 0).
        factory.basePlatfrom = MakePlatform(world, 2.5f, 5000f);
        factory.bestScoreStand = Scene.Child(world, "best_score_stand");
        world.SetActive(true);
        return factory;
    }

    [Fact]
    public void PlatformsClimbSideToSideAndCarryTheirPiecesByTheRules()
    {
        // The existing stat key is kept if there is one. A best score of at least 1 gives the
        // stand check below a real platform to expect it on.
        StatManager.SetKey(StatManager.GetKey() ?? "round_rules");
        if (StatManager.GetBestScore() == 0) StatManager.AddScore(1);
        int best = StatManager.GetBestScore();
        PlatformFactory f = Factory();
        GameObject world = f.transform.parent.gameObject;
        world.SetActive(true);
        // The fixed seed makes the layout the same on each run. The last assert relies on this
        // seed producing every kind of piece somewhere.
        Random.InitState(7);
        f.ResetFactory();

        var made = new List<(int no, Direction side, Vector3 at, bool full, bool spring, bool wing, bool enemy, bool spike, bool ruby, bool shield, bool stand)>();
        // "full" means the body was not scaled narrower. The shield is read by activeSelf, and the
        // stand counts only if it is active and parented to this very platform.
        void Add(Platform p) => made.Add((p.platformNo, p.side, p.transform.position, p.platform.localScale.x == 1f, p.spring.IsActive(),
            p.wing.IsActive(), p.enemy.IsActive(), p.spike.IsActive(), p.ruby.IsActive(), p.shield.gameObject.activeSelf,
            p.hasBestScoreStand && f.bestScoreStand.activeSelf && f.bestScoreStand.transform.parent == p.transform));
        Add(f.basePlatfrom);
        // The first nine menu platforms form the live window. Each pass below retires the oldest
        // and follows nextPlatform from the top, so nine stay live.
        Queue<Platform> live = new Queue<Platform>(f.menuViewPlatforms.Take(9));
        foreach (Platform p in live) Add(p);
        // As a round goes: a platform leaving the screen is reset and a new one made on top.
        for (Platform top = f.menuViewPlatforms[8]; made.Count < 120 + best; Add(top))
        {
            PlatformFactory.DestroyPlatform(live.Dequeue());
            live.Enqueue(top = top.nextPlatform);
        }
        // The column is switched off so nothing in it runs during later facts.
        world.SetActive(false);

        for (int i = 0; i < made.Count; i++)
        {
            var m = made[i];
            if (i > 0)
            {
                // Numbers rise by one, sides alternate, and the sign of x equals the side cast to
                // int. This requires Direction's values to be -1 and 1.
                Assert.Equal(made[i - 1].no + 1, m.no);
                Assert.Equal(Directions.GetOppositeDirection(made[i - 1].side), m.side);
                Assert.Equal((int)m.side, System.Math.Sign(m.at.x));
                // Each platform stands exactly 2 above the last: one at y 7 is followed by one at
                // y 9.
                Assert.Equal(made[i - 1].at.y + 2f, m.at.y);
            }
            // A spike appears only on a full platform with no enemy, and an enemy only on a full
            // platform.
            Assert.True(!m.spike || m.full && !m.enemy, "spike on platform " + m.no);
            Assert.True(!m.enemy || m.full, "enemy on platform " + m.no);
            Assert.False(m.ruby && m.shield, "ruby and shield on platform " + m.no);
            // The stand is on platform best + 1 and no other: with best 3 it is platform 4.
            Assert.Equal(m.no == best + 1, m.stand);
            // After a wing the next 6 platforms, and after a spring the next 4, must be full with
            // no spring, wing or enemy.
            int calm = m.wing ? 6 : m.spring ? 4 : 0;
            foreach (var next in made.Skip(i + 1).Take(calm))
                Assert.True(next.full && !next.spring && !next.wing && !next.enemy, "platform " + next.no + " after " + m.no);
        }
        // Every piece, and at least one narrowed platform, turns up in the run, so the rules above
        // were not met only by absence.
        Assert.All(new[] { made.Any(m => m.spring), made.Any(m => m.wing), made.Any(m => m.enemy), made.Any(m => m.spike),
            made.Any(m => m.ruby), made.Any(m => m.shield), made.Any(m => !m.full) }, Assert.True);
    }

    // The player at (-5000, 0), standing (kinematic) and alive, with no round going on.
    static Player Fresh()
    {
        // Same key handling as the first fact. The Resume and End calls close any round a previous
        // fact left going.
        StatManager.SetKey(StatManager.GetKey() ?? "round_rules");
        Scene.App();
        InProcess.Timer();
        GameManager.Resume();
        GameManager.End();
        GameManager.End();
        GameManager.End();
        // The player and its world are built once. Later calls only reset them.
        if (player == null)
        {
            GameObject world = new GameObject("rules_player");
            world.SetActive(false);
            GameObject home = Scene.Child(world, "player_home");
            GameObject go = At(home, "player", -5000f, 0f);
            player = go.AddComponent<Player>();
            player.parent = home.transform;
            player.rb = go.AddComponent<Rigidbody2D>();
            player.collider2d = go.AddComponent<BoxCollider2D>();
            ((BoxCollider2D)player.collider2d).size = new Vector2(0.5f, 0.5f);
            player.sprite = Scene.Child<SpriteRenderer>(go, "sprite");
            AudioSource sound = go.AddComponent<AudioSource>();
            // The six sound fields are filled by name with one shared AudioSource.
            foreach (string name in new[] { "springJumpSound", "gameoverSound", "goldSound", "shieldSound", "enemyFallSound", "platfromHitSound" })
                Scene.Set(player, name, sound);
            player.destroyParticle = Scene.Child<ParticleSystem>(world, "destroy_particle");
            player.rubyParticle = Scene.Child<ParticleSystem>(world, "ruby_particle");
            player.shieldBg = Scene.Child(go, "shield_bg").transform;
            // The player's own wing is on layer 16, the same layer as a platform's wing.
            player.wing = Part<Wing>(go, 16);
            player.smoothFollow = Scene.Child<SmoothFollow>(world, "follow");
            // Ray points 0.25 to each side and 0.3 down, just under the box's bottom edge.
            player.leftRayPoint = At(go, "left_ray", -0.25f, -0.3f).transform;
            player.rightRayPoint = At(go, "right_ray", 0.25f, -0.3f).transform;
            // The player's base platform stands 10 units to the right, clear of the boxes that
            // Touch and Land put at x -5000.
            player.basePlatform = MakePlatform(world, -4990f, 0f);
            // A spring jump refreshes the backgrounds (none here).
            BackgroundManager backgrounds = Scene.Child<BackgroundManager>(world, "backgrounds");
            backgrounds.@base = Scene.Child<Background>(world, "background");
            backgrounds.@base.spriteRenderer = backgrounds.@base.gameObject.AddComponent<SpriteRenderer>();
            world.SetActive(true);
        }
        // The spring flag is cleared and the collider switched back on before ResetPlayer, so each
        // fact starts from the same player whatever the last one left.
        player.springEnabled = false;
        player.collider2d.enabled = true;
        player.ResetPlayer();
        return player;
    }

    // A box on the layer over the player for one frame; true when the player took it away.
    static bool Touch(int layer)
    {
        // A BoxCollider2D with no sprite defaults to a unit box, which overlaps the player at the
        // same point. One Engine.Step lets the contact happen.
        GameObject go = At(player.parent.gameObject, "layer" + layer, -5000f, 0f, layer);
        go.AddComponent<BoxCollider2D>();
        Engine.Step();
        bool taken = !go.activeSelf;
        // The box is switched off afterwards so it cannot touch the player again in later steps.
        go.SetActive(false);
        return taken;
    }

    // A platform whose sensor the falling player meets.
    static Platform Land(bool used)
    {
        // Cleared so the contact counts as a fresh landing.
        player.isPlayerOnPlatform = false;
        // The body's centre is at -0.4 and its sensor centre at -0.2, spanning -0.3 to -0.1. That
        // overlaps the player's bottom edge at -0.25.
        Platform p = MakePlatform(player.parent.gameObject, -5000f, -0.4f);
        p.used = used;
        Engine.Step();
        return p;
    }

    [Fact]
    public void RubiesShieldsAndSpringsWorkOnlyInPlayAndAShieldBeatsAnEnemy()
    {
        Player p = Fresh();
        int rubies = StoreManager.GetBalance(), score = StatManager.GetCurrentScore();
        // Outside play a ruby stays in place, a spike does not kill, and the balance does not
        // change.
        Assert.False(GameplayPanel.clickToStart);
        Assert.False(Touch(9));
        Touch(11);
        Assert.True(p.sprite.enabled);
        Assert.Equal(rubies, StoreManager.GetBalance());

        GameManager.Play();
        // In play the ruby is taken, its particle plays, and the balance rises by one.
        Assert.True(Touch(9) && p.rubyParticle.isPlaying);
        Assert.Equal(rubies + 1, StoreManager.GetBalance());
        Assert.True(Touch(17));
        Assert.True(p.shieldActivated && p.shieldBg.gameObject.activeSelf);
        // A shielded player survives the enemy layer. The shield and its backdrop go, the base
        // platform's enemy collider is turned off, and the sprite stays shown.
        Touch(18);
        Assert.False(p.shieldActivated || p.shieldBg.gameObject.activeSelf);
        Assert.False(p.basePlatform.enemy.collider2d.enabled);
        Assert.True(p.sprite.enabled);

        // A shield taken in the next round lasts its own ten seconds.
        Assert.True(Touch(17));
        // Taken at 0 s, reset, then a second shield at 5 s. At 11 s the second has run only 6 of
        // its 10 seconds, so it is still active.
        p.ResetPlayer();
        Engine.Run(5f);
        Assert.True(Touch(17));
        Engine.Run(6f);
        Assert.True(p.shieldActivated);
        Touch(12);
        // A spring adds 4 to the score and makes the body dynamic again.
        Assert.Equal(score + 4, StatManager.GetCurrentScore());
        Assert.True(p.springEnabled && !p.rb.isKinematic);
        // ResetPlayer and End leave the shared player and round state ready for the next fact.
        p.ResetPlayer();
        GameManager.End();
    }

    [Fact]
    public void ANewPlatformScoresAndUsedOnesSpikesOrEnemiesEndTheRoundASecondLater()
    {
        Player p = Fresh();
        GameManager.Play();
        int score = StatManager.GetCurrentScore();
        Platform landed = Land(false);
        // Landing on an unused platform adds 1 to the score. The platform starts moving, is marked
        // used, and becomes the player's parent and last stand.
        Assert.Equal(score + 1, StatManager.GetCurrentScore());
        Assert.True(landed.isMove && landed.used && p.isPlayerOnPlatform);
        Assert.Same(landed.transform, p.transform.parent);
        Assert.Same(landed, p.lastStandPlatform);
        p.ResetPlayer();
        // Hidden so it cannot touch the player again in the loop below.
        landed.SetActive(false);

        // Layer 10 is landing on a used platform's sensor, 11 a spike and 18 an enemy without a
        // shield. Each kills the player at once.
        foreach (int layer in new[] { 10, 11, 18 })
        {
            p.ResetPlayer();
            GameManager.Play();
            if (layer == 10) Land(true).SetActive(false);
            else Touch(layer);
            Assert.False(p.sprite.enabled, "layer " + layer);
            // The round is still on after 0.9 s and over by 1.1 s, so it ends about a second after
            // the death.
            Engine.Run(0.9f);
            Assert.True(GameManager.IsPlay());
            Engine.Run(0.2f);
            Assert.False(GameManager.IsPlay());
        }
    }
}
