/*
 * Turns a placed marker object into its real level object when the level starts. Each marker
 * carries an objectType picked in the Unity inspector. On Start, one switch looks up the matching
 * prefab on the shared LevelDataHolder.instance and instantiates it at the marker's position plus
 * a per-type offset, with no rotation, then deactivates the marker. Types that need per-instance
 * data get one of the marker's index fields or its startDirection flag copied onto a component of
 * the new object right after it is created. Track, pillar and wall pieces are parented under the
 * marker's parent, power pieces under a scene object found by name, and the rest are created at
 * the scene root.
 */
using UnityEngine;

/// <summary>
/// Lives on a placeholder object in the level. Unity runs Start once per component lifetime, so
/// each marker spawns at most one object, and re-enabling the marker later does not spawn again.
/// LevelDataHolder.instance and the prefab field used by the chosen case must be assigned by the
/// time Start runs, or that marker's Instantiate call fails.
/// </summary>
public class LevelSpawnHolder : MonoBehaviour
{
    /// <summary>
    /// Unity stores an enum field by its integer value. Inserting, removing or reordering members
    /// therefore shifts which type every already-placed marker resolves to, so new members are
    /// safest appended at the end. Every member except none has a case in Start.
    /// </summary>
    public enum TypeOfObjects
    {
        /// <summary>
        /// none is the value 0, so it is the default for a newly added component. No case matches
        /// it: nothing is spawned and the marker stays active.
        /// </summary>
        none,
        skeleton,
        gravityUp,
        gravityDown,
        slime,
        disBlock,
        gravityZone,
        bubbleShooter,
        blockShooter,
        orb,
        hangingObject,
        tear,
        key,
        door,
        /// <summary>
        /// These track pieces, pillar1 to pillar3 and the blood wall members are instantiated as
        /// children of the marker's own parent rather than at the scene root.
        /// </summary>
        fortressStraight,
        straightToLeft,
        straightToRight,
        fork,
        leftToStraight,
        rightToStraight,
        diagonalLeft,
        diagonalRight,
        chuck,
        pillar1,
        pillar2,
        pillar3,
        lightningDoor,
        statue,
        faller,
        valo,
        petal,
        feeder,
        catacombsLight,
        pendantDoor,
        catacombsDoor,
        torne,
        chuckling,
        kloki,
        sludge,
        bird,
        fly,
        extraBlock,
        glowMushroomLarge,
        glowMushroomSmall,
        glowLarge,
        glowSmall,
        shielder,
        eyeBlock,
        ratHole,
        eye,
        waterDrop,
        purpleDrop,
        barrel,
        box,
        purpleSlime,
        bat,
        /// <summary>
        /// The six blood wall members share offsets by side and height. Right variants move x by
        /// .75 and Left variants by .25, while Top, plain and Bottom move y down by .5625, .5 and
        /// .4375.
        /// </summary>
        bloodWallRightTop,
        bloodWallRight,
        bloodWallRightBottom,
        bloodWallLeftTop,
        bloodWallLeft,
        bloodWallLeftBottom,
        bouncer,
        chomper,
        phishy,
        inhaler,
        trapper,
        groundling,
        sander,
        witch,
        /// <summary>
        /// The seven power members are parented under the scene object named LevelGFX1-Past rather
        /// than under the marker's parent.
        /// </summary>
        powerBottomRight,
        powerBottomLeft,
        powerTopRight,
        powerTopLeft,
        powerHorizontal,
        powerVertical,
        powerBox,
        critter,
        vampire,
        head,
        lantern
    }

