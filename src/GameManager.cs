/*
 * Plays one level on a square grid: LoadLevel rebuilds the board from a level file on pooled block
 * objects, and Update turns the pointer into drags of slidable tiles and in-place taps that turn
 * rotatable ones. Swap exchanges two tiles' blocks and objects, counts the move and can ask
 * CheckRollTheBall whether home now joins the destination; a whole path sets the ball rolling. In
 * MOVING mode the ball sets off by itself and OnRollToNextBlockComplete picks each next tile or a
 * loss. The rolling flag blocks input from a roll, a loss or a win until the next LoadLevel, and
 * OnCompleteLevel saves stars and unlocks, then shows the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a level: builds the board from the level file, takes the player's slides and taps, finds the path from
/// home to destination, rolls the ball and scores the result. Board x is the column (0 at the left), y the row
/// (0 at the top); world y falls as y grows.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManager to wake is the one every caller reaches.
    /// </summary>
    static GameManager m_Instance;
    public static GameManager Instance { get => m_Instance; }

    public PackType packType;
    public int pack = 1;
    public int level = 1;
    public bool isChallenge;

    /// <summary>
    /// World units per cell; positions, hit tests and the tap threshold all scale with it.
    /// </summary>
    public float tileSize = 1f;
    public float blendOffset = 0.2f;
    /// <summary>
    /// The pointer's offset from where the press began, reset to zero on each press.
    /// </summary>
    public Vector3 touchOffset;

    public Tile[,] board;
    public int boardWidth;
    public int boardHeight;

    public Sprite[] blockSprites;
    public Sprite[] blockHomeSprite;
    public Sprite[] blockDestinationSprite;
    public Sprite[] blockLockedSprite;

    public Transform boardRoot;
    public Ball ball;
    public GameObject buttonHint;
    public Tutorial tutorial;

    public int moves;
    /// <summary>
    /// The level's shuffle count; Rating compares the move count against it.
    /// </summary>
    int target;
    /// <summary>
    /// Stars picked up this level; in STAR mode this count is the score.
    /// </summary>
    int starEaten;
    /// <summary>
    /// While true, Update ignores the board; only LoadLevel clears it.
    /// </summary>
    bool rolling;
    bool movingStarted;
    BlockGO selected;
    Vector3 pressPos;
    /// <summary>
    /// Set from outside through SetLastMoveObject; in MOVING mode the next tile is looked up from
    /// its cell.
    /// </summary>
    BlockGO lastMoveObject;

    private void Awake()
    {
        m_Instance = this;
    }

    void Start()
    {
        Leaderboard.Instance.LogInWOShow();
    }

    string PackName()
    {
        return isChallenge ? PackageManager.Instance.GetChallengePackName(packType) : PackageManager.Instance.GetPackName(packType, pack);
    }

    public void PlayLevel(float delay)
    {
        // Cancels any delayed load or pending result still running on this component, so a restart
        // during the 1.5-second loss delay loads the level only once.
        StopAllCoroutines();
        StartCoroutine(coPlayLevel(delay));
    }

    IEnumerator coPlayLevel(float delay)
    {
        // With delay 0 nothing is yielded, so LoadLevel runs inside the StartCoroutine call
        // itself, as Unity coroutines run up to their first yield; OnHint relies on this.
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        LoadLevel();
    }

    void LoadLevel()
    {
        BlockInfo info = BlockInfo.GetBlock(level, PackName());
        // An unknown level leaves the old board and state as they were.
        if (info == null)
            return;

        if (board != null)
        {
            // The old block objects go back to the pool before the new board is made.
            foreach (Tile old in board)
                SimplePool.Despawn(old.blockGO.gameObject);
        }

        boardWidth = info.cellSize;
        boardHeight = info.cellSize;
        board = new Tile[boardWidth, boardHeight];
        // Every cell first gets an empty block placed at index i; the level's pieces then
        // overwrite their own cells.
        for (int i = 0; i < boardWidth * boardHeight; i++)
        {
            Block empty = BlockInfo.GetEmptyBlock(boardWidth, i);
            board[empty.x, empty.y] = new Tile { block = empty };
        }
        foreach (Block piece in info.pieces)
            board[piece.x, piece.y].block = piece;

        for (int y = 0; y < boardHeight; y++)
        {
            for (int x = 0; x < boardWidth; x++)
            {
                Tile tile = board[x, y];
                tile.pos = GetPosByTile(x, y);
                GameObject obj = SimplePool.Spawn("Block", tile.pos, Quaternion.identity);
                obj.transform.SetParent(boardRoot);
                obj.transform.localPosition = tile.pos;
                tile.blockGO = obj.GetComponent<BlockGO>();
                tile.blockGO.x = x;
                tile.blockGO.y = y;
                // A reused tile may still hold the hint pickup of an earlier level's destination.
                tile.blockGO.hint.SetActive(false);
                tile.blockGO.Setup(tile.block);
            }
        }

        ball.Reset();
        rolling = false;
        movingStarted = false;
        selected = null;
        moves = 0;
        starEaten = 0;
        // For example, a target of 4 keeps 3 stars up to 4 moves.
        target = info.shuffleCount;

        PanelIngame panelIngame = PlayScene.Instance.panelIngame;
        int best = isChallenge ? PlayScene.Instance.panelDailyChallenge.GetBest(packType) : PackageManager.Instance.GetBest(packType, pack, level);
        string displayName = isChallenge ? PackName() : PackageManager.Instance.GetPackDisplayName(packType, pack);
        panelIngame.Setup(displayName, level.ToString(), target.ToString(), best.ToString(), "0");
        // STAR mode starts with no stars and earns them by pickup; the other modes start at 3 and
        // fall as Rating drops.
        panelIngame.SetStar(packType == PackType.STAR ? 0 : 3);

        tutorial.HideSolve();
        // Only level 1 of a normal pack, with the tutorial setting on (default 1), shows a
        // tutorial; MOVING has none, and step 2 follows step 1 in OnPlayerMove.
        if (!isChallenge && level == 1 && PlayerPrefs.GetInt(KeyString.KEY_SETTING_TUTORIAL, 1) == 1)
        {
            if (packType == PackType.STAR)
                tutorial.Show(0);
            else if (packType == PackType.CLASSIC)
                tutorial.Show(1);
            else if (packType == PackType.ROTATION)
                tutorial.Show(3);
        }

        // Appending the enum gives its name, so each mode has its own flag and its how-to-play
        // shows once per mode.
        string howToPlayKey = KeyString.KEY_HOW_TO_PLAY + packType;
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_HELP, 1) == 1 && PlayerPrefs.GetInt(howToPlayKey, 0) == 0)
        {
            PlayerPrefs.SetInt(howToPlayKey, 1);
            PlayScene.Instance.panelHowToPlay.Setup(packType);
            UIManager.Instance.ShowPopup(PopupName.PopupHowToPlay);
        }
    }

    public Vector3 GetPosByTile(int x, int y)
    {
        // Centres the grid on the board root. With width 5 and tileSize 1, x 0 to 4 map to -2 to
        // 2, and row 0 sits at y = 2.
        return new Vector3((x - (boardWidth - 1) / 2f) * tileSize, ((boardHeight - 1) / 2f - y) * tileSize, 0);
    }

    /// <summary>
    /// True when any other popup is showing, or when the in-game popup is not.
    /// </summary>
    bool PopupOverBoard()
    {
        foreach (PopupName popup in Enum.GetValues(typeof(PopupName)))
        {
            if (popup != PopupName.PopupIngame && UIManager.Instance.IsShowing(popup))
                return true;
        }
        return !UIManager.Instance.IsShowing(PopupName.PopupIngame);
    }

    BlockGO TileAt(Vector3 world)
    {
        // Inverts GetPosByTile by rounding to the nearest cell; a point off the grid gives null
        // through GetTile.
        int x = (int)Math.Round(world.x / tileSize + (boardWidth - 1) / 2f);
        int y = (int)Math.Round((boardHeight - 1) / 2f - world.y / tileSize);
        return GetTile(x, y);
    }

    BlockGO GetTile(int x, int y)
    {
        if (x < 0 || y < 0 || x >= boardWidth || y >= boardHeight)
            return null;
        return board[x, y].blockGO;
    }

    static bool CanSlide(Block block)
    {
        return !block.isLocked && !block.isHome && !block.isDestination
            && block.pipeOrientation != (int)OrientationType.Blank && block.pipeOrientation != (int)OrientationType.Final;
    }

    void Update()
    {
        // Escape always opens the quit popup, even while the ball rolls or another popup is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.Instance.ShowPopup(PopupName.PopupQuit);
            return;
        }
        if (board == null || rolling || PopupOverBoard())
            return;

        // The roll starts on the first frame the board takes input, so not behind a popup such as
        // how-to-play.
        if (packType == PackType.MOVING && !movingStarted)
        {
            movingStarted = true;
            ball.RollToBlock(FindHome(), Direction.NONE);
        }

        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        world.z = 0;
        if (Input.GetMouseButtonDown(0))
        {
            BlockGO pressed = TileAt(world);
            // A rotatable tile can be selected even when it cannot slide; it may then only be
            // tapped.
            if (pressed != null && (CanSlide(board[pressed.x, pressed.y].block) || board[pressed.x, pressed.y].block.canRotate))
            {
                selected = pressed;
                pressPos = world;
                touchOffset = Vector3.zero;
            }
        }
        else if (selected != null && Input.GetMouseButton(0))
        {
            touchOffset = world - pressPos;
            int sx = selected.x;
            int sy = selected.y;
            // Dragging a tile that cannot slide does nothing; its release below can still turn it.
            if (!CanSlide(board[sx, sy].block))
                return;
            if (tutorial.doingTutorial)
            {
                // Only the shown move is taken, so the drag keeps to its main axis and must point at the shown cell.
                bool horizontal = Math.Abs(touchOffset.x) >= Math.Abs(touchOffset.y);
                touchOffset = horizontal ? new Vector3(touchOffset.x, 0, 0) : new Vector3(0, touchOffset.y, 0);
                int ex = sx + (horizontal ? Math.Sign(touchOffset.x) : 0);
                // The minus sign is there because world up is a smaller row number.
                int ey = sy - (horizontal ? 0 : Math.Sign(touchOffset.y));
                if (!tutorial.IsCorrect(sx, sy, ex, ey))
                    return;
            }
            selected.FollowTouch();
            // Once FollowTouch has carried the tile into another cell, its x and y no longer match
            // the pressed cell, and the drag ends.
            if (selected.x != sx || selected.y != sy)
            {
                selected = null;
                OnPlayerMove();
            }
        }
        else if (selected != null)
        {
            BlockGO released = selected;
            selected = null;
            Block block = board[released.x, released.y].block;
            // A release within a tenth of a tile (0.1 with tileSize 1) of the press counts as a
            // tap.
            bool inPlace = Vector3.Distance(world, pressPos) < tileSize / 10f;
            if (inPlace && block.canRotate && (!tutorial.doingTutorial || tutorial.IsCorrect(released.x, released.y, released.x, released.y)))
            {
                // The data block and its object are both turned, so that the path check and the
                // display agree.
                CountMove();
                block.Rotate();
                released.Rotate();
                OnPlayerMove();
            }
            else
            {
                released.MoveBack();
            }
        }
    }

    void OnPlayerMove()
    {
        if (!tutorial.doingTutorial)
            return;
        // With the solution setting off, the first move ends the hint; after tutorial step 1 comes
        // step 2; any other move hides the current step.
        if (tutorial.doingSolve && PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOLUTION, 1) == 0)
        {
            tutorial.HideSolve();
        }
        else if (!tutorial.doingSolve && tutorial.currentId == 1)
        {
            tutorial.Hide();
            tutorial.Show(2);
        }
        else
        {
            tutorial.Hide();
        }
    }

    void CountMove()
    {
        moves++;
        PlayScene.Instance.panelIngame.SetMove(moves.ToString());
        if (packType != PackType.STAR)
            PlayScene.Instance.panelIngame.SetStar(Rating());
    }

    /// <summary>
    /// With a target of 4: 0 to 4 moves give 3 stars, 5 to 8 give 2, and 9 or more give 1.
    /// </summary>
    int Rating()
    {
        if (moves <= target)
            return 3;
        return moves <= target * 2 ? 2 : 1;
    }

    /// <summary>
    /// (x, y) is the moved tile's old cell and dir the way it went, into the Blank neighbour.
    /// </summary>
    public void Swap(int x, int y, Direction dir, bool check)
    {
        Tile from = board[x, y];
        // dir must point at a cell on the board: GetNeighbour returns null off the grid, and the
        // exchange needs a tile there.
        Tile to = GetNeighbour(x, y, dir);
        Block block = from.block;
        from.block = to.block;
        to.block = block;
        BlockGO blockGO = from.blockGO;
        from.blockGO = to.blockGO;
        to.blockGO = blockGO;

        // Only the object now at (x, y), which came from the neighbour, is snapped to that cell
        // here.
        from.blockGO.x = x;
        from.blockGO.y = y;
        from.blockGO.transform.localPosition = from.pos;
        from.blockGO.SetRootPos(from.pos);

        CountMove();
        if (check)
            CheckRollTheBall(false);
    }

    Tile GetNeighbour(int x, int y, Direction dir)
    {
        // Row 0 is at the top, so TOP lowers y; NONE leaves the cell unchanged.
        switch (dir)
        {
            case Direction.LEFT: x--; break;
            case Direction.RIGHT: x++; break;
            case Direction.TOP: y--; break;
            case Direction.DOWN: y++; break;
        }
        if (x < 0 || y < 0 || x >= boardWidth || y >= boardHeight)
            return null;
        return board[x, y];
    }

    static Direction Opposite(Direction dir)
    {
        // Two steps round the four sides: LEFT (0) gives RIGHT (2), and TOP (1) gives DOWN (3).
        return dir == Direction.NONE ? dir : (Direction)(((int)dir + 2) % 4);
    }

    BlockGO FindHome()
    {
        // The first home found in the board's storage order; null when the level has none.
        foreach (Tile tile in board)
        {
            if (tile.block.isHome)
                return tile.blockGO;
        }
        return null;
    }

    /// <summary>
    /// Follows the path from the home tile; when it reaches the destination the ball rolls along it, unless
    /// checkOnly is set. Returns whether the path is whole. The ball rolls by itself in MOVING mode instead.
    /// </summary>
    public bool CheckRollTheBall(bool checkOnly)
    {
        if (packType == PackType.MOVING)
            return false;
        BlockGO current = FindHome();
        List<BlockGO> path = new List<BlockGO> { current };
        Direction entry = Direction.NONE;
        // The walk is capped at one step per cell, 25 on a 5x5 board, so a path that loops ends as
        // not whole.
        for (int i = 0; i < boardWidth * boardHeight; i++)
        {
            // At home the entry is NONE; after that, each entry is the opposite of the last exit.
            Direction outDir = current.GetOutDir(entry);
            Tile next = GetNeighbour(current.x, current.y, outDir);
            entry = Opposite(outDir);
            // The path breaks when it leaves the grid or the next tile does not accept the ball
            // from that side.
            if (next == null || !next.blockGO.CanEnter(entry))
                return false;
            current = next.blockGO;
            path.Add(current);
            if (next.block.isDestination)
            {
                if (!checkOnly)
                {
                    rolling = true;
                    tutorial.ForceHide();
                    ball.Roll(path);
                }
                return true;
            }
        }
        return false;
    }

    public void SetLastMoveObject(BlockGO block)
    {
        lastMoveObject = block;
    }

    /// <summary>
    /// MOVING mode: the ball rolls on into the neighbour on outDir when it accepts the ball from that side, else it
    /// loses and the level restarts.
    /// </summary>
    public void OnRollToNextBlockComplete(Direction outDir)
    {
        // The next tile is looked up from the cell of the last object the ball reached.
        Tile next = GetNeighbour(lastMoveObject.x, lastMoveObject.y, outDir);
        Direction entry = Opposite(outDir);
        if (next != null && next.blockGO.CanEnter(entry))
        {
            ball.RollToBlock(next.blockGO, entry);
        }
        else
        {
            // A loss blocks input, plays the loss animation and sound, and reloads the level after
            // 1.5 seconds.
            rolling = true;
            ball.LoseAnim();
            SoundManager.Instance.PlaySoundFx(SoundName.Lose);
            PlayLevel(1.5f);
        }
    }

    public void OnCompleteLevel()
    {
        rolling = true;
        int stars = packType == PackType.STAR ? starEaten : Rating();
        SoundManager.Instance.PlaySoundFx(SoundName.Win);
        SoundManager.Instance.Vibrate();
        if (isChallenge)
        {
            PanelDailyChallenge panelDailyChallenge = PlayScene.Instance.panelDailyChallenge;
            // Read before SaveLevel, so the result can tell whether this challenge had been earned
            // before this win.
            bool earned = panelDailyChallenge.IsEarned(packType);
            panelDailyChallenge.SaveLevel(packType, stars, moves);
            StartCoroutine(coShowResult(0, stars, true, earned));
            return;
        }

        PackageManager packageManager = PackageManager.Instance;
        packageManager.SaveLevel(packType, pack, level, stars, moves);
        // A pack has 60 levels; clearing the last one unlocks the next pack instead of a level.
        if (level < 60)
        {
            packageManager.UnlockLevel(packType, pack, level + 1);
        }
        else
        {
            packageManager.UnlockPackage(packType, pack + 1);
            if (packType == PackType.CLASSIC && pack == 1)
            {
                // CLASSIC's first pack is the prerequisite shown for pack 1 of every mode.
                foreach (PackType type in Enum.GetValues(typeof(PackType)))
                    packageManager.UnlockPackage(type, 1);
            }
        }
        Leaderboard.Instance.OnSubmitScore(packageManager.GetAllStar());
        // 60 levels times 3 stars is 180, so 45 stars in the pack shows 25%.
        float progress = packageManager.GetPackStar(packType, pack) / 180f * 100;
        StartCoroutine(coShowResult(progress, stars, false, false));
    }

    IEnumerator coShowResult(float progress, int stars, bool challenge, bool earned)
    {
        // The result waits a second; StopAllCoroutines in PlayLevel or LeaveLevel cancels it if
        // the player moves on first.
        yield return new WaitForSeconds(1f);
        UIManager.Instance.ShowPopup(PopupName.PopupResult);
        PlayScene.Instance.panelResult.Setup(progress, stars, challenge, earned);
        if (!challenge)
            AdmobController.Instance.ShowInterstitial();
    }

    public void EatStar()
    {
        starEaten++;
    }

    public void EatHint()
    {
        PackageManager.Instance.AddHint(1);
    }

    public void EffectGetHint(GameObject target, int count)
    {
        // Run by the scene, so that starting a level does not stop the hints on their way.
        PlayScene.Instance.StartCoroutine(coEffectGetHint(target, count));
    }

    IEnumerator coEffectGetHint(GameObject target, int count)
    {
        // One hint flies every 0.1 seconds, so a count of 3 takes about 0.3 seconds.
        for (int i = 0; i < count; i++)
        {
            SimplePool.Spawn("HintCollect", Vector3.zero, Quaternion.identity).GetComponent<HintCollect>().Fly(target, true);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void EffectBuyHint(GameObject target)
    {
        SimplePool.Spawn("EffectCollect", target.transform.position, Quaternion.identity);
    }

    void LeaveLevel()
    {
        // Stops a pending result or a delayed load before leaving, so neither appears after the
        // level is gone.
        StopAllCoroutines();
        ball.Reset();
        tutorial.HideSolve();
        UIManager.Instance.HidePopup(PopupName.PopupResult);
    }

    public void OnHint()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        // The click sound still plays, but no hint is used while the ball is moving.
        if (rolling)
            return;
        if (PackageManager.Instance.GetHint() > 0)
        {
            PackageManager.Instance.ConsumeHint();
            // The level loads at once (delay 0), so LoadLevel's HideSolve runs before the solve is
            // set and shown.
            PlayLevel(0);
            tutorial.solveMoves = Solve.GetSolve(level, PackName()).level;
            tutorial.doingSolve = true;
            tutorial.ShowSolve();
        }
        else if (AdmobController.Instance.IsRewardVideoLoaded())
        {
            AdmobController.Instance.ShowRewardVideo(RewardVideoType.GET_HINT_INGAME);
        }
        else
        {
            UIManager.Instance.ShowPopup(PopupName.PopupShop);
        }
    }

    public void OnRestart()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        PlayLevel(0);
    }

    public void OnBack()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        bool challenge = isChallenge;
        LeaveLevel();
        if (challenge)
        {
            PlayScene.Instance.OnMainMenu();
            UIManager.Instance.ShowPopup(PopupName.PopupDailyChallenge);
        }
        else
        {
            UIManager.Instance.HidePopup(PopupName.PopupIngame);
            UIManager.Instance.ShowPopup(PopupName.PopupSelectLevel);
        }
    }

    public void OnNext()
    {
        // For a challenge or the last level, Next does what Back does.
        if (isChallenge || level >= 60)
        {
            OnBack();
            return;
        }
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        UIManager.Instance.HidePopup(PopupName.PopupResult);
        PlayScene.Instance.SelectedLevel(level + 1);
    }

    public void OnReplay()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        UIManager.Instance.HidePopup(PopupName.PopupResult);
        PlayLevel(0);
    }

    public void OnHome()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        LeaveLevel();
        PlayScene.Instance.OnMainMenu();
    }

    public void OnRewardVideo()
    {
        AdmobController.Instance.ShowRewardVideo(RewardVideoType.GET_HINT_RESULT);
    }
}
