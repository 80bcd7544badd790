/*
 * Builds an endless side-scrolling level one column at a time from a 14-row grid of tile types.
 * Each Spawn call instantiates the pending column held in vSpawnerLine at the next x position and
 * shifts it into a three-column history grid. It then refills the column by running floor,
 * platform, enemy and pickup generation in that order, so later stages see what earlier ones
 * placed. Spawn runs once from Start and again whenever a spawner trigger leaves this collider,
 * and each such exit places a new trigger one cell further on. Counters kept between calls let
 * slopes, floor-less stretches and platforms span several columns.
 */
using UnityEngine;

public class TerrainSpawnerScript : MonoBehaviour
{
    /// <summary>
    /// Each value is used as an index into terrain, so the prefab array must follow this order;
    /// platformBuildContinue, platformStartBuild and dirtFill also rely on the CLOUD and DIRT_FILL
    /// values being contiguous.
    /// </summary>
    private enum TerrainType
    {
        FLOOR_RIGHT,
        FLOOR_CENTER,
        FLOOR_LEFT,
        FLOOR_UP_FAST,
        FLOOR_DOWN_FAST,
        DIRT_FILL_RIGHT,
        DIRT_FILL_CENTER,
        DIRT_FILL_CENTER2,
        DIRT_FILL_CENTER3,
        DIRT_FILL_CENTER4,
        DIRT_FILL_CENTER5,
        DIRT_FILL_CENTER6,
        DIRT_FILL_CENTER7,
        DIRT_FILL_LEFT,
        FLOOR_UP_SLOW1,
        FLOOR_UP_SLOW2,
        FLOOR_DOWN_SLOW1,
        FLOOR_DOWN_SLOW2,
        CLOUD_RIGHT,
        CLOUD_CENTER,
        CLOUD_LEFT_1,
        CLOUD_LEFT_2,
        PLATFORM_GRASS_RIGHT,
        PLATFORM_GRASS_CENTER,
        PLATFORM_GRASS_LEFT,
        EMPTY
    }

    /// <summary>
    /// Values index the ennemies array; ennemiesGen draws 0 to 3 and tests the draw against FLYER
    /// and SPIKER.
    /// </summary>
    private enum Enemy
    {
        DUMMY,
        JUMPER,
        FLYER,
        SPIKER
    }

    /// <summary>
    /// Values index the pickUps array: coins draw indexes 1 to 3 and health uses index 0.
    /// </summary>
    private enum PickUps
    {
        HEALTH,
        COIN,
        SILVER,
        COPPER
    }

    private bool canSpawn;
    /// <summary>
    /// Only the x part is advanced and read; each Spawn moves it one cellSize to the right.
    /// </summary>
    private Vector3 prevBlockPosition;
    public GameObject[] terrain;

    public float distanceToSpawn = 0.64f;
    /// <summary>
    /// Row 0 is the bottom of the level; tiles are placed at row * cellSize in world y.
    /// </summary>
    private int gridSizeY = 14;
    /// <summary>
    /// grid keeps the last three spawned columns with index 2 the newest, and gridShiftUpdate
    /// handles exactly three columns.
    /// </summary>
    private int gridSizeX = 3;
    private float cellSize = 0.64f;
    /// <summary>
    /// Index of the newest column in grid, used by every neighbour check.
    /// </summary>
    private int spawnOffsetX;
    /// <summary>
    /// The column under construction; it is only instantiated by the next Spawn call.
    /// </summary>
    private TerrainType[] vSpawnerLine;
    private TerrainType[,] grid;

    //FLOOR generation
    private int maxFloor = 2;
    /// <summary>
    /// Row of the floor surface, kept between 0 and maxFloor by randomizeFloorUpOrDown.
    /// </summary>
    private int currentFloor;
    /// <summary>
    /// Floor row of the previous column; descending slope pieces are placed here because it is the
    /// higher row.
    /// </summary>
    private int previousFloor;

