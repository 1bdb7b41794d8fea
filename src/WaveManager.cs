/*
 * Spawns and scales enemy waves. setDirection picks one of four sides at random. SpawnWave then
 * places each unit type's spawnCount at random points in that side's strip, skipping points that
 * overlap colliders, and adds those placed to totalEnemiesRemaining. Dying units lower that counter,
 * and when it reaches zero Update calls EndWave, which advances the wave, strengthens the unit
 * prefabs and hands control back to GamePlayManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveManager : MonoBehaviour
{
    public int waveNumber;
    public int waveMultiplier;

    /// <summary>
    /// Number of units to spawn for each type, indexed like unitPrefabs.
    /// </summary>
    public int[] spawnCount;
    private bool waveStarted;
    public int totalEnemiesRemaining;
    public GameObject[] unitPrefabs;
    public static WaveManager Manager { get; private set; }

    public readonly float PREVENTIONRADIUS = 1f;

    /// <summary>
    /// 1 is north, 2 south, 3 east and 4 west; setDirection sets it and SpawnWave reads it.
    /// </summary>
    private int direction;

    public Collider2D preventionCollider;

    private bool canSpawnHere;
    public Text directionText;
    public Text waveCounter;

    #region Spawn_Area_Definition
        //Theses dons't really matter as long as the're OUTSIDE the map
        private readonly (Vector2,Vector2) NORTH = (new Vector2(-29.5f,29.5f),new Vector2(26.5f,29.5f));//Because i'm lazy, so i keep it as a single tuple
        /// <summary>
        /// In each pair, Item1 holds the x range and Item2 the y range, as the x and y of a
        /// Vector2. SOUTH, for example, gives x between -29.5 and 29.5 and y between -29.5 and
        /// -26.5, a strip along the bottom edge.
        /// </summary>
        private readonly (Vector2,Vector2) SOUTH = (new Vector2(-29.5f,29.5f),new Vector2(-26.5f,-29.5f));
        private readonly (Vector2,Vector2) EAST  = (new Vector2(26.5f,29.5f),new Vector2(-29.5f,29.5f));
        private readonly (Vector2,Vector2) WEST  = (new Vector2(-29.5f,-26.5f),new Vector2(-29.5f,29.5f));
    #endregion

    /// <summary>
    /// Calls Reset on the Unit of every prefab. Start and GamePlayManager.RestartGame call this
    /// because wave scaling is written into the prefabs.
    /// </summary>
    public void Reset()
    {
        foreach(GameObject go in unitPrefabs){
            go.GetComponent<Unit>().Reset();
        }
    }

    private void Awake(){
        if(Manager != null && Manager != this)
        {
            Destroy(this);
            return;
        }
        Manager = this;
    }

    void Start()
    {
        Reset();
        waveNumber = 1;
        waveCounter.text = "Wave:\n" + waveNumber.ToString();
        waveMultiplier = 1;
        // The array is sized to unitPrefabs, so every type other than 0 starts at 0 and spawns
        // nothing; wave 1 spawns five of type 0.
        spawnCount = new int[unitPrefabs.Length];
        spawnCount[0] = 5; 

        totalEnemiesRemaining = 0;

        waveStarted = false;
    }

    void Update()
    {
        // waveStarted stops a wave from ending before SpawnWave has run, when the counter is also
        // zero.
        if(totalEnemiesRemaining <= 0 && waveStarted){
            EndWave();
        }
    }

    public int setDirection(){
        // Integer Random.Range excludes the maximum, so the result is 1 to 4.
        direction = Random.Range(1,5);
        switch(direction){
            case 1:
            directionText.text = "The Humans Approach From \nthe North ";
            break;
            case 2:
            directionText.text = "The Humans Approach From \nthe South ";
            break;
            case 3:
            directionText.text = "The Humans Approach From \nthe East ";
            break;
            case 4:
            directionText.text = "The Humans Approach From \nthe West ";
            break;
        }

        return direction;
    }

    public void SpawnWave(){
        // Setting this flag first is what stops the defense state from calling SpawnWave again.
        // The counter grows by the configured spawnCount of each type, less the units that
        // spawnCertainUnit found no room for.
        waveStarted = true;
        for(int i = 0; i < unitPrefabs.Length;i++){
            spawnCertainUnit(i,direction);
            totalEnemiesRemaining += spawnCount[i];
        }
    }

    //Spawns Unit type based on prefab array
    private void spawnCertainUnit(int unitType, int direction){
        Vector2 spawnLocation;
        // Allows 100 attempts beyond the count: with 5 units the loop tries at most 105 random
        // points and stops as soon as all 5 are placed. On a crowded side, fewer than spawnCount
        // may appear, and those left over are taken off the counter.
        int limitCounter = spawnCount[unitType];
        for(int totalAttempts = 100 + limitCounter ; limitCounter > 0 && totalAttempts > 0 ; totalAttempts--){
            
            //spawns based on the wave's direction

            switch(direction){
                case 1:
                    spawnLocation = new Vector2(Random.Range(NORTH.Item1.x,NORTH.Item1.y),Random.Range(NORTH.Item2.x,NORTH.Item2.y));
                    break;
                case 2:
                    spawnLocation = new Vector2(Random.Range(SOUTH.Item1.x,SOUTH.Item1.y),Random.Range(SOUTH.Item2.x,SOUTH.Item2.y));
                    break;
                case 3:
                    spawnLocation = new Vector2(Random.Range(EAST.Item1.x,EAST.Item1.y),Random.Range(EAST.Item2.x,EAST.Item2.y));
                    break;
                case 4:
                    spawnLocation = new Vector2(Random.Range(WEST.Item1.x,WEST.Item1.y),Random.Range(WEST.Item2.x,WEST.Item2.y));
                    break;
                default:
                    spawnLocation = Vector2.negativeInfinity;
                    Debug.LogError("Direction is wrong");
                    break;
            }

            //This will prevent enemies from spawning inside each other
            canSpawnHere = preventSpawnOverlap(spawnLocation);

            if(canSpawnHere){
                Instantiate(unitPrefabs[unitType],spawnLocation,Quaternion.identity);
                limitCounter--;
            }
        }
        totalEnemiesRemaining -= limitCounter;
    }

    //Returns true if no object is detected within a radius of the position
    private bool preventSpawnOverlap(Vector2 pos){
        // Tests a circle of radius PREVENTIONRADIUS (1 unit) against the Collidable and Enemies
        // layers; any hit rejects the point. The collider found is stored in preventionCollider.
        int mask = LayerMask.GetMask("Collidable","Enemies");
        preventionCollider = Physics2D.OverlapCircle(pos,PREVENTIONRADIUS,mask);
        return preventionCollider == null;
    }

    public void EndWave(){
        // Only one scaling rule applies per wave, tested in order against the new wave number.
        // Finishing wave 1 gives 2, so waveMultiplier becomes 2 and scalingHealth rises by 2.
        // Finishing wave 2 gives 3, so spawnCount[0] goes from 5 to 7. Finishing wave 4 gives 5
        // with waveMultiplier at 3, so damage rises by 1.
        waveNumber++;
        waveCounter.text = "Wave:\n" + waveNumber.ToString();
        if(waveNumber % 2 == 0){
            waveMultiplier += 1; 
            foreach(GameObject go in unitPrefabs){
                go.GetComponent<Unit>().scalingHealth += waveMultiplier;
            }
        }else if(waveMultiplier % 3 == 0){
            foreach(GameObject go in unitPrefabs){
                go.GetComponent<Unit>().scalingDmg += 1;
            }
        }else if(waveNumber % 5 == 0){
            foreach(GameObject go in unitPrefabs){
                go.GetComponent<Unit>().scalingHealth *= 2;
            }
        }else{
            spawnCount[0] += waveMultiplier;
        }
        // The counter is cleared before GamePlayManager returns to its start state.
        totalEnemiesRemaining = 0;
        waveStarted = false;
        GamePlayManager.Manager.resetForNextWave();
    }

    public bool HasWaveStarted(){
        return waveStarted;
    }
}
