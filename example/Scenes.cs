// The start's scenes, in place of Unity's scene and prefab files: each builder creates in code every
// object, name, tag, layer, component, field value and prefab that the scripts look up or instantiate.
// Sprites and clips are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every builder runs inside Engine.load while its building flag is set, so Awake is held back
/// until the whole scene exists; the field values each builder sets right after AddComponent are
/// therefore in place before any script's Awake or Start reads them.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Edge length of one terrain piece in world units; floor blocks, slope steps, the runner's
    /// start height and the spawner triggers are all measured from it.
    /// </summary>
    public const float cell = 0.64f;
    public const int groundLayer = 8, enemyLayer = 9, playerLayer = 10;
    /// <summary>
    /// Bit 8 alone, value 256, so a check given this mask sees only objects on the Ground layer.
    /// </summary>
    private const int groundMask = 1 << groundLayer;

    // Top of each sloped terrain piece at its left and right edge, in cells, by TerrainType index.
    private static Dictionary<int, Vector2> slopes = new Dictionary<int, Vector2> {
        { 3, new Vector2(0, 1) }, { 4, new Vector2(1, 0) }, { 14, new Vector2(0, 0.5f) },
        { 15, new Vector2(0.5f, 1) }, { 16, new Vector2(1, 0.5f) }, { 17, new Vector2(0.5f, 0) } };

    /// <summary>
    /// Must run before Engine.begin, which loads level 0 through the scenes table; slots 8 to 10 of
    /// Engine.layers are blank until named here.
    /// </summary>
    public static void register() {
        Engine.layers[groundLayer] = "Ground";
        Engine.layers[enemyLayer] = "Enemy";
        Engine.layers[playerLayer] = "Player";
        Engine.scenes[0] = mainMenu;
        Engine.scenes[1] = game;
        Engine.scenes[2] = gameOver;
    }

    private static void mainMenu() {
        UIMainMenuScript menu = new GameObject("MainMenu").AddComponent<UIMainMenuScript>();
        menu.hoverSound = clip("Hover", 0.2f);
        menu.clickSound = clip("Click", 0.3f);
    }

    private static void gameOver() {
        UIGameOverScript screen = new GameObject("GameOver").AddComponent<UIGameOverScript>();
        screen.hoverSound = clip("Hover", 0.2f);
        screen.clickSound = clip("Click", 0.3f);
        // The start finds this Text by the name ScoreText once level 2 has loaded and prints it as
        // the kept score.
        GameObject score = new GameObject("ScoreText");
        score.AddComponent<Text>();
        score.AddComponent<ScoreManagerScript>();
    }

    private static void game() {
        GameObject scoreHolder = new GameObject("ScoreHolder");
        scoreHolder.AddComponent<ScoreHolderScript>();

        // Built first so that its transform can be handed to the camera below; the runner's
        // controller shares the one ScoreHolder made just above.
        GameObject character = runner(scoreHolder);
        GameObject healthBar = new GameObject("HealthBar");
        healthBar.AddComponent<SpriteRenderer>();
        healthBar.transform.localScale = new Vector3(2, 0.25f, 1);

        ItemBarManagerScript itemBar = new GameObject("ItemBar").AddComponent<ItemBarManagerScript>();
        // Three body, five head and three attack sprites, each a blank Sprite with a numbered
        // name.
        itemBar.bodyItems = sprites("Body", 3);
        itemBar.headItems = sprites("Head", 5);
        itemBar.attackTypes = sprites("Attack", 3);
        foreach (string icon in new[] { "HeadIconUI", "BodyIconUI", "AttackIconUI" }) {
            new GameObject(icon).AddComponent<Image>();
        }

        GameObject background = new GameObject("MovingBackground_Night");
        // Each layer adds move × speed × deltaTime to its texture offset, so for the same move the
        // last layer slides five times as far as the first.
        float[] layerSpeeds = { 0.02f, 0.05f, 0.1f };
        for (int i = 0; i < layerSpeeds.Length; i++) {
            GameObject layer = child(background, "Layer" + i, 0, 0);
            layer.AddComponent<SpriteRenderer>();
            layer.AddComponent<BackgroundScrollScript>().speed = layerSpeeds[i];
        }

        // Coins and equipable items are only picked up by scripts that are not among these.
        GameObject coin = pickUp("Coin");
        // All four enemy prefabs get this same drop array and coin prefab.
        GameObject[] drops = { pickUp("HelmetDrop"), pickUp("ArmorDrop"), pickUp("LightningDrop") };
        GameObject[] enemies = { dummy(drops, coin), jumper(drops, coin), flyer(drops, coin), spiker(drops, coin) };

        // A prefab is never live; the spawner and the floor setup below only clone it with
        // Instantiate.
        GameObject spawnerTrigger = Engine.prefab("SpawnerTrigger");
        spawnerTriggerParts(spawnerTrigger);

        // The camera carries the terrain spawner ahead of the screen and the destroyers behind and
        // below it.
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // x = 4 is the runner's start x of 0 plus CameraFollowScript's default offsetX of 4, so
        // the first Update does not jump the camera; y and z are never changed after this.
        cam.transform.position = new Vector3(4, 3, -10);
        cam.AddComponent<CameraFollowScript>().target = character.transform;

        // Local (8, 1) puts it at world (12, 4) at the start, so its 12-unit trigger spans y −2 to
        // 10; the kinematic body keeps it riding with the camera instead of falling.
        GameObject spawner = child(cam, "TerrainSpawner", 8, 1);
        spawner.AddComponent<SpriteRenderer>();
        body(spawner, true);
        box(spawner, cell, 12, 0, 0).isTrigger = true;
        TerrainSpawnerScript terrainSpawner = spawner.AddComponent<TerrainSpawnerScript>();
        terrainSpawner.terrain = terrain();
        terrainSpawner.ennemies = enemies;
        // Health pack, coin, Silver and Copper, in this order.
        terrainSpawner.pickUps = new[] { healthPickUp(), coin, pickUp("Silver"), pickUp("Copper") };
        terrainSpawner.spawnerTrigger = spawnerTrigger;

        GameObject destroyer = child(cam, "Destroyer", 0, 0);
        body(destroyer, true);
        // Relative to the camera at (4, 3): a 16-tall wall ten units behind its centre, at world x
        // −6 at the start, and a 26-wide strip 6.5 below, at world y −3.5, both moving with the
        // camera.
        box(destroyer, 1, 16, -10, 1).isTrigger = true;
        box(destroyer, 26, 1, 0, -6.5f).isTrigger = true;
        destroyer.AddComponent<DestroyerScript>().scoreHolder = scoreHolder;

        // World x −4 at the start, four units ahead of the Destroyer's wall.
        GameObject spawnerDestroyer = child(cam, "SpawnerDestroyer", -8, 1);
        body(spawnerDestroyer, true);
        box(spawnerDestroyer, 0.5f, 12, 0, 0).isTrigger = true;
        spawnerDestroyer.AddComponent<SpawnerDestroyerScript>();

        // The first stretch of floor, up to where the spawner's columns begin, and its first trigger.
        for (int i = 0; i < 26; i++) {
            // Piece 1 is a plain full floor block; the 26 copies step back one cell each from x 12
            // to 12 − 25 × 0.64 = −4, with tops at y 0.32.
            Object.Instantiate(terrainSpawner.terrain[1], new Vector3(12 - i * cell, 0), Quaternion.identity);
        }
        // Lands at (13.28, 3.68), two cells past the first block at x 12.
        Object.Instantiate(spawnerTrigger, new Vector3(12 + 2 * cell, 4 - cell / 2), Quaternion.identity);

        GameObject home = new GameObject("HomeSpawner");
        home.transform.position = new Vector3(10, 2);
        // The dummy, index 0 of the enemies array.
        home.AddComponent<HomeSpawner>().enemy = enemies[0];
        // This child gets the same tag and trigger as the SpawnerTrigger prefab, at the
        // HomeSpawner's own position.
        spawnerTriggerParts(child(home, "SpawnerTrigger", 0, 0));

        DifficultyManagerScript difficulty = new GameObject("DifficultyManager").AddComponent<DifficultyManagerScript>();
        difficulty.difficultySteps = new int[20];
        for (int i = 0; i < 20; i++) {
            // Fills 30, 60, … up to 600 for i = 19.
            difficulty.difficultySteps[i] = 30 * (i + 1);
        }
        new GameObject("HUD").AddComponent<HUDScript>();
        GameObject scoreText = new GameObject("ScoreText");
        scoreText.AddComponent<Text>();
        scoreText.AddComponent<ScoreManagerScript>();
        GameObject levelText = new GameObject("LevelText");
        levelText.AddComponent<Text>();
        levelText.AddComponent<DifficultyDisplayScript>();
        new GameObject("Pauser").AddComponent<PauserScript>();
        // 30 s becomes 1,323,000 samples, a clip 30 s long.
        new GameObject("MusicManager").AddComponent<MusicManagerScript>().music = clip("Music", 30);
    }

    private static GameObject runner(GameObject scoreHolder) {
        GameObject character = new GameObject("Character");
        character.tag = "Player";
        character.layer = playerLayer;
        // y = 0.32 + 0.45 = 0.77, so the lower box's bottom edge and the GroundCheck, both 0.45
        // below the centre, sit at y 0.32, the top of the floor blocks.
        character.transform.position = new Vector3(0, cell / 2 + 0.45f);
        character.AddComponent<SpriteRenderer>();
        character.AddComponent<Animator>();
        body(character, false);
        // Lower box spans −0.45 to 0.05 and the upper one 0.05 to 0.45, stacked without overlap.
        box(character, 0.4f, 0.5f, 0, -0.2f);
        box(character, 0.4f, 0.4f, 0, 0.25f);
        character.AddComponent<AudioSource>();
        PlayerControllerScript controller = character.AddComponent<PlayerControllerScript>();
        character.AddComponent<PlayerHealth>().hurtClips = clip("Hurt", 0.3f);
        character.AddComponent<Runner2DUserControlScript>();

        controller.groundCheck = child(character, "GroundCheck", 0, -0.45f).transform;
        child(character, "BodyItemSlot", 0, 0);
        child(character, "HeadItemSlot", 0, 0.35f);
        foreach (string particles in new[] { "FireJump", "Sparks", "SkySurf" }) {
            child(character, particles, 0, -0.3f).AddComponent<ParticleEmitter>();
        }
        controller.scoreHolder = scoreHolder;
        // Only the Ground layer counts as ground for the controller; enemies and the player are on
        // layers 9 and 10.
        controller.whatIsGround = groundMask;
        controller.jumpSound = clip("Jump", 0.3f);
        controller.deathSound = clip("Death", 1);
        // These arrays hold prefabs made by item, not live objects.
        controller.bodyItems = new[] { item<BodyItemSlotScript>("BlackCoat"), item<BodyItemSlotScript>("GoldenArmor") };
        controller.headItems = new[] { item<HeadItemSlotScript>("BlackHat"), item<HeadItemSlotScript>("HornHelm"),
            item<HeadItemSlotScript>("GoldenHelm"), item<HeadItemSlotScript>("RomanHelm") };
        controller.attacks = new[] { fireShot(), lightningShot() };
        controller.smokeCloud = Engine.prefab("SmokeCloud").AddComponent<ParticleEmitter>();
        return character;
    }

    private static GameObject item<T>(string name) where T : MonoBehaviour, new() {
        GameObject item = Engine.prefab(name);
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Animator>();
        item.AddComponent<T>();
        return item;
    }

    private static GameObject fireShot() {
        GameObject explosion = Engine.prefab("FireExplosion");
        // The explosion is its own prefab carrying its sound and is referenced only through the
        // shot script.
        explosion.AddComponent<fireShotExplosionScript>().soundEffect = clip("FireExplosion", 0.5f);
        GameObject shot = shotParts("FireShot");
        FireShotScript script = shot.AddComponent<FireShotScript>();
        script.shootSound = clip("FireShoot", 0.2f);
        script.explosion = explosion;
        return shot;
    }

    private static GameObject lightningShot() {
        GameObject explosion = Engine.prefab("LightningExplosion");
        explosion.AddComponent<LightningShotExplosionScript>().soundEffect = clip("LightningExplosion", 0.5f);
        GameObject shot = shotParts("LightningShot");
        LightningShotScript script = shot.AddComponent<LightningShotScript>();
        script.shootSound = clip("LightningShoot", 0.2f);
        script.explosion = explosion;
        return shot;
    }

    private static GameObject shotParts(string name) {
        GameObject shot = Engine.prefab(name);
        shot.tag = "Projectile";
        shot.AddComponent<SpriteRenderer>();
        // Gravity scale 0 keeps the shot on a straight line; both shot kinds share this tag, body,
        // 0.2 × 0.1 collider and damage of 1.
        body(shot, false).gravityScale = 0;
        box(shot, 0.2f, 0.1f, 0, 0);
        shot.AddComponent<ShotDamageScript>().damage = 1;
        return shot;
    }

    /// <summary>
    /// An enemy's common parts: tag and layer Enemy, a body, one collider and the GroundCheck and
    /// FrontCheck children.
    /// </summary>
    private static GameObject enemyParts(string name, float width, float height) {
        GameObject enemy = Engine.prefab(name);
        enemy.tag = "Enemy";
        enemy.layer = enemyLayer;
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Animator>();
        body(enemy, false);
        box(enemy, width, height, 0, 0);
        // GroundCheck sits on the collider's bottom edge and FrontCheck 0.1 past its front edge:
        // for width 0.5 that is x 0.35.
        child(enemy, "GroundCheck", 0, -height / 2);
        child(enemy, "FrontCheck", width / 2 + 0.1f, 0);
        return enemy;
    }

    // A walker keeps a small trigger on the floor ahead of its feet: its trigger messages tell that
    // there is floor, so it turns or jumps only once a block has passed without any.
    private static void floorFeeler(GameObject enemy) {
        // The feeler lies 0.7 ahead of GroundCheck, on a collider of the GroundCheck child itself.
        box(enemy.transform.Find("GroundCheck").gameObject, 0.1f, 0.1f, 0.7f, 0).isTrigger = true;
    }

    private static GameObject dummy(GameObject[] drops, GameObject coin) {
        GameObject enemy = enemyParts("DummyEnemy", 0.5f, 0.6f);
        floorFeeler(enemy);
        DummyEnemyScript script = enemy.AddComponent<DummyEnemyScript>();
        script.whatIsGround = groundMask;
        script.onDeathItemDrop = drops;
        script.coinDrop = coin;
        return enemy;
    }

    private static GameObject jumper(GameObject[] drops, GameObject coin) {
        GameObject enemy = enemyParts("JumperEnemy", 0.5f, 0.6f);
        floorFeeler(enemy);
        // For the 0.5 × 0.6 body, at x 0.35 and y 0.5, above the front top corner that ends at y
        // 0.3.
        child(enemy, "JumpUpCheck", 0.35f, 0.5f);
        JumperEnemyScript script = enemy.AddComponent<JumperEnemyScript>();
        script.whatIsGround = groundMask;
        script.onDeathItemDrop = drops;
        script.coinDrop = coin;
        return enemy;
    }

    private static GameObject flyer(GameObject[] drops, GameObject coin) {
        GameObject enemy = enemyParts("FlyerEnemy", 0.5f, 0.4f);
        // Without gravity it keeps its height; unlike the walkers it gets neither whatIsGround nor
        // a floor feeler.
        enemy.GetComponent<Rigidbody2D>().gravityScale = 0;
        FlyerEnemyScript script = enemy.AddComponent<FlyerEnemyScript>();
        script.onDeathItemDrop = drops;
        script.coinDrop = coin;
        return enemy;
    }

    private static GameObject spiker(GameObject[] drops, GameObject coin) {
        GameObject enemy = enemyParts("SpikerEnemy", 0.5f, 0.5f);
        // Kinematic, so gravity does not move it; the extra 0.3 box spans 0.15 to 0.45 above the
        // centre, past the body's top at 0.25.
        enemy.GetComponent<Rigidbody2D>().isKinematic = true;
        box(enemy, 0.3f, 0.3f, 0, 0.3f);
        SpikerEnemyScript script = enemy.AddComponent<SpikerEnemyScript>();
        script.onDeathItemDrop = drops;
        script.coinDrop = coin;
        return enemy;
    }

    private static GameObject pickUp(string name) {
        GameObject pickUp = Engine.prefab(name);
        pickUp.AddComponent<SpriteRenderer>();
        box(pickUp, 0.3f, 0.3f, 0, 0).isTrigger = true;
        return pickUp;
    }

    private static GameObject healthPickUp() {
        GameObject pack = pickUp("HealthPickup");
        HealthPickup health = pack.AddComponent<HealthPickup>();
        // Each pack carries a bonus of 25 and a 0.3 s collect clip.
        health.healthBonus = 25;
        health.collect = clip("Collect", 0.3f);
        return pack;
    }

    private static void spawnerTriggerParts(GameObject trigger) {
        trigger.tag = "SpawnerTrigger";
        // A trigger square of half a cell, 0.32 on each side.
        box(trigger, cell / 2, cell / 2, 0, 0).isTrigger = true;
    }

    /// <summary>
    /// The 25 terrain pieces in TerrainType order: floor and dirt tagged TerrainFloor, clouds and
    /// grass platforms tagged Platform, all on the Ground layer. A slope is a staircase of thin boxes.
    /// </summary>
    private static GameObject[] terrain() {
        GameObject[] pieces = new GameObject[25];
        for (int i = 0; i < pieces.Length; i++) {
            GameObject piece = pieces[i] = Engine.prefab("Terrain" + i);
            // Indices 18 to 24 are tagged Platform, but only 18 to 21 get the cloud colliders; 22
            // to 24 fall through to the plain full box.
            piece.tag = i < 18 ? "TerrainFloor" : "Platform";
            piece.layer = groundLayer;
            piece.AddComponent<SpriteRenderer>();
            Vector2 slope;
            if (i >= 18 && i <= 21) {
                EdgeCollider2D edge = piece.AddComponent<EdgeCollider2D>();
                // A line across the full width 0.3 above the centre, plus a 0.6-tall trigger box
                // around it.
                edge.points = new[] { new Vector2(-cell / 2, 0.3f), new Vector2(cell / 2, 0.3f) };
                box(piece, cell, 0.6f, 0, 0).isTrigger = true;
                piece.AddComponent<CloudPlatformScript>();
            }
            else if (slopes.TryGetValue(i, out slope)) {
                for (int step = 0; step < 8; step++) {
                    // Each of the eight steps takes the higher of the slope's heights at its two
                    // ends, so the stair never dips under the slope line; for slope 3 (0 to 1),
                    // step 0 is max(0, 0.125) cells = 0.08 and step 7 is a full 0.64.
                    float top = cell * System.Math.Max(slope.x + (slope.y - slope.x) * step / 8, slope.x + (slope.y - slope.x) * (step + 1) / 8);
                    // The y offset (top − cell)/2 puts every step's bottom at −cell/2, the piece's
                    // lower edge; step 0 of slope 3 is centred at x −0.28 and spans y −0.32 to
                    // −0.24.
                    box(piece, cell / 8, top, -cell / 2 + (step + 0.5f) * cell / 8, (top - cell) / 2);
                }
            }
            else {
                box(piece, cell, cell, 0, 0);
            }
        }
        return pieces;
    }

    private static GameObject child(GameObject parent, string name, float x, float y) {
        GameObject go = new GameObject(name);
        // Parent first, then local position, so x and y are offsets from the parent.
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static BoxCollider2D box(GameObject go, float width, float height, float x, float y) {
        // Returned so that callers can make it a trigger.
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(x, y);
        return box;
    }

    private static Rigidbody2D body(GameObject go, bool kinematic) {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.isKinematic = kinematic;
        return rb;
    }

    private static Sprite[] sprites(string name, int count) {
        Sprite[] found = new Sprite[count];
        for (int i = 0; i < count; i++) {
            // Names run from name0 to name(count − 1), such as Head0 to Head4.
            found[i] = new Sprite { name = name + i };
        }
        return found;
    }

    private static AudioClip clip(string name, float seconds) {
        // Mono at 44100 Hz; AudioClip.Create turns the samples back into a length in seconds,
        // which PlayClipAtPoint uses as the delay before removing its "One shot audio" object.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