    /// <summary>
    /// Bounds handed to Random.Range for how many dirt fills pass before a new dirt variant,
    /// counted by accuChangeDirt.
    /// </summary>
    private int changeDirtMin = 5;
    private int changeDirtMax = 1;
    private int accuChangeDirt;
    private int currentChangeDirt;

    /// <summary>
    /// Random.Range with ints excludes the max, so a flat stretch lasts 5 to 19 counted columns by
    /// default; increaseDifficulty lowers the max.
    /// </summary>
    public int floorStayMin = 5;
    public int floorStayMax = 20;
   
    private bool floorStay;
    private int currentFloorStay;
    private int accuFloorStay;

    /// <summary>
    /// Percentages are compared with Random.Range(0, 101), which yields 0 to 100, so a value p
    /// passes with chance (p+1)/101, e.g. 70 passes about 70.3% of the time.
    /// </summary>
    public int floorSlowUpPercentage = 70;
    public int floorSlowDownPercentage = 40;
    public int floorDirectDownPercentage = 10;
    /// <summary>
    /// Set when the first half of a two-column slope is placed; floorGen places the second half on
    /// the next call.
    /// </summary>
    private bool floorSlowUp;
    private bool floorSlowDown;

    //WHOLE generation
    private bool wholeStay;
    private int currentWholeStay;
    private int accuWholeStay;
    /// <summary>
    /// Random.Range(2, 5) gives a count of 2 to 4, and buildWhole places the closing edge when its
    /// counter reaches it, leaving 1 to 3 empty columns.
    /// </summary>
    public int wholeStayMin = 2;
    public int wholeStayMax = 5;
    public int wholePercentage = 2;

    //Platform generation
    private int platMinYDistance = 3;
    /// <summary>
    /// Lowest row a platform may start in, recomputed each column as currentFloor +
    /// platMinYDistance.
    /// </summary>
    private int platMinYOffset;
    /// <summary>
    /// Exclusive upper row for platforms, leaving two rows above for checks at y+1 and y+2.
    /// </summary>
    private int platMaxYOffset;
    private int platMaxXDistance = 2;
    private int platCloudPercentage = 30;

    /// <summary>
    /// Counters are per row so platforms at different heights are built independently.
    /// </summary>
    private int[] accuPlatformStay;
    private int[] currentPlatformStay;
    public int platformStayMin = 2;
    public int platformStayMax = 10;
    public int platPercentage = 2;

    //Ennemies generation
    public GameObject[] ennemies;
    public int enemySpawnPercentage = 3;
    /// <summary>
    /// Chooses the scan direction of ennemySpikerCanSpawn.
    /// </summary>
    private bool prevSpawnStartedTop = false;

    //Pickups generation
    public GameObject[] pickUps;
    public int coinSpawnPercentage = 10;
    public int healthSpawnPercentage = 1;

    //Spawner Trigger
    public GameObject spawnerTrigger;

    void Start()
    {
        // The object must carry a SpriteRenderer; it is hidden so only spawned tiles show.
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        rend.enabled = false;

        vSpawnerLine = new TerrainType[gridSizeY];
        grid = new TerrainType[gridSizeY, gridSizeX];
        
        for (int j = 0; j < gridSizeY; j++)
        {
            // Row 0 starts as flat floor in the pending line and in every grid column, so the
            // first buildFloor finds FLOOR_CENTER at previousFloor 0.
            if( j == 0 ) vSpawnerLine[j] = TerrainType.FLOOR_CENTER;
            else vSpawnerLine[j] = TerrainType.EMPTY;

            for (int i = 0; i < gridSizeX; i++)
            {
                if( j == 0 ) grid[j, i] = TerrainType.FLOOR_CENTER;
                else grid[j, i] = TerrainType.EMPTY;
            }
        }

        spawnOffsetX = gridSizeX - 1;
        prevBlockPosition = transform.position;

        //Platform init
        platMinYOffset = currentFloor + platMinYDistance;
        platMaxYOffset = gridSizeY - 2;
        accuPlatformStay = new int[gridSizeY];
        currentPlatformStay = new int[gridSizeY];

        for (int i = 0; i < gridSizeY; i++)
        {
            accuPlatformStay[i] = 0;
            currentPlatformStay[i] = 0;
        }

        // Places the starting floor column and generates the next one.
        Spawn();                
    }

