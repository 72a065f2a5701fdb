/*
 * Drives the ball sprite along the board. RollToBlock animates one pass through a block, then
 * either finishes the level or hands the exit direction back to GameManager. Roll instead tweens
 * through a whole list of blocks in one go. Both run as coroutines on this component, so Reset
 * stops them with StopAllCoroutines before returning the Spine skeleton to its front idle pose.
 * Each movement step picks a run animation and mirrors the skeleton 180 degrees on Y for one
 * horizontal side. Touching objects named Star or Hint collects them and updates the in-game panel
 * and pack progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class Ball : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation anim;
    /// <summary>
    /// Spine animation names set on track 0; they must match animations in the skeleton data, and
    /// win and lose are played once the level ends.
    /// </summary>
    string frontIdle = "FR_idle";
    string frontRun = "FR_run";
    string backIdle = "LB_idle";
    string backRun = "LB_run";
    string hIdle = "1_2_idle";
    string hRun = "1_2_run";
    string win = "FR_Win";
    string lose = "FR_Lose";

    public void Reset()
    {
        // Stopping coroutines first matters: a roll still running would otherwise keep moving the
        // ball and overwrite the idle animation on the next frame.
        StopAllCoroutines();
        anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0,0));
        anim.AnimationState.SetAnimation(0, frontIdle, true);
    }

    public void RollToBlock(BlockGO block, Direction dir, float speed = 0.6f)
    {
        StartCoroutine(coRollToBlock(block, dir, speed));
    }

    /// <summary>
    /// Moves the ball through one block in up to two phases, first from the entry point to the
    /// block's offset (its centre, or the corner point of a bend), then from there to the exit
    /// edge. Each phase runs from t = 0 until t passes 1, adding Time.deltaTime every end of frame,
    /// so it lasts about one second. Positions are recomputed from the block's current local
    /// position every frame, so a block that moves during the roll carries the ball with it.
    /// </summary>
    private IEnumerator coRollToBlock(BlockGO block, Direction dir, float speed)
    {
        // Exit point, half a tile from the block centre toward the side GetOutDir picks; e.g.
        // tileSize 1.2 and RIGHT gives (0.6, 0, 0). It stays zero when outDir is NONE.
        Vector3 vEnd = Vector3.zero;
        Direction outDir = block.GetOutDir(dir);

        switch (outDir)
        {
            case Direction.RIGHT:
                vEnd.x += GameManager.Instance.tileSize / 2f;
                break;
            case Direction.DOWN:
                vEnd.y -= GameManager.Instance.tileSize / 2f;
                break;
            case Direction.LEFT:
                vEnd.x -= GameManager.Instance.tileSize / 2f;
                break;
            case Direction.TOP:
                vEnd.y += GameManager.Instance.tileSize / 2f;
                break;
        }

        // The run animation follows the travel direction dir; only RIGHT turns the skeleton 180
        // degrees on Y, so the shared horizontal clip faces the other way.
        switch (dir)
        {
            case Direction.TOP:
                anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                anim.AnimationState.SetAnimation(0, frontRun, true);
                break;
            case Direction.DOWN:
                anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                anim.AnimationState.SetAnimation(0, backRun, true);
                break;
            case Direction.LEFT:
                anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                anim.AnimationState.SetAnimation(0, hRun, true);
                break;
            case Direction.RIGHT:
                anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                anim.AnimationState.SetAnimation(0, hRun, true);
                break;
        }

        // Entry point, half a tile from the centre along dir. The home block keeps it at zero
        // because the ball starts on the centre of that tile.
        Vector3 vStart = Vector3.zero;
        if (!GameManager.Instance.board[block.x, block.y].block.isHome)
        {
            switch (dir)
            {
                case Direction.RIGHT:
                    vStart.x += GameManager.Instance.tileSize / 2f;
                    break;
                case Direction.DOWN:
                    vStart.y -= GameManager.Instance.tileSize / 2f;
                    break;
                case Direction.LEFT:
                    vStart.x -= GameManager.Instance.tileSize / 2f;
                    break;
                case Direction.TOP:
                    vStart.y += GameManager.Instance.tileSize / 2f;
                    break;
            }
        }

        Vector3 offset = Vector3.zero;
        for (int i = 0; i < 2; ++i)
        {
            var blend = block.GetOffset();
            // Phase one is skipped when the entry point already sits within 0.01 of the block's
            // offset, e.g. a home block with a straight pipe, where both are zero.
            if (i == 0)
            {
                //초기화
                if (Vector3.Distance(vStart, blend) < 0.01f)
                {
                    blend = Vector3.zero;
                }
                else
                {
                    float t = 0;
                    while (t <= 1)
                    {
                        t += Time.deltaTime;
                        // Vector2.Lerp clamps t to 1, so the last frame, where t has passed 1,
                        // still lands exactly on the target; the z of the result is zero.
                        offset = Vector2.Lerp(vStart, blend, t);
                        var blockPos = block.transform.localPosition;
						transform.localPosition = blockPos + offset;
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
            else
            {
                //구멍까지
                if (Vector3.Distance(vEnd, blend) < 0.01f)
                    break;

                // Phase two, from the offset to the exit edge; the loop breaks out before this
                // point when the offset already equals the exit point within 0.01.
                float t = 0;
                while (t <= 1)
                {
                    t += Time.deltaTime;
                    offset = Vector2.Lerp(blend, vEnd, t);
                    var blockPos = block.transform.localPosition;
					transform.localPosition = blockPos + offset;
                    yield return new WaitForEndOfFrame();
                }
            }
        }

		// Final placement relative to the block; offset holds the last interpolated value, or zero
		// if no phase ran.
		transform.localPosition = block.transform.localPosition + offset;

        // The destination ends the level; any other block records itself as the last moved object
        // and passes outDir to GameManager's completion handler.
        if (GameManager.Instance.board[block.x,block.y].block.isDestination)
        {
            OnRollComplete();
        }
        else
        {
            GameManager.Instance.SetLastMoveObject(block);
            GameManager.Instance.OnRollToNextBlockComplete(outDir);
        }
    }

    public void Roll(List<BlockGO> blocks, float speed = 0.3f)
    {
        StartCoroutine(coRoll(blocks, speed));
    }

    /// <summary>
    /// Walks the ball through the blocks starting at index 1, so blocks[0] is treated as where the
    /// ball already stands. Each step tweens to the block position plus its offset over speed
    /// seconds and waits the same time before the next. A list with fewer than two blocks goes
    /// straight to OnRollComplete.
    /// </summary>
    private IEnumerator coRoll(List<BlockGO> blocks, float speed)
    {
        yield return new WaitForSeconds(0.1f);

        for (int i = 1; i < blocks.Count; ++i)
        {
            var v = blocks[i].transform.localPosition + blocks[i].GetOffset();
            // The animation is picked by comparing the target with the ball's current world
            // position. More than 0.5 higher gives backRun, more than 0.5 lower gives frontRun,
            // and anything else runs horizontally, unrotated when the target is over 0.5 to the
            // right. E.g. a target 1.0 above the ball plays backRun.
            if (v.y - transform.position.y > 0.5f)
            {
                anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                anim.AnimationState.SetAnimation(0, backRun, true);
            }
            else if (transform.position.y - v.y > 0.5f)
            {
                anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                anim.AnimationState.SetAnimation(0, frontRun, true);
            }
            else
            {
                anim.AnimationState.SetAnimation(0, hRun, true);
                if (v.x - transform.position.x > 0.5f)
                {
                    anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                else
                {
                    anim.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
            }

            LeanTween.moveLocal(gameObject, v, speed);
            yield return new WaitForSeconds(speed);
        }

        OnRollComplete();
    }

    /// <summary>
    /// Shared ending of both roll paths: plays the looping win clip and reports level completion.
    /// </summary>
    private void OnRollComplete()
    {
        anim.AnimationState.SetAnimation(0, win, true);
        
        GameManager.Instance.OnCompleteLevel();
    }

    public void LoseAnim()
    {
        anim.AnimationState.SetAnimation(0, lose, true);
    }

    /// <summary>
    /// Pickups are recognised by GameObject name only, so collectibles must be named exactly Star
    /// or Hint. Each is deactivated after pickup so it cannot trigger twice.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Star")
        {
            SoundManager.Instance.PlaySoundFx(SoundName.StarEarn);
            GameManager.Instance.EatStar();
            // The count is raised before the fly effect, so stars[currentStar - 1] is the slot for
            // the star just taken; going from 0 to 1 targets stars[0].
            PlayScene.Instance.panelIngame.SetCurrentStar(PlayScene.Instance.panelIngame.currentStar + 1);
            var o = SimplePool.Spawn("StarCollect", collision.gameObject.transform.position, Quaternion.identity);
            o.GetComponent<StarCollect>().Fly(PlayScene.Instance.panelIngame.stars[PlayScene.Instance.panelIngame.currentStar - 1]);
            collision.gameObject.SetActive(false);
        }

        if (collision.gameObject.name == "Hint")
        {
            SoundManager.Instance.PlaySoundFx(SoundName.StarEarn);
            // Marks the special item as earned for the current pack type, pack and level;
            // BlockGO.Setup checks this same flag when deciding whether to show the hint.
            PackageManager.Instance.SetSpecialEarned(GameManager.Instance.packType, GameManager.Instance.pack, GameManager.Instance.level);
            var o = SimplePool.Spawn("HintCollect", collision.gameObject.transform.position, Quaternion.identity);
            o.GetComponent<HintCollect>().Fly(GameManager.Instance.buttonHint.gameObject, true);
            collision.gameObject.SetActive(false);
        }
    }
}