    /// <summary>
    /// Selects the switch case in Start and is read only there, once.
    /// </summary>
    public TypeOfObjects objectType;
    /// <summary>
    /// Scratch value for the computed spawn point, written by the chosen case just before
    /// Instantiate. Because it is a Vector2, converting it to a position gives z = 0, so the
    /// spawned object's z is 0 whatever the marker's z is.
    /// </summary>
    Vector2 spawnPos;
    /// <summary>
    /// Copied into OrbScript.orbId when objectType is orb. The Space attribute only adds a gap in
    /// the inspector above this group of per-type settings.
    /// </summary>
    [Space]
    public int orbIndex;
    /// <summary>
    /// Copied into TearScript.tearId for tear markers and ignored by every other type.
    /// </summary>
    public int tearIndex;
    /// <summary>
    /// Copied into ItemPickup.itemId for key markers. Petal markers write that same component
    /// field, but from petalIndex.
    /// </summary>
    public int keyIndex;
    /// <summary>
    /// Shared by all four door types. door, lightningDoor, pendantDoor and catacombsDoor each write
    /// it to puzzleId on their own door component, so one field covers whichever door this marker
    /// spawns.
    /// </summary>
    public int doorIndex;
    /// <summary>
    /// Copied into ItemPickup.itemId for petal markers only.
    /// </summary>
    public int petalIndex;
    /// <summary>
    /// Copied into CatacombsLight.lightId for catacombsLight markers only.
    /// </summary>
    public int lightIndex;
    /// <summary>
    /// Passed to EnemyBaseManager.startDirection by most enemy cases. It is also passed to
    /// WaterDropSpawner by purpleDrop, where it picks the spawn height as well. The eye and
    /// waterDrop cases pass true instead, and other types never read it. Defaults to false.
    /// </summary>
    public bool startDirection;