    void OnTriggerExit2D(Collider2D col)
    {

        if (col.tag == "SpawnerTrigger")
        {
            Spawn();
            // The new trigger sits one cell right of the column just instantiated and half a cell
            // below this object.
            Instantiate(spawnerTrigger, new Vector3( prevBlockPosition.x + cellSize, transform.position.y - (cellSize / 2), 0f), Quaternion.identity);
        }       
            
    }

    /// <summary>
    /// Instantiates first, then shifts and regenerates, so a generated column always appears one
    /// call later.
    /// </summary>
    void Spawn()
    {
        //Get new position for spawn
        prevBlockPosition.x += cellSize;

        for(int i = 0; i < gridSizeY; i++)
        {
            if (vSpawnerLine[i] != TerrainType.EMPTY)
            {
                // World y comes from the row alone, not from this object's position; z is 0.
                Instantiate(terrain[(int)vSpawnerLine[i]], new Vector3(prevBlockPosition.x, i * cellSize), Quaternion.identity);
            }
        }

        // Generation must follow the shift so grid column 2 holds the column just placed and
        // vSpawnerLine starts empty.
        gridShiftUpdate();
        floorGen();
        platformGen();
        ennemiesGen();
        pickUpsGen();
    }

    private void gridShiftUpdate()
    {
        for (int j = 0; j < gridSizeY; j++)
        {
            grid[j, 0] = grid[j, 1];
            grid[j, 1] = grid[j, 2];
            grid[j, 2] = vSpawnerLine[j];
            vSpawnerLine[j] = TerrainType.EMPTY;
        }
    }

    //Generate ennemies from above floor or platforms
    private void ennemiesGen()
    {
        // A result of 0 means no spot, so row 0 is never used for enemies.
        int yEnnemy = ennemyCanSpawn();

        if (yEnnemy > 0 && enemySpawnPercentage >= Random.Range(0, 101))
        {

            int currEnnemy = Random.Range(0, 4);
            if (currEnnemy == (int)Enemy.FLYER)
            {
                // Flyers sit at the found row itself with no x offset, unlike the other types.
                Instantiate(ennemies[currEnnemy], new Vector3(prevBlockPosition.x, yEnnemy * cellSize, -0.1f), Quaternion.identity);
            }
            else if( currEnnemy == (int)Enemy.SPIKER)
            {
                //Check if we should spawn our ennemy, else return
                yEnnemy = ennemySpikerCanSpawn();
                // Spikers repeat the search with ennemySpikerCanSpawn and spawn only on a centre
                // floor or centre grass tile.
                if( canSpawnSpiker(yEnnemy))
                    Instantiate(ennemies[currEnnemy], new Vector3(prevBlockPosition.x + 0.42f, yEnnemy * cellSize + 0.42f, -0.1f), Quaternion.identity);
                
            }
            else
                Instantiate(ennemies[currEnnemy], new Vector3(prevBlockPosition.x + 0.32f, yEnnemy * cellSize), Quaternion.identity);
        }
    }

    private bool canSpawnSpiker( int y)
    {
        // Edges, slopes, clouds and dirt below the spot are refused.
        if (vSpawnerLine[y - 1] == TerrainType.PLATFORM_GRASS_CENTER || vSpawnerLine[y - 1] == TerrainType.FLOOR_CENTER)
            return true;

        return false;
    }

