/*
 * Runs a 2D arena match. It keeps one list of every Player, with the AI spawned first and the
 * human appended last. Each frame it steps movement and firing, pushes apart tanks that touch, and
 * handles deaths. Start must run before Update, since it builds the object pools, reads the level
 * table and spawns the AI; StartGame then adds the human and sets the InGame state. Each frame the
 * pools are opened with Start, filled through GetObject by ShowTanks and SetScreenObjs, then
 * closed with End. Dead AI are reused in place by RestartEnemy, while the human's death goes
 * through GameOver to a delayed restart menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Number of AI players that Start creates. It is static, so its value is shared across every
    /// GameManager.
    /// </summary>
    public static int enemyCount = 25;

    /// <summary>
    /// Half-width of the fallback spawn square in GetUniquePosition, which picks from -50 to 50 on
    /// each axis.
    /// </summary>
    private float maxValueX = 50f;
    private float maxValueY = 50f;

    public Camera         myCamera         = null;
    public Transform      playerTransform  = null;
    public Player         myPlayer         = null;
	public GameObject     aiPrefab         = null;
    public List<Player>   allPlayers       = null;
    /// <summary>
    /// Experience needed for each level, read from the levelLimits text resource in Start. This
    /// list must already exist, because Start only adds to it. LevelToScore and GameStartWithReward
    /// sum leading entries.
    /// </summary>
    public List<int>      levelLimits      = null;
    public Transform      worldCanvas      = null;
    /// <summary>
    /// One body transform per AI, in the same order as the AI entries in allPlayers. ShowTanks
    /// reads enemyObjs[i] with the allPlayers index, so the human must stay after every AI in that
    /// list.
    /// </summary>
    public List<Transform>enemyObjs        = null;

    public static GameManager instance      = null;
    /// <summary>
    /// Visible rectangle plus a margin. It is reset around the map centre in Start and follows the
    /// camera target in CameraUpdate. The pools use it to limit static-object work, and
    /// SetScreenObjs and ShowTanks use it to choose what to draw.
    /// </summary>
    public float minXForCamera              = 25f;
    public float maxXForCamera              = 25f;
    public float minYForCamera              = 25f;
    public float maxYForCamera              = 25f;

    public GameObject bulletPrefab          = null;
    public GameObject trianglePrefab        = null;
    public GameObject squarePrefab          = null;
    public GameObject hexagonPrefab         = null;

    public HealthBar liveBarPrefab          = null;
    public NameScore nameScorePrefab        = null;

    public List<Transform> weaponPrefabs    = null;

    PoolContainer bulletsObjs;
    PoolContainer trianglesObjs;
    PoolContainer squaresObjs;
    PoolContainer hexagonsObjs;

    HealthContainer liveBarObjs;
    NameScoreContainer nameObjs;
    public WeaponsContainer[] weaponsObjs;
    /// <summary>
    /// Map cells that fall inside the camera rectangle. It is rebuilt on every SetScreenObjs call.
    /// </summary>
    List<List<StaticEnemy>> screenObjects;

	private nameScript names;
    private TextAsset levelLimitsAsset;
    public string[] limitsArray;

    public GameState gameState = GameState.MainMenu;
    LeaderboardPanel leaderPanel = null;


    public Text scoreText = null;


// camera
    private Player camTarget;

    /// <summary>
    /// Counts calls to StartGame. Only the first call triggers the ad controller's game-start hook.
    /// </summary>
    private int playCount = 0;

//firstPlay
    bool firstStarted = false;
//joystics
    public MoveJoystick moveJoystic = null;
    public FireJoystick rotateJoystic = null;
    void Awake()
    {
        // Awake runs before any Start, so other scripts can use instance from their own Start.
        Application.targetFrameRate = 60;
        instance = this;
        gameState = GameState.MainMenu;
    }

    void Start()
	{
        firstStarted = false;

        playCount = 0;

        bulletsObjs = new PoolContainer(bulletPrefab, 200, 100);
        trianglesObjs = new PoolContainer(trianglePrefab, 100, 50);
        squaresObjs = new PoolContainer(squarePrefab, 100, 50);
        hexagonsObjs = new PoolContainer(hexagonPrefab, 100, 50);
        liveBarObjs = new HealthContainer(liveBarPrefab, 100, 50);
        nameObjs = new NameScoreContainer(nameScorePrefab, 60, 30, worldCanvas);

        // One weapon pool per prefab. Pools are picked by (int)gunType, so the prefab order must
        // follow the GunTypes order.
        weaponsObjs = new WeaponsContainer[weaponPrefabs.Count];
        for (int i = 0; i < weaponPrefabs.Count; i++)
        {
            weaponsObjs[i] = new WeaponsContainer(weaponPrefabs[i], 4, 2);
        }

        screenObjects = new List<List<StaticEnemy>>();

        // Every line of the resource, including any empty line after a final newline, must parse
        // as an int. Otherwise int.Parse throws and the rest of Start is skipped.
        levelLimitsAsset = Resources.Load("levelLimits") as TextAsset;
        limitsArray = levelLimitsAsset.text.Split('\n');

        for (int i = 0; i < limitsArray.Length; i++)
        {
            levelLimits.Add(int.Parse(limitsArray[i]));
        }
        
		names = this.GetComponent<nameScript>();
		// Both lists are created here, just before SpawnAI fills them, which keeps their indices
		// aligned.
		enemyObjs = new List<Transform>();
		allPlayers = new List<Player>();
        
		for (int i = 0; i < enemyCount; i++)
        {
			SpawnAI();
        }


        leaderPanel = this.GetComponent<LeaderboardPanel>();

        // Same formula as CameraUpdate, centred on (25, 25) because no camera target exists yet.
        // With aspect 1.78, 3 × 1.78 = 5.34, so x runs from 17.66 to 32.34 and y from 20 to 30.
        int appearSize = 3;
        minXForCamera = 25f - appearSize * myCamera.aspect - 2f;
        maxXForCamera = 25f + appearSize * myCamera.aspect + 2f;
        minYForCamera = 25 - appearSize - 2;
        maxYForCamera = 25 + appearSize + 2;
    }
    
    void Update()
	{
        if (gameState == GameState.InGame)
        {
            // The human moves only while InGame. The AI loop further down runs in every state, so
            // the arena stays active behind the menus.
            myPlayer.MyUpdate();

            CameraUpdate();
        }

        // Visits each unordered pair once, with j always after i.
        for (int i = 0; i < allPlayers.Count - 1; i++)
        {
            for (int j = i + 1; j < allPlayers.Count; j++)
            {
                if (i != j)
                {
                   

                    Player p1 = allPlayers[i];
                    Player p2 = allPlayers[j];

                    // Two living tanks collide when their squared distance is below 0.1, which is
                    // a distance of about 0.32.
                    if ((p1.Position - allPlayers[j].Position).sqrMagnitude < (0.1f) && p1.myStats.live >0f && p2.myStats.live >0f)
                    {
                        Vector2 dir = (p2.Position - p1.Position).normalized;

                        // The push grows with both speeds. Move vectors of length 2 and 1 give (2
                        // + 1) × 1.5 + 3 = 7.5, applied to each tank in opposite directions along
                        // the line between them.
                        float mag = (p2.MoveVector.magnitude + p1.MoveVector.magnitude) * 1.5f + 3f;

                        p1.AddToMoveVector(-dir * mag);

                        p2.AddToMoveVector(dir * mag);

                        // LastHitID is read in the death pass below to find which tank to release
                        // from targeting.
                        p1.LastHitID = p2.OwnerID;
                        p2.LastHitID = p1.OwnerID;
                        if(p1.myStats.live <= 0f)
                        {
                            p2.myStats.AddExp(p1.myStats.level * 80);
                        }

                        if(p2.myStats.live <= 0f)
                        {
                            p1.myStats.AddExp(p2.myStats.level * 80);
                        }
                    }
                }
            }
        }

        // Player-versus-shape hits, shape-versus-shape hits inside the camera rectangle, and
        // bullet movement are all handled by PoolManager before anyone fires this frame.
        PoolManager.instance.UpdatePlayerAndStaticInteraction(allPlayers);
        PoolManager.instance.UpdateStaticToStaticInteraction(minXForCamera, maxXForCamera, minYForCamera, maxYForCamera);
        PoolManager.instance.UpdateBullets();

        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player player = allPlayers[i];
            if (!player.IsPlayer())
            {
                player.MyUpdate();
            }

            // Fire requests are one-shot: the flag is cleared once the bullet is spawned.
            if (player.TrySpawningBullet)
            {
                PoolManager.instance.SpawnBullet(player, player.myStats.gunType);
                player.TrySpawningBullet = false;
            }
        }

        // Death pass. A dead AI keeps its slot and is reinitialised, while a dead human is taken
        // out of allPlayers by GameOver.
        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player p = allPlayers[i];
            if (p.myStats.live <= 0 )
            {
                if (p.IsPlayer())
                {
                    // Outside InGame the human's death has already been handled, so this frame's
                    // death pass ends here.
                    if(gameState != GameState.InGame) break;

                    playerTransform.gameObject.SetActive(false);
                    Player lastTarget = GetPlayerWithID(myPlayer.LastHitID);
                    if(lastTarget != null && lastTarget.target != null && lastTarget.OwnerID == myPlayer.LastHitID)
                    {
                        lastTarget.target = null;
                    }

                    // Every tank that was targeting the human drops it, so no AI keeps chasing a
                    // body that is no longer in play.
                    for (int j = 0; j < allPlayers.Count; j++)
                    {
                        Player pl2 = allPlayers[j];

                        if(p != pl2 && pl2.target != null && pl2.target == p)
                        {
                            pl2.target = null;
                        }
                    }
                    GameOver();
                }
                else
                {
                    // The killer stops targeting this AI only if its target is this AI's owner.
                    // The same Player object is then respawned with a new position, name and gun.
                    Player lastTarget = GetPlayerWithID(allPlayers[i].LastHitID);
                    if(lastTarget != null && lastTarget.target != null && lastTarget.target.OwnerID == allPlayers[i].OwnerID)
                    {
                        lastTarget.target = null;
                    }
                    RestartEnemy(allPlayers[i]);
                }
            }
        }

        // Opens every pool for this frame. ShowTanks and SetScreenObjs then take objects through
        // GetObject, and each pool is closed by End.
        bulletsObjs.Start();
        trianglesObjs.Start();
        squaresObjs.Start();
        hexagonsObjs.Start();
        liveBarObjs.Start();
        nameObjs.Start();
        for (int i = 0; i < weaponsObjs.Length; i++)
        {
            weaponsObjs[i].Start();
        }

        // ShowTanks must run before SetScreenObjs, because it draws health bars from liveBarObjs
        // and that pool is only closed at the end of SetScreenObjs.
        ShowTanks();
        SetScreenObjs(minXForCamera, maxXForCamera, minYForCamera, maxYForCamera);
        leaderPanel.MyUpdate();
    }

    /// <summary>
    /// Places the human's body and then every living AI body. The health bar, name label and gun
    /// are drawn for the human, and for AI only inside the camera rectangle. It closes the name and
    /// weapon pools, but leaves the health-bar pool open for SetObj.
    /// </summary>
    private void ShowTanks()
    {
        if (gameState == GameState.InGame && !myPlayer.isDead)
        {
            playerTransform.position = myPlayer.Position;
            playerTransform.eulerAngles = new Vector3(0f, 0f, myPlayer.ForwardAngle);

            // Health bars appear only on damaged tanks. The ratio is live / maxLive.
            if (myPlayer.myStats.live != myPlayer.myStats.maxLive)
            {
                HealthBar meter = liveBarObjs.GetObject();
                meter.transform.position = myPlayer.Position - new Vector2(0.168f, 0.372f);
                meter.SetRatio(myPlayer.myStats.live / myPlayer.myStats.maxLive);
            }

            NameScore ns = nameObjs.GetObject();
            ns.transform.position = myPlayer.Position;
            ns.SetName(myPlayer.Name);
            scoreText.text = myPlayer.myStats.totalExp.ToString();

            Transform gun = weaponsObjs[(int)myPlayer.myStats.gunType].GetObject();
            gun.position = myPlayer.Position;
            gun.localEulerAngles = new Vector3(0f, 0f, myPlayer.ForwardAngle);
        }

        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player p = allPlayers[i];
            if (!p.IsPlayer() && !p.isDead)
            {
                // AI bodies are moved even off screen; only their labels, bars and guns are
                // skipped there.
                enemyObjs[i].position = p.Position;
                enemyObjs[i].localEulerAngles = new Vector3(0f, 0f, p.ForwardAngle);

                // The test is open at the minimum and closed at the maximum on both axes.
                if (p.Position.x > minXForCamera && p.Position.x <= maxXForCamera && p.Position.y > minYForCamera && p.Position.y <= maxYForCamera)
                {
                    if (p.myStats.live != p.myStats.maxLive)
                    {
                        HealthBar meter = liveBarObjs.GetObject();
                        meter.transform.position = p.Position - new Vector2(0.168f, 0.372f);
                        meter.SetRatio(p.myStats.live / p.myStats.maxLive);
                    }

                    NameScore ns = nameObjs.GetObject();
                    ns.transform.position = p.Position;
                    ns.SetName(p.Name);
                    Transform gun = weaponsObjs[(int)p.myStats.gunType].GetObject();
                    gun.position = p.Position;
                    gun.localEulerAngles = new Vector3(0f, 0f, p.ForwardAngle);
                }

            }
        }

        nameObjs.End();
        for (int i = 0; i < weaponsObjs.Length; i++)
        {
            weaponsObjs[i].End();
        }
    }



    /// <summary>
    /// Linear scan that returns the first player with a matching OwnerID, or null if none matches.
    /// </summary>
    public Player GetPlayerWithID(int id)
    {
        for (int i = 0; i < allPlayers.Count; i++)
        {
            if (allPlayers[i].OwnerID == id) return allPlayers[i];
        }

        return null;
    }

	/// <summary>
	/// Builds one AI: a spawn point spaced from existing players, a starting gun tier, and a body
	/// parked at (-100, -100) until ShowTanks first moves it. Adding to enemyObjs and allPlayers
	/// together keeps their indices aligned.
	/// </summary>
	private void SpawnAI()
	{
		PlayerController enemy = new PlayerController();

        enemy.Position = GetUniquePosition();

        ChooseEnemyPlayerGunType(enemy);

		var enemyGo = Instantiate(aiPrefab, new Vector3(-100, -100), Quaternion.identity);
		enemyObjs.Add(enemyGo.transform);

		enemy.Name = names.getRandomName(false);
        allPlayers.Add(enemy);
	}

    /// <summary>
    /// Reuses a dead AI's Player object. The gun tier depends on the human's level; Random.Range
    /// with int bounds excludes the upper bound, so Range(1, 3) gives 1 or 2.
    /// </summary>
    private void RestartEnemy(Player enemyAI)
    {
        enemyAI.Position = GetUniquePosition();//choose living position

        enemyAI.Name = names.getRandomName(false);

        if(myPlayer != null){
            enemyAI.IncreaseEnemyType(myPlayer.myStats.level);
        }
       
        if (gameState == GameState.InGame)
        {
            // Below the tier-2 level: rnd runs from 0 to 99, so 65 values give tier 1 and 35 give
            // tier 2.
            if (myPlayer.myStats.level < Items.LevelToUpgrede2tile)
            {
                int rnd =  UnityEngine.Random.Range(0, 100);
                if (rnd < 65)
                {
                    ChooseGun(1, enemyAI);
                }
                else
                {
                    ChooseGun(2, enemyAI);
                }

            }
            else if (myPlayer.myStats.level < Items.LevelToUpgrede3tile - 5)
            {
                ChooseGun(UnityEngine.Random.Range(1, 3), enemyAI);

            }
            else if (myPlayer.myStats.level < Items.LevelToUpgrede3tile)
            {
                ChooseGun(UnityEngine.Random.Range(1, 4), enemyAI);

            }
            else if (myPlayer.myStats.level < Items.LevelToUpgrede4tile)
            {

                int rnd = UnityEngine.Random.Range(0, 100);
                if (rnd < 70)
                {
                    ChooseGun(UnityEngine.Random.Range(1, 4), enemyAI);
                }
                else
                {
                    ChooseGun(UnityEngine.Random.Range(1, 5), enemyAI);
                }

            }
            else if (myPlayer.myStats.level < Items.LevelToUpgrede4tile + 5)
            {
                ChooseGun(UnityEngine.Random.Range(1, 5), enemyAI);

            }
            else if (myPlayer.myStats.level < Items.LevelToUpgrede5tile)
            {

                int rnd = UnityEngine.Random.Range(0, 100);
                if (rnd < 90)
                {
                    ChooseGun(UnityEngine.Random.Range(1, 5), enemyAI);
                }
                else
                {
                    ChooseGun(UnityEngine.Random.Range(1, 6), enemyAI);
                }
            }
            else if (myPlayer.myStats.level < Items.LevelToUpgrede6tile)
            {
                int rnd = UnityEngine.Random.Range(0, 100);
                if (rnd < 50)
                {
                    ChooseGun(UnityEngine.Random.Range(2, 5), enemyAI);
                }
                else
                {
                    ChooseGun(UnityEngine.Random.Range(1, 6), enemyAI);
                }
            }
            else if (myPlayer.myStats.level < 95)
            {
                int rnd = UnityEngine.Random.Range(0, 100);
                if (rnd < 60)
                {
                    ChooseGun(UnityEngine.Random.Range(1, 6), enemyAI);
                }
                else
                {
                    ChooseGun(UnityEngine.Random.Range(1, 7), enemyAI);
                }
            }
            else
            {
                // Top band: 20 % pick from tiers 3 to 5 and 80 % from tiers 2 to 6.
                int rnd = UnityEngine.Random.Range(0, 100);
                if (rnd < 20)
                {
                    ChooseGun(UnityEngine.Random.Range(3, 6), enemyAI);
                }
                else
                {
                    ChooseGun(UnityEngine.Random.Range(2, 7), enemyAI);
                }
            }

        }
        else //before game start
        {
            // Before the game starts, RestartEnemy picks only tier 1 or 2, whatever the human's
            // level.
            ChooseGun(UnityEngine.Random.Range(1, 3), enemyAI); // 1-2
        }
    }

    /// <summary>
    /// Tries up to 2500 random points in [1, 49] on each axis. It rejects any point closer than 6
    /// units (squared distance 36) to a player in allPlayers, which includes a respawning AI's old
    /// position. If every try fails, it returns an unchecked point in the ±50 square.
    /// </summary>
    public Vector2 GetUniquePosition()
    {
        for (int i = 0; i < 2500; i++)
        {
            bool isValid = true;

            Vector2 candidate;
            candidate.x = UnityEngine.Random.Range(1f, 49f);
            candidate.y = UnityEngine.Random.Range(1f, 49f);
            for (int j = allPlayers.Count - 1; j >= 0; j--)
            {
                if ((allPlayers[j].Position - candidate).sqrMagnitude < (6f * 6f))
                {
                    isValid = false;
                    break;
                }
            }

            if (isValid)
            {
                return candidate;
            }
        }

        return new Vector2(UnityEngine.Random.Range(-maxValueX, maxValueX), UnityEngine.Random.Range(-maxValueY, maxValueY));
    }

    /// <summary>
    /// Total experience needed to reach a level: the sum of the first level − 1 limits, clamped to
    /// the list's length. Level 3 gives levelLimits[0] + levelLimits[1], and level 1 or below gives
    /// 0.
    /// </summary>
    public int LevelToScore(int _level)
    {
        int score = 0;
        int levelCount = Mathf.Clamp(_level - 1, 0, levelLimits.Count);

        for (int i = 0; i < levelCount; i++)
        {
            score += levelLimits[i];
        }

        return score;
    }

    /// <summary>
    /// Needs camTarget, which StartGame sets. The camera sits 10 units back on z. The rectangle
    /// spans 3 × aspect horizontally and 3 vertically on each side, plus a margin of 2.
    /// </summary>
    void CameraUpdate()
	{
        myCamera.transform.position = (Vector3)camTarget.Position + new Vector3(0f, 0f, -10f);
        int appearSize = 3;
        minXForCamera = camTarget.Position.x - appearSize * myCamera.aspect - 2f;
        maxXForCamera = camTarget.Position.x + appearSize * myCamera.aspect + 2f;
        minYForCamera = camTarget.Position.y - appearSize - 2f;
        maxYForCamera = camTarget.Position.y + appearSize + 2f;
    }

    #region game start and over

    /// <summary>
    /// Runs only once per session, because firstStarted is never cleared here; later rounds go
    /// through ReStartGame. It creates the human, which is added after all AI, and makes it the
    /// camera target.
    /// </summary>
    public void StartGame()
    {
        if (firstStarted) return;

        firstStarted = true;

        myPlayer = new PlayerControl();

        myPlayer.Position = ChoosePlayerPosition();
        myPlayer.SetPlayerStartValues();

        allPlayers.Add(myPlayer);

        camTarget = myPlayer;

        GuiControl.instance.SetUpMenuOnStart(false);

        if (GuiControl.instance.playerNameTxt != null)
        {
            GuiControl.instance.playerNameTxt.text = GuiControl.instance.nameInputField.text;
        }

        // The name typed in the menu is stored in Items.lastUsedName and becomes the player's
        // name.
        Items.lastUsedName = GuiControl.instance.nameInputField.text;
        myPlayer.Name = Items.lastUsedName;

        gameState = GameState.InGame;
        playCount += 1;

        if (playCount == 1) //If the app is played for the first time.
        {
            adController.current.onGameStart();
        }
        
    }

    /// <summary>
    /// Starts a later round by reusing the same human object. It rolls new AI guns, picks a new
    /// start point and level values, and appends the human to allPlayers again. GameOver removed it
    /// there, and appending keeps it after every AI.
    /// </summary>
    public void ReStartGame()
	{
        RedesignEnemies();

        myPlayer.Position = ChoosePlayerPosition();
        myPlayer.SetPlayerStartValues();

        playerTransform.gameObject.SetActive(true);

        GuiControl.instance.SetUpMenuOnReplay(false);
        gameState = GameState.InGame;

        allPlayers.Add(myPlayer);
    }

    private void RedesignEnemies()
	{
        for (int i = 0; i < allPlayers.Count; i++)
        {
            if(!allPlayers[i].IsPlayer())
            {
                ChooseEnemyPlayerGunType(allPlayers[i]);
            }
        }
	}

    /// <summary>
    /// Picks a start point in [10, 40] on each axis without checking spacing. Every AI within 9
    /// units on x or within 7 units on y of that point has its targeting restarted with that point.
    /// </summary>
    private Vector2 ChoosePlayerPosition()
	{
        float randomPosX = UnityEngine.Random.Range(10f, 40f);
        float randomPosY = UnityEngine.Random.Range(10f, 40f);

        for (int i = 0; i < allPlayers.Count; i++)
        {
            Vector2 enePos = allPlayers[i].Position;
            if (!allPlayers[i].IsPlayer())
            {
                if( ((randomPosX - 9f) < enePos.x && (randomPosX + 9f) > enePos.x) || ((randomPosY-7f) < enePos.y && (randomPosY+7f) > enePos.y))
                {
                    allPlayers[i].RestartEnemyTargeting(new Vector2(randomPosX, randomPosY));
                }
            }
        }

        return new Vector2(randomPosX, randomPosY);

    }

    /// <summary>
    /// Restarts, then gives the human the total of the first nine level limits, which equals
    /// LevelToScore(10). It adds a random extra from 0 up to half of levelLimits[10], exclusive, so
    /// the list needs at least eleven entries.
    /// </summary>
    public void GameStartWithReward()
    {
        ReStartGame();

        int levelReward = 9;
        int scoreReward = 0;
        for (int i = 0; i < levelReward; i++)
        {
            scoreReward += levelLimits[i];
        }

        scoreReward += (UnityEngine.Random.Range(0, levelLimits[levelReward + 1]/2));

        myPlayer.EarnExp(scoreReward);

    }


    /// <summary>
    /// Takes the human out of allPlayers, so the AI loops and collisions skip it, and submits
    /// totalExp as a score. The restart menu opens two seconds later; Invoke finds OpenRestartMenu
    /// by its name string.
    /// </summary>
    public void GameOver()
	{
        gameState = GameState.GameOver;
        allPlayers.Remove(myPlayer);

        GameServicesController.PostScoreToLeaderboard(myPlayer.myStats.totalExp);
        moveJoystic.Reset();
        rotateJoystic.Reset();

        GuiControl.instance.CloseAllInGameUI();

        Invoke("OpenRestartMenu", 2f);
    }

    private void OpenRestartMenu()
    {
        GuiControl.instance.SetUpMenuOnReplay(true);
        adController.current.showAd();

        OpenController.instance.GameOver();
    }
    #endregion

    /// <summary>
    /// Starting tier for a new or redesigned AI: rnd 0–44 gives tier 1 (45 %), 45–84 gives tier 2
    /// (40 %), and 85–99 gives tier 3 (15 %).
    /// </summary>
    public void ChooseEnemyPlayerGunType(Player newEnemy)
    {
        int rnd = UnityEngine.Random.Range(0, 100);
        if (rnd < 45)
        {
            ChooseGun(1, newEnemy);

        }
        else if (rnd < 85)
        {
            ChooseGun(2, newEnemy);
        }
        else if (rnd < 100)
        {
            ChooseGun(3, newEnemy);
        }
        else
        {
            ChooseGun(UnityEngine.Random.Range(1, 4), newEnemy);
        }
    }

    /// <summary>
    /// Resets the stats, then picks one gun type from the tier at random. Each case sets a level in
    /// that tier's window and sets totalExp to LevelToScore(level), so experience matches the
    /// level; RandomUpgrade comes last. A tileCount outside 1–7 leaves the stats reset only. Case 7
    /// sets the level two below the human's, which needs myPlayer.
    /// </summary>
    private void ChooseGun(int tileCount, Player newEnemy) //player level - 2
    {
        newEnemy.myStats.ResetPlayerStats();

        int rnd = 0;
        switch (tileCount)
        {
            case 7:
                rnd = UnityEngine.Random.Range(0, 4);
                switch (rnd)
                {
                    case 0:
                        newEnemy.myStats.ChanegGunType(GunTypes.six4fan2fan);
                        break;
                    case 1:
                        newEnemy.myStats.ChanegGunType(GunTypes.six4same2same);
                        break;
                    case 2:
                        newEnemy.myStats.ChanegGunType(GunTypes.six5fan1);
                        break;
                    case 3:
                        newEnemy.myStats.ChanegGunType(GunTypes.sixThreeEqual);
                        break;
                }


                newEnemy.myStats.level = myPlayer.myStats.level - 2;
                newEnemy.myStats.totalExp = LevelToScore(newEnemy.myStats.level);

                newEnemy.myStats.RandomUpgrade();

                break;
            case 6:
                rnd = UnityEngine.Random.Range(0, 4);
                switch (rnd)
                {
                    case 0:
                        newEnemy.myStats.ChanegGunType(GunTypes.six4fan2fan);
                        break;
                    case 1:
                        newEnemy.myStats.ChanegGunType(GunTypes.six4same2same);
                        break;
                    case 2:
                        newEnemy.myStats.ChanegGunType(GunTypes.six5fan1);
                        break;
                    case 3:
                        newEnemy.myStats.ChanegGunType(GunTypes.sixThreeEqual);
                        break;
                }

                // Once the human is more than five levels past the tier-6 level, the AI level
                // falls between that level and the human's level minus 2. The upper bound is
                // exclusive.
                if (myPlayer != null && !myPlayer.isDead &&  myPlayer.myStats.level > Items.LevelToUpgrede6tile + 5)
                {
                    newEnemy.myStats.level = UnityEngine.Random.Range(Items.LevelToUpgrede6tile, myPlayer.myStats.level-1);
                }
                else
                {
                    newEnemy.myStats.level = UnityEngine.Random.Range(Items.LevelToUpgrede6tile, Items.LevelToUpgrede6tile + 5);
                }

                newEnemy.myStats.totalExp = LevelToScore(newEnemy.myStats.level);

                newEnemy.myStats.RandomUpgrade();

                break;
            case 5:
                rnd = UnityEngine.Random.Range(0, 4);
                switch (rnd)
                {
                    case 0:
                        newEnemy.myStats.ChanegGunType(GunTypes.five2same3equal);
                        break;
                    case 1:
                        newEnemy.myStats.ChanegGunType(GunTypes.five3fan2fan);
                        break;
                    case 2:
                        newEnemy.myStats.ChanegGunType(GunTypes.five3same2same);
                        break;
                    case 3:
                        newEnemy.myStats.ChanegGunType(GunTypes.five4fun1);
                        break;

                }
                if (myPlayer != null && !myPlayer.isDead && myPlayer.myStats.level > Items.LevelToUpgrede5tile + 5)
                {
                    // The level is clamped into the tier window. For example, with tier levels 20
                    // and 30 and a human at 40, a raw roll of 35 is clamped to 30.
                    newEnemy.myStats.level = Mathf.Clamp(UnityEngine.Random.Range(Items.LevelToUpgrede5tile, myPlayer.myStats.level), Items.LevelToUpgrede5tile, Items.LevelToUpgrede6tile);
                }
                else
                {
                    newEnemy.myStats.level = UnityEngine.Random.Range(Items.LevelToUpgrede5tile, Items.LevelToUpgrede5tile + 5);
                }

                newEnemy.myStats.totalExp = LevelToScore(newEnemy.myStats.level);

                newEnemy.myStats.RandomUpgrade();

                break;
            case 4:
                rnd = UnityEngine.Random.Range(0, 3);
                switch (rnd)
                {
                    case 0:
                        newEnemy.myStats.ChanegGunType(GunTypes.fourthreeOne);
                        break;
                    case 1:
                        newEnemy.myStats.ChanegGunType(GunTypes.fourTileGun);
                        break;
                    case 2:
                        newEnemy.myStats.ChanegGunType(GunTypes.fourTwoTwo);
                        break;
                }

                if (myPlayer != null && !myPlayer.isDead && myPlayer.myStats.level > Items.LevelToUpgrede4tile + 5)
                {
                    newEnemy.myStats.level = Mathf.Clamp(UnityEngine.Random.Range(Items.LevelToUpgrede4tile, myPlayer.myStats.level), Items.LevelToUpgrede4tile, Items.LevelToUpgrede5tile);
                }
                else
                {

                    newEnemy.myStats.level = UnityEngine.Random.Range(Items.LevelToUpgrede4tile, Items.LevelToUpgrede4tile + 5);

                }

                newEnemy.myStats.totalExp = LevelToScore(newEnemy.myStats.level);

                newEnemy.myStats.RandomUpgrade();


                break;
            case 3:
                rnd = UnityEngine.Random.Range(0, 3);
                switch (rnd)
                {
                    case 0:
                        newEnemy.myStats.ChanegGunType(GunTypes.tripleOneSide);
                        break;
                    case 1:
                        newEnemy.myStats.ChanegGunType(GunTypes.tripleEqualAngle);
                        break;
                    case 2:
                        newEnemy.myStats.ChanegGunType(GunTypes.tripleTwoOne);
                        break;
                }
                // Tier 3 uses a margin of seven levels, where the other tiers use five.
                if (myPlayer != null && !myPlayer.isDead && myPlayer.myStats.level > Items.LevelToUpgrede3tile + 7)
                {
                    newEnemy.myStats.level = Mathf.Clamp(UnityEngine.Random.Range(Items.LevelToUpgrede3tile, myPlayer.myStats.level), Items.LevelToUpgrede3tile, Items.LevelToUpgrede4tile);
                }
                else
                {
                    newEnemy.myStats.level = UnityEngine.Random.Range(Items.LevelToUpgrede3tile, Items.LevelToUpgrede3tile + 7);

                }

                newEnemy.myStats.totalExp = LevelToScore(newEnemy.myStats.level);

                newEnemy.myStats.RandomUpgrade();



                break;
            case 2:
                rnd = UnityEngine.Random.Range(0, 4);
                switch (rnd)
                {
                    case 0:
                        newEnemy.myStats.ChanegGunType(GunTypes.largeFrontGun);
                        break;
                    case 1:
                        newEnemy.myStats.ChanegGunType(GunTypes.cifteGr1);
                        break;
                    case 2:
                        newEnemy.myStats.ChanegGunType(GunTypes.longThinGun);
                        break;
                    case 3:
                        newEnemy.myStats.ChanegGunType(GunTypes.twoTileGun);
                        break;
                }

                if (myPlayer != null && !myPlayer.isDead && myPlayer.myStats.level > Items.LevelToUpgrede2tile + 5)
                {
                    newEnemy.myStats.level = Mathf.Clamp(UnityEngine.Random.Range(Items.LevelToUpgrede2tile, myPlayer.myStats.level), Items.LevelToUpgrede2tile, Items.LevelToUpgrede3tile);
                }
                else
                {
                    newEnemy.myStats.level = UnityEngine.Random.Range(Items.LevelToUpgrede2tile, Items.LevelToUpgrede2tile + 5);
                }

                newEnemy.myStats.totalExp = LevelToScore(newEnemy.myStats.level);


                newEnemy.myStats.RandomUpgrade();

                break;
            case 1:
                newEnemy.myStats.ChanegGunType(GunTypes.defaultGun);
                // A human above level 6 makes tier-1 AI roll between 1 and its level minus 1,
                // capped at the tier-2 level. Otherwise they roll 1 to 5.
                if (myPlayer != null && !myPlayer.isDead && myPlayer.myStats.level > 6)
                {
                    newEnemy.myStats.level = Mathf.Clamp(UnityEngine.Random.Range(1, myPlayer.myStats.level), 1, Items.LevelToUpgrede2tile);
                }
                else
                {
                    newEnemy.myStats.level = UnityEngine.Random.Range(1, 6);
                }

                newEnemy.myStats.totalExp = LevelToScore(newEnemy.myStats.level);

                newEnemy.myStats.RandomUpgrade();

                break;

            default:
                break;
        }
    }





    /// <summary>
    /// Converts the camera rectangle to whole map cells in 0–49. The map is a 50 × 50 row-major
    /// grid, with cell (x, y) at y × 50 + x. With x from 17.66 to 32.34 and y from 20 to 30, that
    /// covers 16 × 11 = 176 cells, and every static object in them is drawn.
    /// </summary>
    public void SetScreenObjs(float _minX, float _maxX, float _minY, float _maxY)
    {
        int minX = (int)Mathf.Clamp(_minX, 0, 49);
        int maxX = (int)Mathf.Clamp(_maxX, 0, 49);
        int minY = (int)Mathf.Clamp(_minY, 0, 49);
        int maxY = (int)Mathf.Clamp(_maxY, 0, 49);
        screenObjects.Clear();
        for (int i = minX; i <= maxX; i++)
        {
            for (int j = minY; j <= maxY; j++)
            {
                screenObjects.Add(PoolManager.instance.map[j * 50 + i]);
            }
        }
        for (int i = 0; i < screenObjects.Count; i++)
        {
            List<StaticEnemy> tempSt = screenObjects[i];
            for (int j = 0; j < tempSt.Count; j++)
            {
                SetObj(tempSt[j]);
            }
        }
        // The shape, bullet and health-bar pools close only after every SetObj call this frame.
        bulletsObjs.End();
        trianglesObjs.End();
        squaresObjs.End();
        hexagonsObjs.End();
        liveBarObjs.End();
    }

    /// <summary>
    /// Draws one map object from the pool for its type. A bullet is scaled to its owner's bullet
    /// size × 1.2. Any type other than bullet, triangle or square uses the hexagon pool.
    /// </summary>
    private void SetObj(StaticEnemy se)
    {
        GameObject gameObj;
        int maxLive = 0;
        Vector3 barOffset = Vector3.zero;

        if (se.type == StaticEnemyType.Bullet)
        {
            gameObj = bulletsObjs.GetObject();
            gameObj.transform.localScale = new Vector3(1.2f, 1.2f, 1f) * se.player.myStats.bulletObj.bulletSize;
        }
        else
        {
            switch (se.type)
            {
                case StaticEnemyType.Triangle:
                    gameObj = trianglesObjs.GetObject();
                    maxLive = Items.TriangeMaxHeath;
                    barOffset = new Vector3(0.167f, 0.233f);
                    break;
                case StaticEnemyType.Square:
                    gameObj = squaresObjs.GetObject();
                    maxLive = Items.SquareMaxHeath;
                    barOffset = new Vector3(0.171f, 0.193f);
                    break;
                default:
                    gameObj = hexagonsObjs.GetObject();
                    maxLive = Items.HexagonMaxHeath;
                    barOffset = new Vector3(0.168f, 0.372f);
                    break;
            }
        }

        // Shapes show a health bar only when damaged. The offset is per shape, so the bar sits at
        // a matching spot under each one.
        if(se.type != StaticEnemyType.Bullet && se.health != maxLive)
        {
            HealthBar meter = liveBarObjs.GetObject();
            meter.transform.position = new Vector3(se.x, se.y)-barOffset;
            meter.SetRatio(se.health / maxLive);
        }

        gameObj.transform.position = new Vector3(se.x, se.y);
    }
}
