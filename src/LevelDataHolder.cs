/*
 * Gives other code one reachable holder of inspector-assigned object references for enemies,
 * traps, props, fortress pieces, power pieces, a material and an audio entry. Awake stores the
 * component in the static instance field, and callers read the references through
 * LevelDataHolder.instance. Nothing here assigns the GameObject fields, so each one holds only
 * what the inspector gave it and stays null if left empty. Nothing here validates, instantiates or
 * looks up these objects by type; it only keeps the references together.
 */
using UnityEngine;

public class LevelDataHolder : MonoBehaviour
{
    //A variable to hold this class
    public static LevelDataHolder instance;

    /// <summary>
    /// Fields are grouped only by their declaration order and the comments and headers around them;
    /// nothing at runtime links a field to its group.
    /// </summary>
    public GameObject skeletonEnemy;
    //GroundEnemyKlokipack
    public GameObject slimeEnemy;
    public GameObject chuckEnemy;
    public GameObject statueEnemy;
    public GameObject fallerEnemy;
    public GameObject valoEnemy;
    public GameObject feederEnemy;
    public GameObject torneEnemy;
    public GameObject chucklingEnemy;
    public GameObject eyeEnemy;
    public GameObject klokiEnemy;
    public GameObject sludgeEnemy;
    public GameObject flyEnemy;
    public GameObject shielderEnemy;
    public GameObject eyeBlock;
    public GameObject purpleSlimeEnemy;

    // Bestiary New Enemies Dungeon 7
    public GameObject bat;
    public GameObject bouncer;
    public GameObject chomper;
    public GameObject phishy;
    public GameObject inhaler;
    public GameObject trapper;

    //Space Enemies
    public GameObject groundlingEnemy;

    //Dark Woods Enemies
    public GameObject sanderEnemy;
    public GameObject witchEnemy;
    public GameObject critterEnemy;
    public GameObject vampireEnemy;

    //Traps
    public GameObject gravityUp;
    public GameObject gravityDown;
    public GameObject disBlock;
    public GameObject gravityZone;
    public GameObject bubbleShooter;
    public GameObject blockShooter;
    public GameObject orb;
    public GameObject hangingObject;

    public GameObject tear;
    public GameObject key;
    public GameObject door;
    public GameObject lightningDoor;


    public GameObject barrel;
    public GameObject box;
    public GameObject petal;
    public GameObject catacombsLight;
    public GameObject pendantDoor;
    public GameObject catacombsDoor;

    public GameObject bird;
    public GameObject ratHole;
    public GameObject extraBlock;

    public GameObject glowMushroomLarge;
    public GameObject glowMushroomSmall;
    public GameObject glowSmall;
    public GameObject glowLarge;
    public GameObject waterDrop;
    public GameObject purpleDrop;

    /// <summary>
    /// Header attributes only label groups in the inspector and change no runtime behaviour.
    /// </summary>
    [Header("Fortress items")]
    public GameObject straightLine;
    public GameObject straightToLeft;
    public GameObject straightToRight;
    public GameObject fork;
    public GameObject leftToStraight;
    public GameObject rightToStraight;
    public GameObject diagonalLeft;
    public GameObject diagonalRight;

    public GameObject pillar1;
    public GameObject pillar2;
    public GameObject pillar3;

    public GameObject bloodWallRightTop;
    public GameObject bloodWallRight;
    public GameObject bloodWallRightBottom;
    public GameObject bloodWallLeftTop;
    public GameObject bloodWallLeft;
    public GameObject bloodWallLeftBottom;

    public GameObject head;
    public GameObject lantern;

    /// <summary>
    /// Items from this point down to the next header appear under this inspector label.
    /// </summary>
    [Header("Dungeon3 items")]
    public GameObject powerBox;
    public GameObject powerBottomRight;
    public GameObject powerBottomLeft;
    public GameObject powerTopRight;
    public GameObject powerTopLeft;
    public GameObject powerHorizontal;
    public GameObject powerVertical;

    /// <summary>
    /// Unlike the fields above, this entry holds a Material reference rather than a GameObject.
    /// </summary>
    [Header("Level Setup items")]
    public Material darkmatterShader;


    [Header("Audio Files")]
    public AudioFiles bombwallExplosion;

    private void Awake()
    {
        // Each Awake overwrites the static field, so if several holders exist the last one to
        // awaken wins, and code reading instance before any Awake runs gets whatever was stored
        // earlier, possibly null.
        instance = this;
    }
}