    /// <summary>
    /// With prevSpawnStartedTop true it scans upward from currentFloor and returns the row above
    /// the lowest suitable tile; otherwise it scans down from platMaxYOffset - 1 and returns the
    /// one above the highest. The flag flips only when a scan finds nothing, and 0 is then
    /// returned.
    /// </summary>
    private int ennemySpikerCanSpawn()
    {
        if (prevSpawnStartedTop)
        {
            for (int j = currentFloor; j < gridSizeY; j++)
            {
                if (vSpawnerLine[j] != TerrainType.EMPTY)
                {
                    if (vSpawnerLine[j + 1] == TerrainType.EMPTY && vSpawnerLine[j + 2] == TerrainType.EMPTY)
                        return j + 1;
                }
            }
        }
        else
        {
            for (int j = platMaxYOffset - 1; j >= currentFloor; j--)
            {
                if (vSpawnerLine[j] != TerrainType.EMPTY)
                {
                    if (vSpawnerLine[j + 1] == TerrainType.EMPTY && vSpawnerLine[j + 2] == TerrainType.EMPTY)
                        return j + 1;
                }
            }
        }

        prevSpawnStartedTop = !prevSpawnStartedTop;    

        return 0;
    }

    /// <summary>
    /// Returns the row above the highest solid cell that has two empty cells over it; e.g. floor at
    /// row 2 and a platform at row 6 gives 7.
    /// </summary>
    private int ennemyCanSpawn()
    {
        for (int j = platMaxYOffset - 1; j >= currentFloor; j--)
        {
            if (vSpawnerLine[j] != TerrainType.EMPTY)
            {
                if (vSpawnerLine[j + 1] == TerrainType.EMPTY && vSpawnerLine[j + 2] == TerrainType.EMPTY)
                    return j + 1;
            }
        }

        return 0;
    }

    //Generate pickups (coins, health)
    private void pickUpsGen()
    {
        int yPickUps = 0;

        //Spawn coins
        if (coinSpawnPercentage >= Random.Range(0, 101))
        {
            yPickUps = pickUpCanSpawn();

            if (yPickUps > 0)
                Instantiate(pickUps[Random.Range(1,4)], new Vector3(prevBlockPosition.x + (cellSize / 2), yPickUps * cellSize + 0.92f, -0.11f), Quaternion.identity);
        }
        else if (healthSpawnPercentage >= Random.Range(0, 101))
        {
            int yHeal = 0;
            // In this branch yPickUps is still 0 and currentFloor is never negative, so
            // healthCanSpawn(currentFloor) is the call made.
            if (yPickUps <= currentFloor)
                yHeal = healthCanSpawn(currentFloor);
            else
                yHeal = healthCanSpawn(yPickUps);
            // Health only appears at least three rows above the floor.
            if( yHeal > currentFloor + 2 && yHeal < gridSizeY)
                Instantiate(pickUps[(int)PickUps.HEALTH], new Vector3(prevBlockPosition.x + 0.32f, yHeal * cellSize - 0.42f, -0.11f), Quaternion.identity);
        }
    }

    //Check if on floor or platform to place coins
    private int pickUpCanSpawn()
    {
        // Unlike ennemyCanSpawn, this returns the solid row itself, the lowest above the floor
        // with two empty cells over it.
        for (int j = currentFloor+1; j < gridSizeY; j++)
        {
            if (vSpawnerLine[j] != TerrainType.EMPTY)
            {
                if (vSpawnerLine[j + 1] == TerrainType.EMPTY && vSpawnerLine[j + 2] == TerrainType.EMPTY)
                    return j;
            }
        }

        return 0;
    }

    //Special place
    private int healthCanSpawn(int yCoin)
    {
        for (int j = currentFloor + 1; j < gridSizeY; j++)
        {
            if (j != yCoin)
            {
                if (vSpawnerLine[j] != TerrainType.EMPTY)
                {
                    if (vSpawnerLine[j + 1] == TerrainType.EMPTY && vSpawnerLine[j + 2] == TerrainType.EMPTY)
                        return j;
                }
            }
        }

        return 0;
    }

