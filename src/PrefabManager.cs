/*
 * Holds the prefab references a level is built from, all assigned in the inspector: track sections
 * for each area, many single props, player variants and list item elements. Awake keeps the first
 * instance as a static singleton that survives scene loads and removes the component from later
 * copies. ChoosePlayer records the selected player structure by index. GetPrefabBySectionID turns
 * a short section id into a fixed slot of one section array, so each array's inspector order has
 * to match the slots the lookup expects.
 */
using Assets.Scripts.GameplayScripts;
using System.Collections.Generic;
using UnityEngine;

public class PrefabManager : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake and read by GetPrefabBySectionID, so lookups go to the kept instance
    /// even when called on another one.
    /// </summary>
    public static PrefabManager instanse;
    /// <summary>
    /// Slot order is fixed by GetPrefabBySectionID: indices 0 to 17 run g3, g3b, g3d, g3t, g3t5,
    /// g3tl, g3tr, g3u, g5, g5b, g5d, g5t, g5t3, g5tl, g5tr, g5u, preend, end, so at least 18
    /// entries are needed and reordering changes which section spawns.
    /// </summary>
    public GameObject[] generic_section_prefabs;
    /// <summary>
    /// Seven slots, 0 to 6: gt3, gt3en, gt3ex, gt3t, gt3tl, gt3tr, gt3ts.
    /// </summary>
    public GameObject[] gothic_section_prefabs;
    /// <summary>
    /// Five slots in this order: s3, s5, s3en, s3ex, s3o, so s5 sits at 1 ahead of the s3 variants.
    /// </summary>
    public GameObject[] subway_section_prefabs;
    /// <summary>
    /// Three slots: r3, r3en, r3ex.
    /// </summary>
    public GameObject[] rambla_section_prefabs;
    /// <summary>
    /// Six slots: p3w, p3g, p3w2g, p3g2w, p3en, p3ex.
    /// </summary>
    public GameObject[] guell_section_prefabs;
    /// <summary>
    /// Two slots: st5 at 0 and stex at 1.
    /// </summary>
    public GameObject[] stadium_section_prefabs;



    public List<GameObject> buildingsGeneric5m;
    public List<GameObject> buildingsGeneric10m;
    public List<GameObject> buildingsGeneric15m;
    public List<GameObject> buildingsGothic5m;
    public List<GameObject> buildingsGothic10m;
    public List<GameObject> buildingsGothic15m;
    public List<GameObject> buildingsRambla5m;
    public List<GameObject> buildingsRambla10m;
    public List<GameObject> buildingsRambla15m;
    public GameObject coin;
    public GameObject magnet;
    public GameObject ballStack;
    public GameObject energyDrink;
    public GameObject tutorialPoint;
    public GameObject whistle;
    public GameObject speedBooster;
    public GameObject x2Coins;

    public GameObject StadiumPortal;

    public GameObject BCNeta;
    public GameObject StreetLamp;
    public GameObject Wheelbarrow;
    public GameObject Wheelbarrow2;
    public GameObject UnderConstraction1;
    public GameObject UnderConstraction2;
    public GameObject UnderConstraction3;
    public GameObject UnderConstraction4;
    public GameObject UnderConstraction5;
    public GameObject UnderConstraction6;


    public GameObject Bicycle;
    public GameObject BicycleRow;
    public GameObject Bus;
    public GameObject BusStop;
    public GameObject crowd;
    public GameObject Cafe1;
    public GameObject Cafe2;
    public GameObject Cafe3;
    public GameObject Cafe4;
    public GameObject MapSign1;
    public GameObject MapSign2;
    public GameObject Minibus;
    public GameObject Moped;
    public GameObject Sedan;
    public GameObject TrafficLight;
    public GameObject TrashCanBig;
    public GameObject TrashCanBig2;
    public GameObject TrashCanBig3;
    public GameObject TrashCanSmall;
    public GameObject Bush;
    public GameObject Bush2;
    public GameObject Bush3;
    public GameObject Hatchback;
    public GameObject Taxi;

    public GameObject EnemyRun;
    public GameObject enemySlide;

    public GameObject Female;
    public GameObject Male;
    public GameObject Flowers;
    public GameObject Flowers2;
    public GameObject Flowers3;
    public GameObject FlowerStall1;
    public GameObject FlowerStall2;
    public GameObject FoodStall1;
    public GameObject FoodStall2;
    public GameObject MopedMoving;

    public GameObject GlassPeople;
    public GameObject Pillar;
    public GameObject TruckFood;
    public GameObject TruckSmall;

    public GameObject TSign;
    public GameObject TSign2;
    public GameObject Barrier1;
    public GameObject Barrier2;
    public GameObject Barrier3;

    public GameObject Gate2;

    public GameObject BlockingRoad;
    public GameObject ElectricGateClose;
    public GameObject ElectricGateOpen;

    public GameObject FallingTree;

    public GameObject door1;
    public GameObject door2;
    public GameObject halfHanging1;
    public GameObject halfHanging2;
    public GameObject hanging1;
    public GameObject hanging2;

    public GameObject sideBuilding;

    public GameObject sign1;
    public GameObject sign2;



    public GameObject huemanStatue1;
    public GameObject huemanStatue2;
    public GameObject huemanStatue3;


    public GameObject train;

    //guell
    public GameObject BenchMosaic1;
    public GameObject BenchMosaic2;
    public GameObject BenchMosaic3;
    public GameObject BenchMosaic4;
    public GameObject Boulder;
    public GameObject GuellBush1;
    public GameObject GuellBush2;
    public GameObject GuellBush3;
    public GameObject GuellTrash;
    public GameObject GuellTrunk;
    public GameObject PalmTree;
    public GameObject StoneBench;

    /// <summary>
    /// Holds the entry ChoosePlayer last picked; because this object persists, the choice carries
    /// into later scenes.
    /// </summary>
    public PlayerStructure chosenPlayer;
    public List<PlayerStructure> PlayerStructures;

    public GameObject PlayerPrefab;
    public GameObject BenchPlayerPrefab;





    public GameObject cupItemElement;
    public GameObject runItemElement;
    public GameObject FriendItemElement;


    private void Awake()
    {
        // A copy from a later load of this scene leaves the kept one, and its chosen player, in place.
        if (instanse != null && instanse != this)
        {
            // Destroy(this) removes only this component; its GameObject stays in the newly loaded
            // scene.
            Destroy(this);
            return;
        }
        // Keeping the GameObject across loads is what lets later scenes reach the same prefabs and
        // chosen player through instanse.
        DontDestroyOnLoad(gameObject);
        instanse = this;
    }


    /// <summary>
    /// playerNumber indexes PlayerStructures directly, so it must lie in 0 to Count-1; otherwise
    /// the List indexer throws ArgumentOutOfRangeException and the previous choice stays.
    /// </summary>
    public void ChoosePlayer(int playerNumber)
    {
        chosenPlayer = PlayerStructures[playerNumber];
    }

    /// <summary>
    /// Compares id by exact, case-sensitive equality down a fixed chain and returns the prefab in
    /// the slot listed for it; for example "gt3tr" returns gothic slot 5 and "s5" subway slot 1. A
    /// null id throws at the first Equals, and a listed id whose slot lies past the end of its
    /// array throws IndexOutOfRangeException.
    /// </summary>
    public GameObject GetPrefabBySectionID(string id)
    {
        if (id.Equals("g3"))
            return instanse.generic_section_prefabs[0];

        if (id.Equals("g3b"))
            return instanse.generic_section_prefabs[1];

        if (id.Equals("g3d"))
            return instanse.generic_section_prefabs[2];

        if (id.Equals("g3t"))
            return instanse.generic_section_prefabs[3];

        if (id.Equals("g3t5"))
            return instanse.generic_section_prefabs[4];

        if (id.Equals("g3tl"))
            return instanse.generic_section_prefabs[5];

        if (id.Equals("g3tr"))
            return instanse.generic_section_prefabs[6];

        if (id.Equals("g3u"))
            return instanse.generic_section_prefabs[7];

        if (id.Equals("g5"))
            return instanse.generic_section_prefabs[8];

        if (id.Equals("g5b"))
            return instanse.generic_section_prefabs[9];

        if (id.Equals("g5d"))
            return instanse.generic_section_prefabs[10];

        if (id.Equals("g5t"))
            return instanse.generic_section_prefabs[11];

        if (id.Equals("g5t3"))
            return instanse.generic_section_prefabs[12];

        if (id.Equals("g5tl"))
            return instanse.generic_section_prefabs[13];

        if (id.Equals("g5tr"))
            return instanse.generic_section_prefabs[14];

        if (id.Equals("g5u"))
            return instanse.generic_section_prefabs[15];

        // preend and end close the generic array at slots 16 and 17.
        if (id.Equals("preend"))
            return instanse.generic_section_prefabs[16];

        if (id.Equals("end"))
            return instanse.generic_section_prefabs[17];


        /// Gothic        
        if (id.Equals("gt3"))
            return instanse.gothic_section_prefabs[0];

        if (id.Equals("gt3en"))
            return instanse.gothic_section_prefabs[1];

        if (id.Equals("gt3ex"))
            return instanse.gothic_section_prefabs[2];

        if (id.Equals("gt3t"))
            return instanse.gothic_section_prefabs[3];

        if (id.Equals("gt3tl"))
            return instanse.gothic_section_prefabs[4];

        if (id.Equals("gt3tr"))
            return instanse.gothic_section_prefabs[5];

        if (id.Equals("gt3ts"))
            return instanse.gothic_section_prefabs[6];

        /// Subway
        if (id.Equals("s3"))
            return instanse.subway_section_prefabs[0];

        if (id.Equals("s5"))
            return instanse.subway_section_prefabs[1];

        if (id.Equals("s3en"))
            return instanse.subway_section_prefabs[2];

        if (id.Equals("s3ex"))
            return instanse.subway_section_prefabs[3];

        if (id.Equals("s3o"))
            return instanse.subway_section_prefabs[4];

        /// Rambla
        if (id.Equals("r3"))
            return instanse.rambla_section_prefabs[0];

        if (id.Equals("r3en"))
            return instanse.rambla_section_prefabs[1];

        if (id.Equals("r3ex"))
            return instanse.rambla_section_prefabs[2];


        /// Guell
        if (id.Equals("p3w"))
            return instanse.guell_section_prefabs[0];

        if (id.Equals("p3g"))
            return instanse.guell_section_prefabs[1];

        if (id.Equals("p3w2g"))
            return instanse.guell_section_prefabs[2];

        if (id.Equals("p3g2w"))
            return instanse.guell_section_prefabs[3];

        if (id.Equals("p3en"))
            return instanse.guell_section_prefabs[4];

        if (id.Equals("p3ex"))
            return instanse.guell_section_prefabs[5];

        /// Stadium      
        if (id.Equals("st5"))
            return instanse.stadium_section_prefabs[0];

        if (id.Equals("stex"))
            return instanse.stadium_section_prefabs[1];

        // Any other id, including "G3" in a different case, falls back to generic slot 0, the same
        // prefab as g3, so an unrecognised id yields that section instead of an error.
        return instanse.generic_section_prefabs[0];
    }




}