    // Start is called before the first frame update
    void Start()
    {
        // Exactly one case runs per marker, and each follows the same order: compute spawnPos from
        // the marker's world position, instantiate the prefab, optionally set a field on the
        // clone, then deactivate this marker. The field can only be set after Instantiate returns,
        // because the component exists only on the clone. At that point Unity has already run the
        // clone's Awake but not yet its Start.
        switch (objectType)
        {
            // Offsets are in world units from the marker's pivot. For a marker at (10, 5),
            // gravityUp spawns at (12, 4.75). gravityDown below keeps the same x but uses y - .75,
            // giving (12, 4.25).
            case TypeOfObjects.gravityUp:
                spawnPos = new Vector2(transform.position.x + 2, transform.position.y - .25f);
                Instantiate(LevelDataHolder.instance.gravityUp, spawnPos, Quaternion.identity);
                // Deactivating the marker leaves it in the hierarchy but stops its components and
                // rendering; every case ends with this call.
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.gravityDown:
                spawnPos = new Vector2(transform.position.x + 2, transform.position.y - .75f);
                Instantiate(LevelDataHolder.instance.gravityDown, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.disBlock:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .75f);
                Instantiate(LevelDataHolder.instance.disBlock, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            // gravityZone drops well below the marker: a marker at (0, 0) gives (0.75, -3).
            case TypeOfObjects.gravityZone:
                spawnPos = new Vector2(transform.position.x + .75f, transform.position.y - 3);
                Instantiate(LevelDataHolder.instance.gravityZone, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            // orb, tear, key and petal all use the same +.5, +.5 offset, putting the object above
            // and to the right of the marker. A marker at (4, 2) gives (4.5, 2.5).
            case TypeOfObjects.orb:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y + .5f);
                GameObject orbObject = Instantiate(LevelDataHolder.instance.orb, spawnPos, Quaternion.identity);
                // GetComponent looks only on the clone's root object. If the orb prefab's root
                // lacks OrbScript, it returns null and this assignment throws, so SetActive(false)
                // is not reached and the marker stays active.
                orbObject.GetComponent<OrbScript>().orbId = orbIndex;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.hangingObject:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 1);
                Instantiate(LevelDataHolder.instance.hangingObject, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.tear:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y + .5f);
                GameObject tearObject = Instantiate(LevelDataHolder.instance.tear, spawnPos, Quaternion.identity);
                tearObject.GetComponent<TearScript>().tearId = tearIndex;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.key:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y + .5f);
                GameObject keyObject = Instantiate(LevelDataHolder.instance.key, spawnPos, Quaternion.identity);
                // keyIndex goes to the generic ItemPickup component, the same component type
                // petals use.
                keyObject.GetComponent<ItemPickup>().itemId = keyIndex;
                gameObject.SetActive(false);
                break;
            // door, lightningDoor, pendantDoor and catacombsDoor all spawn at x + 1, y - 2 and
            // pass doorIndex as puzzleId. Each looks up a different component:
            // LockedKeyDoorScript, BurnableDoor, BreakableDoor or CatacombsDoorScript. The prefab
            // must carry the matching one on its root.
            case TypeOfObjects.door:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 2);
                GameObject doorObject = Instantiate(LevelDataHolder.instance.door, spawnPos, Quaternion.identity);
                doorObject.GetComponent<LockedKeyDoorScript>().puzzleId = doorIndex;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.lightningDoor:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 2);
                GameObject lightObject = Instantiate(LevelDataHolder.instance.lightningDoor, spawnPos, Quaternion.identity);
                lightObject.GetComponent<BurnableDoor>().puzzleId = doorIndex;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.petal:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y + .5f);
                GameObject petalObject = Instantiate(LevelDataHolder.instance.petal, spawnPos, Quaternion.identity);
                petalObject.GetComponent<ItemPickup>().itemId = petalIndex;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.catacombsLight:
                // Sits higher than the pickups, at y + .8 instead of y + .5. lightIndex becomes
                // CatacombsLight.lightId.
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y + .8f);
                GameObject breakableObject = Instantiate(LevelDataHolder.instance.catacombsLight, spawnPos, Quaternion.identity);
                breakableObject.GetComponent<CatacombsLight>().lightId = lightIndex;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.pendantDoor:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 2);
                GameObject pendantDoorObject = Instantiate(LevelDataHolder.instance.pendantDoor, spawnPos, Quaternion.identity);
                pendantDoorObject.GetComponent<BreakableDoor>().puzzleId = doorIndex;
                gameObject.SetActive(false);
                break;
            // barrel and box use identical offsets and set nothing on the clone.
            case TypeOfObjects.barrel:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - 1f);
                GameObject barrelObject = Instantiate(LevelDataHolder.instance.barrel, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.box:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - 1f);
                GameObject crateObject = Instantiate(LevelDataHolder.instance.box, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.catacombsDoor:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 2);
                GameObject catacombsDoorObject = Instantiate(LevelDataHolder.instance.catacombsDoor, spawnPos, Quaternion.identity);
                catacombsDoorObject.GetComponent<CatacombsDoorScript>().puzzleId = doorIndex;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.extraBlock:
                // Offset .9 on both axes, so a marker at (2, 3) gives (2.9, 2.1).
                spawnPos = new Vector2(transform.position.x + .9f, transform.position.y - .9f);
                GameObject blockObject = Instantiate(LevelDataHolder.instance.extraBlock, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;

            // Most enemy cases keep the marker's x and lower y by a per-enemy amount; skeleton at
            // a marker of (0, 0) spawns at (0, -1.75). Cases that take a direction copy
            // startDirection onto EnemyBaseManager on the clone's root.
            case TypeOfObjects.skeleton:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1.75f);
                GameObject skeletonObject = Instantiate(LevelDataHolder.instance.skeletonEnemy, spawnPos, Quaternion.identity);
                skeletonObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.chuck:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1.5f);
                GameObject chuckObject = Instantiate(LevelDataHolder.instance.chuckEnemy, spawnPos, Quaternion.identity);
                chuckObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.slime:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1f);
                GameObject slimeObject = Instantiate(LevelDataHolder.instance.slimeEnemy, spawnPos, Quaternion.identity);
                slimeObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // bubbleShooter, blockShooter, statue, valo, feeder and bat set no field on the clone,
            // so startDirection has no effect on them.
            case TypeOfObjects.bubbleShooter:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 1);
                Instantiate(LevelDataHolder.instance.bubbleShooter, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.blockShooter:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 1.5f);
                Instantiate(LevelDataHolder.instance.blockShooter, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            // statue has the largest offsets of any case: a marker at (0, 0) gives (1.5875, -5).
            case TypeOfObjects.statue:
                spawnPos = new Vector2(transform.position.x + 1.5875f, transform.position.y - 5);
                Instantiate(LevelDataHolder.instance.statueEnemy, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.faller:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .65f);
                GameObject fallerObject = Instantiate(LevelDataHolder.instance.fallerEnemy, spawnPos, Quaternion.identity);
                fallerObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.valo:
                spawnPos = new Vector2(transform.position.x + 2, transform.position.y - 1);
                Instantiate(LevelDataHolder.instance.valoEnemy, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.feeder:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 1);
                Instantiate(LevelDataHolder.instance.feederEnemy, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.torne:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .8125f);
                GameObject torneEnemy = Instantiate(LevelDataHolder.instance.torneEnemy, spawnPos, Quaternion.identity);
                torneEnemy.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // chuckling and kloki use identical offsets, (0, -1.88), and both take startDirection.
            case TypeOfObjects.chuckling:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1.88f);
                GameObject chucklingObject = Instantiate(LevelDataHolder.instance.chucklingEnemy, spawnPos, Quaternion.identity);
                chucklingObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.kloki:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1.88f);
                GameObject klokiObject = Instantiate(LevelDataHolder.instance.klokiEnemy, spawnPos, Quaternion.identity);
                klokiObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.sludge:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 1.09f);
                GameObject sludgeOject = Instantiate(LevelDataHolder.instance.sludgeEnemy, spawnPos, Quaternion.identity);
                sludgeOject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.fly:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - 1f);
                GameObject flyObject = Instantiate(LevelDataHolder.instance.flyEnemy, spawnPos, Quaternion.identity);
                flyObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // shielder uses the same offset as skeleton, y - 1.75 with x unchanged.
            case TypeOfObjects.shielder:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1.75f);
                GameObject shielderObject = Instantiate(LevelDataHolder.instance.shielderEnemy, spawnPos, Quaternion.identity);
                shielderObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // eyeBlock also takes its direction through EnemyBaseManager, with a half-unit x
            // shift.
            case TypeOfObjects.eyeBlock:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - 1.35f);
                GameObject eyeObject = Instantiate(LevelDataHolder.instance.eyeBlock, spawnPos, Quaternion.identity);
                eyeObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.eye:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - 1f);
                GameObject lastEyeObject = Instantiate(LevelDataHolder.instance.eyeEnemy, spawnPos, Quaternion.identity);
                // The eye case always passes true here, so the marker's startDirection has no
                // effect on this type.
                lastEyeObject.GetComponent<EnemyBaseManager>().startDirection = true;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.purpleSlime:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1f);
                GameObject purpleSlimeObject = Instantiate(LevelDataHolder.instance.purpleSlimeEnemy, spawnPos, Quaternion.identity);
                purpleSlimeObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // bat spawns with no field set, unlike the direction-taking enemy cases around it.
            case TypeOfObjects.bat:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1f);
                GameObject batObject = Instantiate(LevelDataHolder.instance.bat, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.bouncer:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - 1f);
                GameObject bouncerObject = Instantiate(LevelDataHolder.instance.bouncer, spawnPos, Quaternion.identity);
                bouncerObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.chomper:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - .81f);
                GameObject chomperObject = Instantiate(LevelDataHolder.instance.chomper, spawnPos, Quaternion.identity);
                chomperObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.phishy:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - 1f);
                GameObject phishyObject = Instantiate(LevelDataHolder.instance.phishy, spawnPos, Quaternion.identity);
                phishyObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.inhaler:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y - .8125f);
                GameObject inhalerObject = Instantiate(LevelDataHolder.instance.inhaler, spawnPos, Quaternion.identity);
                inhalerObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.trapper:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                GameObject trapperObject = Instantiate(LevelDataHolder.instance.trapper, spawnPos, Quaternion.identity);
                trapperObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // groundling keeps the marker's y unchanged and shifts x by 1 only.
            case TypeOfObjects.groundling:
                spawnPos = new Vector2(transform.position.x + 1f, transform.position.y);
                GameObject groundlingObject = Instantiate(LevelDataHolder.instance.groundlingEnemy, spawnPos, Quaternion.identity);
                groundlingObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.sander:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 1.5f);
                GameObject sanderObject = Instantiate(LevelDataHolder.instance.sanderEnemy, spawnPos, Quaternion.identity);
                sanderObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.witch:
                spawnPos = new Vector2(transform.position.x + 2f, transform.position.y - 1.63f);
                GameObject witchObject = Instantiate(LevelDataHolder.instance.witchEnemy, spawnPos, Quaternion.identity);
                witchObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // critter spawns three units straight below the marker: (0, 0) gives (0, -3).
            case TypeOfObjects.critter:
                spawnPos = new Vector2(transform.position.x, transform.position.y - 3f);
                GameObject critterObject = Instantiate(LevelDataHolder.instance.critterEnemy, spawnPos, Quaternion.identity);
                critterObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.vampire:
                // A marker at (0, 0) gives (2, -2.5) for vampire.
                spawnPos = new Vector2(transform.position.x + 2f, transform.position.y - 2.5f);
                GameObject vampireObject = Instantiate(LevelDataHolder.instance.vampireEnemy, spawnPos, Quaternion.identity);
                vampireObject.GetComponent<EnemyBaseManager>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;

            // Every track piece except fork, and all three pillars, use offset (+1, -.5).
            case TypeOfObjects.fortressStraight:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                // This Instantiate overload places the clone at spawnPos in world space and then
                // parents it. Pieces go under transform.parent, not this transform, because a
                // child of this marker would be deactivated along with it by the SetActive(false)
                // that follows. If the marker has no parent, the piece lands at the scene root.
                Instantiate(LevelDataHolder.instance.straightLine, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.straightToLeft:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.straightToLeft, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.straightToRight:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.straightToRight, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.diagonalLeft:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.diagonalLeft, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.diagonalRight:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.diagonalRight, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.leftToStraight:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.leftToStraight, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.rightToStraight:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.rightToStraight, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            // fork shifts only .5 on x, so a marker at (6, 4) gives (6.5, 3.5) rather than (7,
            // 3.5).
            case TypeOfObjects.fork:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.fork, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.pillar1:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.pillar1, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.pillar2:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.pillar2, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.pillar3:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.pillar3, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            // A marker at (0, 0) gives (0.75, -0.5625) for the right-top wall; the left-top case
            // further down gives (0.25, -0.5625).
            case TypeOfObjects.bloodWallRightTop:
                spawnPos = new Vector2(transform.position.x + .75f, transform.position.y - .5625f);
                Instantiate(LevelDataHolder.instance.bloodWallRightTop, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.bloodWallRight:
                spawnPos = new Vector2(transform.position.x + .75f, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.bloodWallRight, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.bloodWallRightBottom:
                spawnPos = new Vector2(transform.position.x + .75f, transform.position.y - .4375f);
                Instantiate(LevelDataHolder.instance.bloodWallRightBottom, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.bloodWallLeftTop:
                spawnPos = new Vector2(transform.position.x + .25f, transform.position.y - .5625f);
                Instantiate(LevelDataHolder.instance.bloodWallLeftTop, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.bloodWallLeft:
                spawnPos = new Vector2(transform.position.x + .25f, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.bloodWallLeft, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.bloodWallLeftBottom:
                spawnPos = new Vector2(transform.position.x + .25f, transform.position.y - .4375f);
                Instantiate(LevelDataHolder.instance.bloodWallLeftBottom, spawnPos, Quaternion.identity, transform.parent);
                gameObject.SetActive(false);
                break;

            // GameObject.Find searches the active scene objects by name on every call, so it runs
            // once per power marker. An active object named LevelGFX1-Past must exist; otherwise
            // reading .transform on the null result throws and the marker stays active. The corner
            // pieces mirror their offsets: right uses x + .4375 and left x + .5625, while bottom
            // uses y - .4375 and top y - .5625.
            case TypeOfObjects.powerBottomRight:
                spawnPos = new Vector2(transform.position.x + .4375f, transform.position.y - .4375f);
                Instantiate(LevelDataHolder.instance.powerBottomRight, spawnPos, Quaternion.identity, GameObject.Find("LevelGFX1-Past").transform);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.powerBottomLeft:
                spawnPos = new Vector2(transform.position.x + .5625f, transform.position.y - .4375f);
                Instantiate(LevelDataHolder.instance.powerBottomLeft, spawnPos, Quaternion.identity, GameObject.Find("LevelGFX1-Past").transform);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.powerTopRight:
                spawnPos = new Vector2(transform.position.x + .4375f, transform.position.y - .5625f);
                Instantiate(LevelDataHolder.instance.powerTopRight, spawnPos, Quaternion.identity, GameObject.Find("LevelGFX1-Past").transform);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.powerTopLeft:
                spawnPos = new Vector2(transform.position.x + .5625f, transform.position.y - .5625f);
                Instantiate(LevelDataHolder.instance.powerTopLeft, spawnPos, Quaternion.identity, GameObject.Find("LevelGFX1-Past").transform);
                gameObject.SetActive(false);
                break;
            // powerVertical and powerHorizontal swap axes: vertical is (+.5, -1) and horizontal is
            // (+1, -.5).
            case TypeOfObjects.powerVertical:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - 1);
                Instantiate(LevelDataHolder.instance.powerVertical, spawnPos, Quaternion.identity, GameObject.Find("LevelGFX1-Past").transform);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.powerHorizontal:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - .5f);
                Instantiate(LevelDataHolder.instance.powerHorizontal, spawnPos, Quaternion.identity, GameObject.Find("LevelGFX1-Past").transform);
                gameObject.SetActive(false);
                break;
            // powerBox is offset one unit on both axes under the same Find parent.
            case TypeOfObjects.powerBox:
                spawnPos = new Vector2(transform.position.x + 1, transform.position.y - 1);
                Instantiate(LevelDataHolder.instance.powerBox, spawnPos, Quaternion.identity, GameObject.Find("LevelGFX1-Past").transform);
                gameObject.SetActive(false);
                break;
            // bird spawns above the marker, at y + .5, at the scene root with no field set.
            case TypeOfObjects.bird:
                spawnPos = new Vector2(transform.position.x + .5625f, transform.position.y + .5f);
                GameObject birdObject = Instantiate(LevelDataHolder.instance.bird, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            // The four glow members share offset (+.5, -.5), spawn at the scene root and set
            // nothing on the clone.
            case TypeOfObjects.glowMushroomLarge:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                GameObject glowMushroomLargeObject = Instantiate(LevelDataHolder.instance.glowMushroomLarge, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.glowMushroomSmall:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                GameObject glowMushroomSmallObject = Instantiate(LevelDataHolder.instance.glowMushroomSmall, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.glowLarge:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                GameObject glowLargeObject = Instantiate(LevelDataHolder.instance.glowLarge, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.glowSmall:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                GameObject glowSmallObject = Instantiate(LevelDataHolder.instance.glowSmall, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            // ratHole sits just above the marker, at y + .53.
            case TypeOfObjects.ratHole:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y + .53f);
                GameObject ratHoleObject = Instantiate(LevelDataHolder.instance.ratHole, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            // waterDrop spawns at the marker's own height, shifted .5 to the right.
            case TypeOfObjects.waterDrop:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y);
                GameObject waterDropObject = Instantiate(LevelDataHolder.instance.waterDrop, spawnPos, Quaternion.identity);
                // GetComponentInChildren checks the clone itself first and then its children, so
                // WaterDropSpawner may sit on a child of the prefab. This case always passes true,
                // not the marker's field.
                waterDropObject.GetComponentInChildren<WaterDropSpawner>().startDirection = true;
                gameObject.SetActive(false);
                break;
            // startDirection picks both the spawn height and the spawner's direction. For a marker
            // at (3, 8), true gives (3.5, 7.1875) and false gives (3.5, 7.875). Unlike waterDrop,
            // the spawner is looked up on the clone's root only.
            case TypeOfObjects.purpleDrop:
                if (startDirection)
                {
                    spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .8125f);
                }
                else
                {
                    spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .125f);
                }
                GameObject dropObject = Instantiate(LevelDataHolder.instance.purpleDrop, spawnPos, Quaternion.identity);
                dropObject.GetComponent<WaterDropSpawner>().startDirection = startDirection;
                gameObject.SetActive(false);
                break;
            // head and lantern share offset (+.5, -.5), spawn at the scene root and set nothing on
            // the clone.
            case TypeOfObjects.head:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                GameObject demonHeadObject = Instantiate(LevelDataHolder.instance.head, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
            case TypeOfObjects.lantern:
                spawnPos = new Vector2(transform.position.x + .5f, transform.position.y - .5f);
                GameObject lanternObject = Instantiate(LevelDataHolder.instance.lantern, spawnPos, Quaternion.identity);
                gameObject.SetActive(false);
                break;
        }
    }
}