    //Generate platforms
    private void platformGen()
    {
        // Recomputed because floorGen may just have moved currentFloor.
        platMinYOffset = currentFloor + platMinYDistance;

        //Check if we need to spawn platform
        if (platMinYOffset >= platMaxYOffset) return;

        for (int j = currentFloor; j < platMaxYOffset; j++)
        {
            // A left or centre piece at j in the newest column means a platform is still open
            // there.
            if (platformStartedAtY(j))
            {
                platformBuildContinue(j);
            }
            else if(platformCanSpawn(j))
            {
                if (vSpawnerLine[j] != TerrainType.PLATFORM_GRASS_LEFT)
                    platformStartBuild(j);
            }           
        }        
    }

    //Check if platform can be spawned
    private bool platformCanSpawn(int y)
    {
        bool platformIsCloud = false;
        bool platformTop = false;
        bool platformDown = false;
        bool platformOnFloor = false;

        // platformCanSpawn needs the newest column empty at y, y+1, y+2, y-1 and y-2, the previous
        // column empty at y, and the pending line empty at y-1 and y-2, before rolling
        // platPercentage.
        if (y < platMinYOffset || y >= platMaxYOffset) return false;

        platformIsCloud = grid[y + 1, spawnOffsetX] == TerrainType.EMPTY && grid[y + 2, spawnOffsetX] == TerrainType.EMPTY;
        platformTop = grid[y, spawnOffsetX] == TerrainType.EMPTY && grid[y, spawnOffsetX-1] == TerrainType.EMPTY;
        platformDown = grid[y - 1, spawnOffsetX] == TerrainType.EMPTY && grid[y - 2, spawnOffsetX] == TerrainType.EMPTY;
        platformOnFloor = vSpawnerLine[y - 1] == TerrainType.EMPTY && vSpawnerLine[y - 2] == TerrainType.EMPTY;     

        if (platformIsCloud && platformTop && platformDown && platformOnFloor)
        {
            if (platPercentage >= Random.Range(0, 101))
                return true;
        }

        return false;           
    }

    //Check if can stop building
    private bool platformStopBuild( int y )
    {
        // True once the floor has risen enough that y lies below the minimum platform row.
        return y < platMinYOffset;
    }

    //Check if a platform was started at y
    private bool platformStartedAtY(int y)
    {
        bool platformIsCloud = false;
        bool platformIsGround = false;

        // Right-end pieces are not matched, so a finished platform is not continued.
        platformIsCloud = grid[y, spawnOffsetX] == TerrainType.CLOUD_LEFT_1 || grid[y, spawnOffsetX] == TerrainType.CLOUD_LEFT_2
            || grid[y, spawnOffsetX] == TerrainType.CLOUD_CENTER;

        platformIsGround = grid[y, spawnOffsetX] == TerrainType.PLATFORM_GRASS_LEFT || grid[y, spawnOffsetX] == TerrainType.PLATFORM_GRASS_CENTER;

        return platformIsCloud ? true : platformIsGround;
    }

    //Change platform stay length
    private void randomizePlatformStay( int y )
    {
        // Default draw is 2 to 9 because the int max is excluded.
        currentPlatformStay[y] = Random.Range(platformStayMin, platformStayMax);
    }

    //Start building platform
    private void platformStartBuild( int y )
    {
        randomizePlatformStay(y);

        if (platCloudPercentage >= Random.Range(0, 101))
        {
            // The + 1 makes CLOUD_LEFT_2 reachable, giving one of the two cloud starts.
            vSpawnerLine[y] = (TerrainType)Random.Range((int)TerrainType.CLOUD_LEFT_1, (int)TerrainType.CLOUD_LEFT_2 + 1 );
        }
        else
            vSpawnerLine[y] = TerrainType.PLATFORM_GRASS_LEFT;
    }

