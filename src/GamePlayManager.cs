/*
 * Runs the round loop as a state machine driven from Update. The start state picks the enemy side,
 * then either deals a hand (odd waves) or opens a three-card upgrade offer (even waves). In
 * building, the player places queued pieces on flow-field cells with the mouse. In defense,
 * WaveManager spawns the wave once, and WaveManager.EndWave later calls resetForNextWave to refill
 * mana and return to start. Card UI calls canBuild and AddToBuildQueue, which spend mana and fill
 * the queue that building drains one click at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The Game Manager is the skeleton for the game, it is what controls the overall logic and flow of the game as well as controlling other singleton managers
public class GamePlayManager : MonoBehaviour
{

    // Singleton pattern to make sure there is only one instance of this manager
    public static GamePlayManager Manager { get; private set; }

    //Global Handler for Game States
    public GameStates gameState = GameStates.building;

    //Keeps track of current Mana during runime
    public int maxMana;
    private int currentMana;
    /// <summary>
    /// The setter clamps anything at or below zero to 0, so setting -2 stores 0; code that writes
    /// currentMana directly does not get this clamp.
    /// </summary>
    public int CurrentMana{
        get{return currentMana;}
        set{if (value <= 0){currentMana = 0;}else{currentMana = value;}}
    }

    //Prefabs
    public GameObject[] buildingPrefabs;

    //queue which gets updated every time you play a building card
    private Queue<GameObject> currentBuilding;

    //Keeps track of current building (for the schematic thing)
    private GameObject schematic;

    //flag for Updating schematic
    private bool building;

    //List of instatiated buildings (for upgrading purposes)
    public List<GameObject> instantiatedBuildings;

    //Game Manager
    bool paused;
    GameStates prevGamestate;

    // player settings/stats go here
    [SerializeField] public PlayerStats player;
    //player deck/ cards
    public List<GameObject> cardPool;
    //total deck
    public List<GameObject> deckPile;
    /// <summary>
    /// Start assigns deckPile to this field, so both names refer to the same list object, and
    /// shuffling deckPile reorders currentDeck too.
    /// </summary>
    public List<GameObject> currentDeck;
    
    //current Hand
    public List<GameObject> hand;
    //list of instatiated upgrade cards
    private List<GameObject> instantiatedUpgrades;
    // the hand holder
    public HandHolderController handHolder;
    public const int maxHandsize = 10;
    // index of card player selected
    public int upgradingCardSelected;


    //UI
    public UnityEngine.UI.Text manaText;
    public GameObject DeathScreen;
    public GameObject CardCanvas;
    public GameObject pausedMenu;
    public GameObject UpgradeCanvas;


    public AudioSource theme;
    public AudioClip[] clips;

    /// <summary>
    /// Extra mana added on each refill in resetForNextWave; Start sets it to 0.
    /// </summary>
    public int manaTowers;
    
    void Awake(){
        if(Manager != null && Manager != this){
            Destroy(this);
            return;
        }
        Manager = this;
    }
        
    // Start is called before the first frame update
    void Start()
    {   
        // Defeat and pause leave timeScale at 0, and it outlasts the scene load.
        Time.timeScale = 1;
        manaTowers = 0;
        maxMana = 3;
        CurrentMana = maxMana;
        gameState = GameStates.start;

        // Initialize Decks
        currentBuilding = new Queue<GameObject>();
        building = false;
        schematic = null;

        deckPile = new List<GameObject>();
        instantiatedUpgrades = new List<GameObject>();
        hand = new List<GameObject>();
        // The starting deck holds three copies of cardPool[0] and two of cardPool[1], which is
        // five cards, exactly the number shuffleDeckToHand deals.
        for (int i = 0; i < 3; i++){
            deckPile.Add(cardPool[0]);
        }
        deckPile.Add(cardPool[1]);
        deckPile.Add(cardPool[1]);
        currentDeck = deckPile;
        instantiatedBuildings = new List<GameObject>();
        // Building stats are changed on the prefab assets themselves, and those changes stay for
        // the rest of the running application. The shared currentDamage is therefore cleared at
        // the start of each run, and the health and damage cards of the last run are taken back.
        foreach(GameObject go in buildingPrefabs){
            BuildingAbstract prefab = go.GetComponent<BuildingAbstract>();
            prefab.currentDamage = 0;
            prefab.maxHealth -= prefab.healthUpgrades;
            if(prefab.damageUpgrades > 0) prefab.AddDamage(-prefab.damageUpgrades);
            prefab.healthUpgrades = prefab.damageUpgrades = 0;
        }
    }

    void Update()
    {
        CheckPauseInput();
        // start and upgradeStart move to another state within the same frame. defeat repeats its
        // steps every frame. building, defense, upgradeWait and paused wait for input or for other
        // code to change gameState.
        switch(gameState){

            case GameStates.start:{

                //set direction
                WaveManager.Manager.setDirection();

                //if the round is modded by 2 do an upgrade otherwise do the normal gameplay
                if(WaveManager.Manager.waveNumber % 2 == 0){
                    gameState = GameStates.upgradeStart;
                    theme.PlayOneShot(clips[1]);
                    //start the upgrade Cycle
                }else{
                    //if this the first time doing go build towers
                    if(WaveManager.Manager.waveNumber == 1){
                        // On the first wave the heart registers itself with its grid cell. This
                        // runs in Update, so FlowFieldManager.Start has already built the map.
                        player.LateStart();
                    }else{
                        //play a sound
                        theme.PlayOneShot(clips[1]);
                    }
                    //turn on a canvas
                    CardCanvas.SetActive(true);
                    handHolder.gameObject.SetActive(true);
                    //go to building phase
                    shuffleDeckToHand();
                    handHolder.SetHand(hand);
                    gameState = GameStates.building;
                }
                break;
            }

            case GameStates.building:{

                //checks player clicks if a building is selected
                if(building){
                    // convert current mouse pos to world pos
                    Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The cell under the cursor is used both to snap the preview and for the build
                    // check.
                    FlowFieldCell mouseCell = FlowFieldManager.Manager.map.GetCellFromWorldPos(mousePos);
                    //schematic for where you are gonna build ex; marks
                    if(schematic == null){
                        //instantiate and subscribe to buildings
                        schematic = Instantiate(currentBuilding.Dequeue(), mouseCell.worldPos,Quaternion.identity);
                        instantiatedBuildings.Add(schematic);

                    }else{
                        schematic.gameObject.transform.position = mouseCell.worldPos;
                    }

                    // A left click on a buildable cell fixes the preview: the cell is given its
                    // transform and SchematicOff is called. If pieces remain, the next one is
                    // dequeued as a new preview at the same cell, so a wall card's five segments
                    // take five clicks. Otherwise building ends and the hand reappears on the next
                    // frame.
                    if(Input.GetMouseButtonDown(0) && schematic != null && mouseCell.CanBuild()){
                        mouseCell.SetTransform(schematic.gameObject.transform);
                        schematic.gameObject.GetComponent<BuildingAbstract>().SchematicOff();
                        building = currentBuilding.Count == 0 ? false : true;
                        schematic = currentBuilding.Count == 0 ? null : Instantiate(currentBuilding.Dequeue(),FlowFieldManager.Manager.map.GetCellFromWorldPos(mousePos).worldPos,Quaternion.identity);
                        if(schematic != null){
                            instantiatedBuildings.Add(schematic);
                        }
                        theme.PlayOneShot(clips[2]);
                    }else if(Input.GetMouseButtonDown(0) && !mouseCell.CanBuild()){
                        theme.PlayOneShot(clips[3]);
                    }
                }else{
                    handHolder.gameObject.SetActive(true);
                }
                break;}

            case GameStates.defense:{

                // SpawnWave sets the started flag, so spawning happens only on the first defense
                // frame of each wave.
                if(!WaveManager.Manager.HasWaveStarted()){
                    WaveManager.Manager.SpawnWave();
                }
                break;}

            case GameStates.upgradeStart: {

                UpgradeCanvas.SetActive(true);
                // The indexes 0 to cardPool.Count-1 are shuffled and the first three are offered,
                // so three different cards appear and cardPool must hold at least three.
                List<int> upgradeIndexes = new List<int>();
                for(int i = 0; i < cardPool.Count;i++){
                    upgradeIndexes.Add(i);
                }
                Shuffle(upgradeIndexes);
                RectTransform baseRec = UpgradeCanvas.GetComponent<RectTransform>();
                // The offered cards are placed 300 units left of the upgrade canvas centre, at the
                // centre, and 300 units right of it.
                Vector2 offset = new Vector2(baseRec.position.x - 300,baseRec.position.y);

                instantiatedUpgrades.Add(Instantiate(cardPool[upgradeIndexes[0]],offset,Quaternion.identity,UpgradeCanvas.transform));
                instantiatedUpgrades.Add(Instantiate(cardPool[upgradeIndexes[1]],baseRec.position,Quaternion.identity,UpgradeCanvas.transform));
                offset = new Vector2(baseRec.position.x + 300,baseRec.position.y);
                instantiatedUpgrades.Add(Instantiate(cardPool[upgradeIndexes[2]],offset,Quaternion.identity,UpgradeCanvas.transform));

                // upgradeWait does nothing; the state changes only when AddCardToDeck is called.
                gameState = GameStates.upgradeWait;
                break;}

            case GameStates.defeat:{
                // This runs every frame while defeated, which keeps time frozen and the death
                // screen showing.
                Time.timeScale = 0;
                DeathScreen.gameObject.SetActive(true);
                break;}

            case GameStates.upgradeWait:
                break;

            case GameStates.paused:
                break;

            default:
                Debug.LogError("Game state bad");
                break;
        }
    }

    /// <summary>
    /// Closes the upgrade offer by destroying all three offered card objects. Unless skip is true,
    /// it adds cardPool[upgradingCardSelected] to the deck; that index points into cardPool, not
    /// into the shuffled offer. It then deals the hand as the start state does.
    /// </summary>
    public void AddCardToDeck(bool skip){
        foreach(GameObject go in instantiatedUpgrades){
            Destroy(go);
        }
        if(skip == false){
            deckPile.Add(cardPool[upgradingCardSelected]);
        }
        //turn on a canvas
        UpgradeCanvas.SetActive(false);
        CardCanvas.SetActive(true);
        handHolder.gameObject.SetActive(true);
        //go to building phase
        shuffleDeckToHand();
        handHolder.SetHand(hand);
        gameState = GameStates.building;
    }

    public void NextWave(){
        theme.PlayOneShot(clips[0]);
        handHolder.gameObject.SetActive(false);
        CardCanvas.SetActive(false);
        gameState = GameStates.defense;
    }

    /// <summary>
    /// Called by WaveManager.EndWave. Mana refills to maxMana plus manaTowers (for example 3 + 2 =
    /// 5) instead of carrying over, and gameState returns to start to set up the next wave.
    /// </summary>
    public void resetForNextWave(){
        CurrentMana = maxMana + manaTowers;
        manaText.text = currentMana.ToString();
        gameState = GameStates.start;
    }

    //shuffle function
    public List<T> Shuffle<T>(List<T> list)  
    {  
        // An in-place Fisher–Yates shuffle. Integer Random.Range excludes its upper bound, so k
        // runs from 0 to n. With three items, n=2 swaps index 2 with 0, 1 or 2, then n=1 swaps
        // index 1 with 0 or 1. The method returns the same list it was given.
        int n = list.Count;  
        while (n > 1) {  
            n--;  
            int k = Random.Range(0, n + 1);  
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }
        return list;
    }

    public void shuffleDeckToHand(){
        // Deals the first five cards of the freshly shuffled deck. The deck is not reduced, so
        // every card can come up again next deal; a deck of fewer than five cards makes the loop
        // throw.
        hand.Clear();
        deckPile = Shuffle(deckPile);
        for(int i = 0; i < 5; i++){
            hand.Add(deckPile[i]);
        }
    }

    // Adds the unit type to the building queue
    public void AddToBuildQueue(int unitType, int manaCost){
        // Spends mana through the field, which bypasses the CurrentMana clamp, and refreshes the
        // label.
        currentMana -= manaCost;
        manaText.text = currentMana.ToString();
        if(unitType == (int)Tower.wall){ // There are 5 wall segments to each wall
            for(int i = 0; i < 5;i++){
                currentBuilding.Enqueue(buildingPrefabs[unitType]);
            }
            // The hand stays hidden while the queue is being placed; the building state shows it
            // again once building is false.
            building = true;
            handHolder.gameObject.SetActive(false);
        }else if(unitType == (int)Tower.health){
            // unitType 5 places nothing. Every building made so far, including a preview, gains 1
            // max health and is healed to full, and each prefab gains 1 so that later buildings
            // start higher.
            foreach(GameObject schematic in instantiatedBuildings){
                schematic.GetComponent<BuildingAbstract>().maxHealth++;
                schematic.GetComponent<BuildingAbstract>().CurrentHealth = schematic.GetComponent<BuildingAbstract>().maxHealth;
            }
            foreach(GameObject go in buildingPrefabs){
                go.GetComponent<BuildingAbstract>().maxHealth++;
                go.GetComponent<BuildingAbstract>().healthUpgrades++;
            }
        }else if(unitType == (int)Tower.damage){
            // unitType 6 places nothing either: every building prefab gains 1 damage, which towers
            // pass on to their projectile prefab.
            foreach(GameObject go in buildingPrefabs){
                go.GetComponent<BuildingAbstract>().AddDamage(1);
                go.GetComponent<BuildingAbstract>().damageUpgrades++;
            }
        }else{
            // Any other type enqueues one prefab, with unitType used directly as the index into
            // buildingPrefabs.
            currentBuilding.Enqueue(buildingPrefabs[unitType]);
            building = true;
            handHolder.gameObject.SetActive(false);
        }
    }

    // Takes how much mana something costs and returns whether it can be built or not
    public bool canBuild(int manaCost){
        // Returns true when the cost does not exceed current mana; 3 mana with a cost of 3 leaves
        // 0, which is allowed.
        if(currentMana - manaCost >=  0){
            return true;
        }
        return false;

    }

    public void RestartGame(){
        

        // Unit stats scaled by EndWave live on the prefabs and outlast the scene load, so they are
        // reset before reloading.
        WaveManager.Manager.Reset();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    //Pause Controls and Stuff
    public void CheckPauseInput(){
        // Escape toggles pause. With Time.timeScale at 0, physics and scaled time stop but Update
        // keeps running, which is how the next Escape press is seen. The state at the moment of
        // pausing is saved and restored on unpause; in between, gameState is paused, so building
        // clicks and card drags wait.
        if(Input.GetKeyDown(KeyCode.Escape)){
            if(paused == true){
                paused = false;
                Time.timeScale = 1f;
                pausedMenu.SetActive(false);
                gameState = prevGamestate;
            }else{
                paused = true;
                pausedMenu.SetActive(true);
                Time.timeScale = 0f;
                prevGamestate = gameState;
                gameState = GameStates.paused;
            }
        }
    }
    /// <summary>
    /// Does the same as unpausing with Escape, for the menu button.
    /// </summary>
    public void Resume(){
        paused = false;
        Time.timeScale = 1f;
        pausedMenu.SetActive(false);
        gameState = prevGamestate;

    }

    public void ReturnToMainMenu(){
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void quit(){
        Debug.Log("Quit");
        Application.Quit();
    }
}
