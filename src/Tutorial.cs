/*
 * Guides the player with an animated hand and a border over the board, holding one expected move
 * at a time. Show sets up the fixed steps 0 to 4, and ShowSolve steps through solveMoves. Each
 * stores the expected start and end cells, which IsCorrect checks against a player's move. Hide
 * ends a step; it moves to the next solve step when doingSolve is set and chains step 3 into step
 * 4. Every new step stops the running coroutines first, so only one hand loop moves m_Hand.
 */
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour {
    public GameObject m_Hand;
    /// <summary>
    /// The running hand loop; coMoveHand replaces it with its own restart.
    /// </summary>
    IEnumerator m_CoMoveHand;
    public int currentId = 0;

    public GameObject m_CurrentBorder;

    public bool doingTutorial = false;

    /// <summary>
    /// Expected move as board cells; step 3 stores the same cell twice.
    /// </summary>
    int correctSX;
    int correctSY;
    int correctEX;
    int correctEY;

    public Spine.Unity.SkeletonAnimation anim;
    public SolveLevel[] solveMoves;
    /// <summary>
    /// Count of solve steps shown, 0 before the first. ShowSolve raises it, then reads
    /// solveMoves[currentSolveState - 1].
    /// </summary>
    public int currentSolveState;
    public bool doingSolve = false;

    /// <summary>
    /// Steps 0 and 1 expect a drag from (1,2) to (1,3), step 2 from (1,1) to (1,2), and step 4 from
    /// (3,1) to (2,1); the border marks the end cell and the hand loops along the drag. Step 3 is a
    /// press on (2,2), where the hand sits still with a looping press animation. Other ids only set
    /// currentId.
    /// </summary>
    public void Show(int id) {
        currentId = id;
        switch (id) {
            case 0:
                correctSX = 1;
                correctSY = 2;
                correctEX = 1;
                correctEY = 3;
                doingTutorial = true;
                m_Hand.SetActive(true);
                anim.AnimationState.SetAnimation(0, "idle", true);
                StopAllCoroutines();
                m_CoMoveHand = coMoveHand(GameManager.Instance.board[1, 2].pos, GameManager.Instance.board[1, 3].pos);
                m_CurrentBorder.SetActive(true);
                m_CurrentBorder.transform.position = GameManager.Instance.board[1, 3].pos;
                StartCoroutine(m_CoMoveHand);
                break;
            case 1:
                correctSX = 1;
                correctSY = 2;
                correctEX = 1;
                correctEY = 3;
                doingTutorial = true;
                m_Hand.SetActive(true);
                anim.AnimationState.SetAnimation(0, "idle", true);
                StopAllCoroutines();
                m_CoMoveHand = coMoveHand(GameManager.Instance.board[1, 2].pos, GameManager.Instance.board[1, 3].pos);
                m_CurrentBorder.SetActive(true);
                m_CurrentBorder.transform.position = GameManager.Instance.board[1, 3].pos;
                StartCoroutine(m_CoMoveHand);
                break;
            case 2:
                correctSX = 1;
                correctSY = 1;
                correctEX = 1;
                correctEY = 2;
                doingTutorial = true;
                m_Hand.SetActive(true);
                anim.AnimationState.SetAnimation(0, "idle", true);
                StopAllCoroutines();
                m_CoMoveHand = coMoveHand(GameManager.Instance.board[1, 1].pos, GameManager.Instance.board[1, 2].pos);
                m_CurrentBorder.SetActive(true);
                m_CurrentBorder.transform.position = GameManager.Instance.board[1, 2].pos;
                StartCoroutine(m_CoMoveHand);
                break;
            case 3:
                correctSX = 2;
                correctSY = 2;
                correctEX = 2;
                correctEY = 2;
                doingTutorial = true;
                m_Hand.SetActive(true);
                anim.AnimationState.SetAnimation(0, "press", true);
                StopAllCoroutines();
                m_Hand.transform.position = GameManager.Instance.board[2, 2].pos;
                m_CurrentBorder.SetActive(true);
                m_CurrentBorder.transform.position = GameManager.Instance.board[2, 2].pos;
                break;
            case 4:
                correctSX = 3;
                correctSY = 1;
                correctEX = 2;
                correctEY = 1;
                doingTutorial = true;
                m_Hand.SetActive(true);
                anim.AnimationState.SetAnimation(0, "idle", true);
                StopAllCoroutines();
                m_CoMoveHand = coMoveHand(GameManager.Instance.board[3, 1].pos, GameManager.Instance.board[2, 1].pos);
                m_CurrentBorder.SetActive(true);
                m_CurrentBorder.transform.position = GameManager.Instance.board[2, 1].pos;
                StartCoroutine(m_CoMoveHand);
                break;
        }
    }

    /// <summary>
    /// When the count passes the array length, for example on a fourth call with three moves,
    /// HideSolve clears everything. A "ROT" move is shown as a press, with the hand on the start
    /// cell and the border on the end cell; other moves drag the hand. A direction ToDirection does
    /// not know still uses up the step but leaves the previous expected move and hand in place.
    /// </summary>
    public void ShowSolve() {
        doingTutorial = true;
        currentSolveState++;
        if (currentSolveState <= solveMoves.Length) {
            var state = solveMoves[currentSolveState - 1];
            if (state.dir.Equals("ROT")) {
                int sx = state.sx;
                int sy = state.sy;
                int ex = state.ex;
                int ey = state.ey;
                correctSX = sx;
                correctSY = sy;
                correctEX = ex;
                correctEY = ey;
                m_Hand.SetActive(true);
                anim.AnimationState.SetAnimation(0, "press", true);
                StopAllCoroutines();
                m_Hand.transform.position = GameManager.Instance.board[sx, sy].pos;
                m_CurrentBorder.SetActive(true);
                m_CurrentBorder.transform.position = GameManager.Instance.board[ex, ey].pos;
            } else {
                var dir = ToDirection(state.dir);
                if (dir != Direction.NONE) {
                    int sx = state.sx;
                    int sy = state.sy;
                    int ex = state.ex;
                    int ey = state.ey;
                    correctSX = sx;
                    correctSY = sy;
                    correctEX = ex;
                    correctEY = ey;
                    m_Hand.SetActive(true);
                    anim.AnimationState.SetAnimation(0, "idle", true);
                    StopAllCoroutines();
                    m_CoMoveHand = coMoveHand(GameManager.Instance.board[sx, sy].pos, GameManager.Instance.board[ex, ey].pos);
                    m_CurrentBorder.SetActive(true);
                    m_CurrentBorder.transform.position = GameManager.Instance.board[ex, ey].pos;
                    StartCoroutine(m_CoMoveHand);
                }
            }
        } else {
            HideSolve();
        }
    }

    /// <summary>
    /// Maps the saved direction words to Direction: "UP" becomes TOP, and anything unrecognised
    /// gives NONE.
    /// </summary>
    private Direction ToDirection(string str) {
        switch (str) {
            case "UP":
                return Direction.TOP;
            case "DOWN":
                return Direction.DOWN;
            case "LEFT":
                return Direction.LEFT;
            case "RIGHT":
                return Direction.RIGHT;
            default:
                return Direction.NONE;
        }
    }

    /// <summary>
    /// Clears all solve state and resets currentId to 0, so a later Hide does not chain from step 3
    /// into step 4.
    /// </summary>
    public void HideSolve() {
        currentId = 0;
        doingSolve = false;
        solveMoves = null;
        currentSolveState = 0;
        doingTutorial = false;
        StopAllCoroutines();
        m_Hand.SetActive(false);
        m_CurrentBorder.SetActive(false);
    }

    public void SetHandPosition(Vector3 pos) {
        m_Hand.transform.position = pos;
    }

    /// <summary>
    /// True only when all four coordinates match; for step 3 that means (2,2) to (2,2).
    /// </summary>
    public bool IsCorrect(int sx, int sy, int ex, int ey) {
        if (sx == correctSX && sy == correctSY && ex == correctEX && ey == correctEY) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// While a solve is running, this advances to the next move instead of hiding. Otherwise the
    /// hand and border hide, and after step 3, step 4 is shown straight away.
    /// </summary>
    public void Hide() {
        if (doingSolve) {
            ShowSolve();
        } else {
            if (currentId == 3) {
                doingTutorial = false;
                StopAllCoroutines();
                m_Hand.SetActive(false);
                m_CurrentBorder.SetActive(false);
                Show(4);
            } else {
                doingTutorial = false;
                StopAllCoroutines();
                m_Hand.SetActive(false);
                m_CurrentBorder.SetActive(false);
            }
        }
    }

    public void ForceHide() {
        HideSolve();
    }

    /// <summary>
    /// One cycle: press once, wait 0.75 s, slide to the target, pause 0.2 s, slide back, pause 0.1
    /// s, then start a fresh copy. The loop therefore runs until StopAllCoroutines.
    /// </summary>
    IEnumerator coMoveHand(Vector3 start, Vector3 target) {
        m_Hand.transform.position = start;
        anim.AnimationState.SetAnimation(0, "press", false);
        yield return new WaitForSeconds(0.75f);
        anim.AnimationState.SetAnimation(0, "idle", true);
        float t = 0;
        float waitTime = 1;
        while (t < waitTime) {
            // t grows 1.5 times faster than real time, so the forward slide over a waitTime of 1
            // takes about 0.67 s and the return over 0.5 about 0.33 s. Lerp clamps delta, so the
            // last frame lands exactly on the end point.
            t += Time.deltaTime * 1.5f;
            float delta = t / waitTime;
            m_Hand.transform.position = Vector3.Lerp(start, target, delta);
            yield return 0;
        }

        yield return new WaitForSeconds(0.2f);
        t = 0;
        waitTime = 0.5f;
        while (t < waitTime) {
            t += Time.deltaTime * 1.5f;
            float delta = t / waitTime;
            m_Hand.transform.position = Vector3.Lerp(target, start, delta);
            yield return 0;
        }

        yield return new WaitForSeconds(0.1f);
        m_CoMoveHand = coMoveHand(start, target);
        StartCoroutine(m_CoMoveHand);
    }
}