    //continue building platform
    private void platformBuildContinue(int y)
    {
        // Example: stay 3 gives centres at counts 1 to 3 and the end piece at count 4, so left,
        // three centres, right.
        accuPlatformStay[y]++;

        if (platformStopBuild(y))
        {
            // Pushes the counter past the length so the end piece is placed in this same call.
            accuPlatformStay[y] = currentPlatformStay[y] + 1;
        }

        //Check if cloud
        if (grid[y, spawnOffsetX] <= TerrainType.CLOUD_LEFT_2 && grid[y, spawnOffsetX] >= TerrainType.CLOUD_RIGHT)
        {
            if (accuPlatformStay[y] > currentPlatformStay[y])
            {
                accuPlatformStay[y] = 0;
                currentPlatformStay[y] = 0;

                vSpawnerLine[y] = TerrainType.CLOUD_RIGHT;
            }
            else
                vSpawnerLine[y] = TerrainType.CLOUD_CENTER;
        }
        else
        {
            if (accuPlatformStay[y] > currentPlatformStay[y])
            {
                accuPlatformStay[y] = 0;
                currentPlatformStay[y] = 0;

                vSpawnerLine[y] = TerrainType.PLATFORM_GRASS_RIGHT;
            }
            else
                vSpawnerLine[y] = TerrainType.PLATFORM_GRASS_CENTER;
        }
            
    }

    //Generate next floor
    private void floorGen()
    {
        // Checks run in priority order: pending slope halves, an open floor-less stretch, a new
        // height when not staying flat, a possible new floor-less stretch, and otherwise flat
        // floor.
        if (floorSlowDown)
        {
            vSpawnerLine[previousFloor] = TerrainType.FLOOR_DOWN_SLOW2;
            dirtFill(TerrainType.DIRT_FILL_CENTER);
            floorSlowDown = false;
            randomizeFloorStay();
        }
        else if (floorSlowUp)
        {
            vSpawnerLine[currentFloor] = TerrainType.FLOOR_UP_SLOW2;
            dirtFill(TerrainType.DIRT_FILL_CENTER);
            floorSlowUp = false;
            randomizeFloorStay();
        }     
        else if (wholeStay)
        {
            // The height may change during the stretch, so the closing FLOOR_LEFT can land on
            // another row.
            randomizeFloorUpOrDown();
            buildWhole();
        }
        else if (!floorStay && !wholeStay)
        {
            randomizeFloorUpOrDown();
            buildFloor();
            dirtFill(TerrainType.DIRT_FILL_CENTER);
        }
        else if( doStartBuildWhole())
        {
            randomizeWholeStay();
            vSpawnerLine[currentFloor] = TerrainType.FLOOR_RIGHT;
            dirtFill(TerrainType.DIRT_FILL_RIGHT);
        }
        else
        {
            buildFlatFloor();
            dirtFill(TerrainType.DIRT_FILL_CENTER);
        }
    }

    private void buildFloor()
    {
        // Nothing is placed unless the newest column is flat floor at previousFloor.
        if (grid[previousFloor, spawnOffsetX] == TerrainType.FLOOR_CENTER)
        {
            if (currentFloor > previousFloor)
            {
                if (floorSlowUpPercentage >= Random.Range(0, 101))
                {
                    vSpawnerLine[currentFloor] = TerrainType.FLOOR_UP_SLOW1;
                    floorSlowUp = true;
                }
                else
                {
                    vSpawnerLine[currentFloor] = TerrainType.FLOOR_UP_FAST;
                    randomizeFloorStay();
                }
            }
            else if (currentFloor < previousFloor)
            {
                if (floorSlowDownPercentage >= Random.Range(0, 101))
                {
                    vSpawnerLine[previousFloor] = TerrainType.FLOOR_DOWN_SLOW1;
                    floorSlowDown = true;
                }
                else
                {
                    vSpawnerLine[previousFloor] = TerrainType.FLOOR_DOWN_FAST;
                    randomizeFloorStay();
                }
            }
            else
            {
                // An unchanged height places flat floor without starting a stay, so the next
                // column rolls again.
                vSpawnerLine[currentFloor] = TerrainType.FLOOR_CENTER;
            }
        }
    }

