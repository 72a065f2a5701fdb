/*
 * Shows one board tile and holds the routing data the ball uses. Setup reads a Block and derives
 * the path type, the rotation marker rot, the open sides in outs and, for bends, a corner offset;
 * it then picks sprites and toggles the leg, concave, star, hint and rotate markers. CanEnter and
 * GetOutDir use that state to admit the ball and choose where it leaves, FollowTouch slides the
 * tile into an adjacent Blank cell during a drag, and Rotate turns it a quarter step. After an
 * animated rotation Setup re-runs, so rot, outs and offset end up as board[x, y] describes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockGO : MonoBehaviour
{
    public SpriteRenderer sprite;
    public SpriteRenderer leg;
    public SpriteRenderer concave;
    public GameObject star;
    public GameObject rotate;
    public GameObject hint;

    public Sprite spriteRockLeg;
    public Sprite spriteMetalLeg;
    public Sprite spriteRockConcave;
    public Sprite spriteMetalConcave;

    public int x;
    public int y;
    public int PipeOrientation;
    public PathType path;
    /// <summary>
    /// World position the tile rests at; drags are measured from it and MoveBack returns here.
    /// Setup captures it from the transform, and a completed slide replaces it with the new tile
    /// position.
    /// </summary>
    Vector2 rootPos = Vector2.zero;
    public Direction rot = Direction.NONE;
    /// <summary>
    /// Point inside the tile the ball passes through, relative to its centre. It is zero except for
    /// bends, where it sits blendOffset toward both open sides.
    /// </summary>
    Vector2 offset = Vector3.zero;
    /// <summary>
    /// Open sides the ball may leave through; Setup rebuilds the list and each Rotate shifts it one
    /// step.
    /// </summary>
    List<Direction> outs = new List<Direction>();

    private void Start()
    {

    }

    /// <summary>
    /// Sets z to x + y every frame after movement, so depth follows the tile's screen position and
    /// tiles higher up or further right get a larger z.
    /// </summary>
    private void LateUpdate()
    {
        Vector3 pos = transform.position;
        pos.z = pos.y + pos.x;
        transform.position = pos;
    }

    public void Setup(Block block)
    {
        // Resets the root and leg rotations first, so the freshly derived rot and outs describe
        // the tile unrotated, and its look comes entirely from the sprite indexed by
        // pipeOrientation.
        transform.localRotation = Quaternion.identity;
        leg.transform.localRotation = Quaternion.identity;

        PipeOrientation = block.pipeOrientation;

        GameManager gameManager = GameManager.Instance;
        // Captures the current world position as the rest point, so Setup should run once the tile
        // is in place.
        rootPos = transform.position;
        outs.Clear();
        offset = Vector3.zero;

        switch (block.pipeOrientation)
        {
            case (int)OrientationType.Blank:
                path = PathType.NONE;
                rot = Direction.NONE;
                break;

            case (int)OrientationType.Straight1:
                path = PathType.STRAIGHT;
                rot = Direction.TOP;
                outs.Add(Direction.TOP);
                outs.Add(Direction.DOWN);
                break;

            case (int)OrientationType.Straight2:
                rot = Direction.LEFT;
                path = PathType.STRAIGHT;
                outs.Add(Direction.LEFT);
                outs.Add(Direction.RIGHT);
                break;

            // Each bend gets a diagonal offset pointing toward its two outs, the corner the ball
            // rounds; the signs follow the outs, e.g. DOWN and RIGHT give (+blendOffset,
            // -blendOffset).
            case (int)OrientationType.BendLT:
                rot = Direction.RIGHT;//TR
                path = PathType.BEND;
                offset = new Vector2(gameManager.blendOffset, gameManager.blendOffset);
                outs.Add(Direction.TOP);
                outs.Add(Direction.RIGHT);
                break;

            case (int)OrientationType.BendTR:
                rot = Direction.DOWN;//RD
                path = PathType.BEND;
                offset = new Vector2(gameManager.blendOffset, -gameManager.blendOffset);
                outs.Add(Direction.DOWN);
                outs.Add(Direction.RIGHT);
                break;

            case (int)OrientationType.BendRD:
                rot = Direction.LEFT;//DL
                path = PathType.BEND;
                offset = new Vector2(-gameManager.blendOffset, -gameManager.blendOffset);
                outs.Add(Direction.LEFT);
                outs.Add(Direction.DOWN);
                break;

            case (int)OrientationType.BendDL:
                rot = Direction.TOP;//LT
                path = PathType.BEND;
                offset = new Vector2(-gameManager.blendOffset, gameManager.blendOffset);
                outs.Add(Direction.LEFT);
                outs.Add(Direction.TOP);
                break;

            case (int)OrientationType.Half1:
                rot = Direction.TOP;
                path = PathType.HALF;
                outs.Add(Direction.TOP);
                break;

            case (int)OrientationType.Half2:
                rot = Direction.RIGHT;
                path = PathType.HALF;
                outs.Add(Direction.RIGHT);
                break;

            case (int)OrientationType.Half3:
                rot = Direction.DOWN;
                path = PathType.HALF;
                outs.Add(Direction.DOWN);
                break;

            case (int)OrientationType.Half4:
                rot = Direction.LEFT;
                path = PathType.HALF;
                outs.Add(Direction.LEFT);
                break;

            // Final maps to PathType.BLANK, which CanEnter always refuses, and it keeps no outs.
            case (int)OrientationType.Final:
                path = PathType.BLANK;
                rot = Direction.NONE;
                break;

            // DualBend and Cross both open all four sides; they differ only in the rot and path
            // type they record.
            case (int)OrientationType.DualBend1:
                rot = Direction.LEFT;
                path = PathType.DUALBEND;
                outs.Add(Direction.TOP);
                outs.Add(Direction.DOWN);
                outs.Add(Direction.LEFT);
                outs.Add(Direction.RIGHT);
                break;

            case (int)OrientationType.DualBend2:
                rot = Direction.TOP;
                path = PathType.DUALBEND;
                outs.Add(Direction.TOP);
                outs.Add(Direction.DOWN);
                outs.Add(Direction.LEFT);
                outs.Add(Direction.RIGHT);
                break;

            case (int)OrientationType.Cross:
                rot = Direction.LEFT;
                path = PathType.CROSS;
                outs.Add(Direction.TOP);
                outs.Add(Direction.DOWN);
                outs.Add(Direction.LEFT);
                outs.Add(Direction.RIGHT);
                break;
        }

        // The sprite arrays are indexed by pipeOrientation, so each needs an entry for every
        // OrientationType value used. The role checks run in order, so a destination that is also
        // home or locked shows only as a destination.
        if (block.isDestination)
        {
            sprite.sprite = gameManager.blockDestinationSprite[block.pipeOrientation];
            leg.gameObject.SetActive(false);
            concave.gameObject.SetActive(false);

            // The hint marker appears only on the destination of every eighth level, and only
            // while that level's special is unearned; e.g. level 16 shows it until it is
            // collected, while level 12 never does.
            if (GameManager.Instance.level % 8 == 0)
            {
                if (!PackageManager.Instance.IsSpecialEarned(GameManager.Instance.packType, GameManager.Instance.pack, GameManager.Instance.level))
                {
                    hint.SetActive(true);
                }
                else
                {
                    hint.SetActive(false);
                }
            }
            else
            {
                hint.SetActive(false);
            }
        }
        else if (block.isHome)
        {
            sprite.sprite = gameManager.blockHomeSprite[block.pipeOrientation];
            // Placing a home tile also moves the ball onto it, so the roll starts from the home
            // centre.
            gameManager.ball.transform.localPosition = transform.localPosition;
            leg.gameObject.SetActive(false);
            concave.gameObject.SetActive(false);
        }
        else if (block.isLocked)
        {
            sprite.sprite = gameManager.blockLockedSprite[block.pipeOrientation];
            leg.gameObject.SetActive(true);
            concave.gameObject.SetActive(true);

            // Blank and Final tiles carry no leg or concave overlay, overriding the activation
            // just above.
            if (block.pipeOrientation == (int)OrientationType.Final || block.pipeOrientation == (int)OrientationType.Blank)
            {
                leg.gameObject.SetActive(false);
                concave.gameObject.SetActive(false);
            }
            else
            {
                leg.sprite = spriteMetalLeg;
                leg.gameObject.SetActive(true);

                // Only Straight1, BendTR and BendRD get the concave overlay; other shapes hide it.
                // The unlocked branch below applies the same rule with rock sprites.
                if (block.pipeOrientation == (int)OrientationType.Straight1 || block.pipeOrientation == (int)OrientationType.BendTR || block.pipeOrientation == (int)OrientationType.BendRD)
                {
                    concave.sprite = spriteMetalConcave;
                    concave.gameObject.SetActive(true);
                }
                else
                {
                    concave.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            sprite.sprite = gameManager.blockSprites[block.pipeOrientation];

            if (block.pipeOrientation == (int)OrientationType.Final || block.pipeOrientation == (int)OrientationType.Blank)
            {
                leg.gameObject.SetActive(false);
                concave.gameObject.SetActive(false);
            }
            else
            {
                leg.sprite = spriteRockLeg;
                leg.gameObject.SetActive(true);

                if (block.pipeOrientation == (int)OrientationType.Straight1 || block.pipeOrientation == (int)OrientationType.BendTR || block.pipeOrientation == (int)OrientationType.BendRD)
                {
                    concave.sprite = spriteRockConcave;
                    concave.gameObject.SetActive(true);
                }
                else
                {
                    concave.gameObject.SetActive(false);
                }
            }
        }

        // The star sits at the ball's pass-through point, so on bends it moves off centre with the
        // offset.
        if(block.haveStar)
        {
            star.SetActive(true);
            star.transform.localPosition = offset;
        }
        else
        {
            star.SetActive(false);
        }

        if (block.canRotate)
        {
            rotate.SetActive(true);
        }
        else
        {
            rotate.SetActive(false);
        }
    }

    public Vector3 GetOffset()
    {
        return offset;
    }

    public List<Direction> GetOuts()
    {
        return outs;
    }

    /// <summary>
    /// Returns the first open side that differs from fromDir, or NONE when there is none, e.g. a
    /// Half entered through its only out. For four-sided pieces the result depends on list order: a
    /// Cross with fromDir TOP returns DOWN, but with LEFT it returns TOP.
    /// </summary>
    public Direction GetOutDir(Direction fromDir)
    {
        for (int i = 0; i < outs.Count; ++i)
        {
            var dir = outs[i];
            if (dir != fromDir)
            {
                return dir;
            }
        }
        return Direction.NONE;
    }

    public bool CanEnter(Direction fromDir)
    {
        // Undoes the tile's rotation by turning fromDir back by rot, then tests the result against
        // the unrotated entry sides. Straights accept LEFT or RIGHT, bends LEFT or DOWN, halves
        // LEFT, and Cross and DualBend any side. PathType.NONE has no case, so Blank tiles return
        // false.
        Direction dir = RotateDir(fromDir, -(int)rot);

        bool result = false;
        switch (path)
        {
            case PathType.STRAIGHT:
                result = (dir == Direction.RIGHT || dir == Direction.LEFT);
                break;
            case PathType.BEND:
                result = (dir == Direction.LEFT || dir == Direction.DOWN);
                break;
            case PathType.HALF:
                result = (dir == Direction.LEFT);
                break;
            case PathType.CROSS:
                result = true;
                break;
            case PathType.DUALBEND:
                result = true;
                break;
            case PathType.BLANK://차단
                result = false;
                break;
        }

        return result;
    }

    public Direction RotateDir(Direction dir, int _rot)
    {
        // Adds _rot to the direction value modulo 4 and lifts negative remainders, since C# %
        // keeps the sign; e.g. direction 0 with _rot -3 gives -3, then 1. Only values 0 to 3 come
        // out.
        int n = ((int)dir + _rot) % 4;
        if (n < 0) n += 4;
        return (Direction)n;
    }

    public void FollowTouch()
    {
        // Slides the tile along the drag toward a Blank neighbour, tested in the order x - 1, x +
        // 1, y - 1, y + 1, with the drag distance taken from gameManager.touchOffset. A drag
        // component pointing away from the empty cell is ignored. Past a third of a tile (e.g. 0.4
        // for tileSize 1.2) the tile tweens onto the neighbour, updates rootPos and x or y, and
        // calls Swap with its previous coordinates. The early return allows at most one move per
        // call.
        GameManager gameManager = GameManager.Instance;
        Vector3 vPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        vPos.z = 0;

        if (x - 1 > -1 && gameManager.board[x - 1, y].block.pipeOrientation == (int)OrientationType.Blank)
        {
            var tPos = transform.position;
            float offset = gameManager.touchOffset.x;
            if (offset > 0) offset = 0;
            else
            {
                tPos.x = rootPos.x + offset;
                transform.position = tPos;
                if (Mathf.Abs(offset) > gameManager.tileSize / 3.0f)
                {
                    var pos = gameManager.GetPosByTile(x - 1, y);
                    LeanTween.move(gameObject, pos, 0.1f);
                    rootPos = pos;
                    // x changes before Swap, so the x + 1 passed below is the cell the tile just
                    // left.
                    x--;
                    SoundManager.Instance.PlaySoundFx(SoundName.Swap);
                    gameManager.Swap(x + 1, y, Direction.LEFT, true);
                    return;
                }
            }
        }

        if (x + 1 < gameManager.boardWidth && gameManager.board[x + 1, y].block.pipeOrientation == (int)OrientationType.Blank)
        {
            var tPos = transform.position;
            float offset = gameManager.touchOffset.x;
            if (offset < 0) offset = 0;
            else
            {
                tPos.x = rootPos.x + offset;
                transform.position = tPos;
                if (Mathf.Abs(offset) > gameManager.tileSize / 3.0f)
                {
                    var pos = gameManager.GetPosByTile(x + 1, y);
                    LeanTween.move(gameObject, pos, 0.1f);
                    rootPos = pos;
                    x++;
                    SoundManager.Instance.PlaySoundFx(SoundName.Swap);
                    gameManager.Swap(x - 1, y, Direction.RIGHT, true);
                    return;
                }
            }
        }

        // Row y - 1 pairs with a positive drag in world y, so row indexes grow downward on screen.
        if (y - 1 > -1 && gameManager.board[x, y - 1].block.pipeOrientation == (int)OrientationType.Blank)
        {
            var tPos = transform.position;
            float offset = gameManager.touchOffset.y;
            if (offset < 0) offset = 0;
            else
            {
                tPos.y = rootPos.y + offset;
                transform.position = tPos;
                if (Mathf.Abs(offset) > gameManager.tileSize / 3.0f)
                {
                    var pos = gameManager.GetPosByTile(x, y - 1);
                    LeanTween.move(gameObject, pos, 0.1f);
                    rootPos = pos;
                    y--;
                    SoundManager.Instance.PlaySoundFx(SoundName.Swap);
                    gameManager.Swap(x, y + 1, Direction.TOP, true);
                    return;
                }
            }
        }

        if (y + 1 < gameManager.boardHeight && gameManager.board[x, y + 1].block.pipeOrientation == (int)OrientationType.Blank)
        {
            var tPos = transform.position;
            float offset = gameManager.touchOffset.y;
            if (offset > 0) offset = 0;
            else
            {
                tPos.y = rootPos.y + offset;
                transform.position = tPos;
                if (Mathf.Abs(offset) > gameManager.tileSize / 3.0f)
                {
                    var pos = gameManager.GetPosByTile(x, y + 1);
                    LeanTween.move(gameObject, pos, 0.1f);
                    rootPos = pos;
                    y++;
                    SoundManager.Instance.PlaySoundFx(SoundName.Swap);
                    gameManager.Swap(x, y - 1, Direction.DOWN, true);
                    return;
                }
            }
        }
    }

    public void MoveBack()
    {
        // Tweens back to rootPos, undoing any partial drag offset.
        LeanTween.move(gameObject, rootPos, 0.1f);
    }

    public void SetRootPos(Vector3 v)
    {
        rootPos = v;
    }

    void OnRotateComplete()
    {
        // Rebuilds the tile from board[x, y].block, which resets the transform rotations to
        // identity; the turned look must then come from that block's pipeOrientation.
        Block block = GameManager.Instance.board[x, y].block;
        Setup(block);
    }

    //block.rot
    //LT => RT => RB => LB => LT
    public void Rotate(bool anim = true, bool notRoll = false, bool comp = true)
    {
        // Turns the tile a quarter turn clockwise (z - 90) while the leg turns +90, which keeps
        // the leg upright on screen. With anim, the turn is a 0.1 s tween that re-runs Setup when
        // done and hides the concave until then. Without anim, the turn is immediate and comp
        // decides whether Setup runs.
        Vector3 rot = transform.localRotation.eulerAngles;
        rot.z -= 90;

        if (anim)
        {
            LeanTween.rotateLocal(gameObject, rot, 0.1f).setOnComplete(OnRotateComplete);

            //Rotation of leg only
            Vector3 legRot = leg.transform.localRotation.eulerAngles;
            legRot.z += 90;
            LeanTween.rotateLocal(leg.gameObject, legRot, 0.1f);

            concave.gameObject.SetActive(false);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(rot);

            //Rotation of leg only
            Vector3 legRot = leg.transform.localRotation.eulerAngles;
            legRot.z += 90;
            leg.transform.localRotation = Quaternion.Euler(legRot);

            if (comp)
            {
                OnRotateComplete();
            }
        }

        // rot, outs and offset advance at once, even with anim, so path checks see the new layout
        // before the tween ends. Each direction steps to the next enum value, and reaching NONE
        // wraps to LEFT.
        this.rot = (Direction)((int)(this.rot) + 1);
        if (this.rot == Direction.NONE)
        {
            this.rot = Direction.LEFT;
        }

        for (int i = 0; i < outs.Count; ++i)
        {
            outs[i] = (Direction)((int)(outs[i]) + 1);
            if (outs[i] == Direction.NONE)
            {
                outs[i] = Direction.LEFT;
            }
        }

        // Turns the bend offset with the sprite, so the star and the ball's path stay on the same
        // corner.
        offset = offset.Rotate(-90);

        // notRoll lets callers rotate without triggering a roll check.
        if (!notRoll)
        {
            GameManager.Instance.CheckRollTheBall(false);
        }
    }
}