    private void buildFlatFloor()
    {
        previousFloor = currentFloor;

        accuFloorStay++;
        // Example: currentFloorStay 5 keeps the floor flat through count 5; count 6 ends the stay
        // but still places flat floor.
        if (accuFloorStay > currentFloorStay)
        {
            floorStay = false;
            accuFloorStay = 0;
            currentFloorStay = 0;
        }
        vSpawnerLine[currentFloor] = TerrainType.FLOOR_CENTER;
    }

    private void randomizeFloorUpOrDown()
    {
        int direction = 0;

        // Int ranges exclude the max: 0 or 1 at the bottom, -1 or 0 at maxFloor, -1 to 1 between.
        if (currentFloor == 0)
        {
            direction = Random.Range(0, 2);
        }
        else if (currentFloor == maxFloor)
        {
            direction = Random.Range(-1, 1);
        }
        else
        {
            direction = Random.Range(-1, 2);
        }

        previousFloor = currentFloor;
        currentFloor += direction;
    }

    private void randomizeFloorStay()
    {
        currentFloorStay = Random.Range(floorStayMin, floorStayMax);
        floorStay = true;
    }

    private void buildWhole()
    {       
        accuWholeStay++;
        // Example: count 3 leaves two empty columns and places the closing edge on the third call.
        if (accuWholeStay >= currentWholeStay)
        {
            wholeStay = false;
            accuWholeStay = 0;
            vSpawnerLine[currentFloor] = TerrainType.FLOOR_LEFT;
            dirtFill(TerrainType.DIRT_FILL_LEFT);
        }
    }

    private void randomizeWholeStay()
    {
        currentWholeStay = Random.Range(wholeStayMin, wholeStayMax);
        wholeStay = true;
    }

    private bool doStartBuildWhole()
    {
        // An open stretch is kept; only a closed one rerolls wholePercentage.
        if( !wholeStay )
            wholeStay = wholePercentage >= Random.Range(0, 101);

        return wholeStay;
    }

    private void dirtFill(TerrainType what)
    {
        int random = 0;
        TerrainType changeDirt = what;

        if (what == TerrainType.DIRT_FILL_CENTER)
        {
            if (accuChangeDirt >= currentChangeDirt)
            {
                currentChangeDirt = Random.Range(changeDirtMin, changeDirtMax);
                // When no variant is due, random stays 0 and changeDirt equals what, so row 0 gets
                // the plain fill.
                random = Random.Range(0, currentFloor);
                // The + 1 makes CENTER5 reachable, so the variant is one of CENTER2 to CENTER5.
                changeDirt = (TerrainType)Random.Range((int)TerrainType.DIRT_FILL_CENTER2, (int)TerrainType.DIRT_FILL_CENTER5 + 1);
                accuChangeDirt = 0;
            }     
        }
        accuChangeDirt++;

        // Fills rows upward from 0 below maxFloor and stops at the first occupied cell, so dirt
        // ends under the floor tile.
        for (int j = 0; j < maxFloor; j++)
        {
            if (vSpawnerLine[j] != TerrainType.EMPTY) break;

            if (j == random)
            {
                vSpawnerLine[j] = changeDirt;
            }
            else
            {
                vSpawnerLine[j] = what;
            }                   
        }
    }

    /// <summary>
    /// Each call moves every value one step toward its limit and stops changing it there.
    /// </summary>
    public void increaseDifficulty()
    {
        //add difficulty for ennemy spawn
        if (enemySpawnPercentage < 15) enemySpawnPercentage++;

        //add difficulty for platforms
        if (platformStayMax > platformStayMin) platformStayMax--;

        if (wholePercentage < 30) wholePercentage++;

        //add difficulty for floor
        if (floorStayMax > floorStayMin) floorStayMax--;

        //add for health
        if (healthSpawnPercentage < 20) healthSpawnPercentage++;
    }
}
