/*
 * Serializable tile data for one board cell: current and final grid position, orientation codes,
 * role flags and pickup flags. The copy constructor duplicates every field, IsSame compares only a
 * subset of them, and Rotate advances pipeOrientation through the OrientationType pipe shapes.
 */
using System;
using UnityEngine;

[Serializable]//更改Inspector視圖顯示數據
public class Block
{
    public int x;
    public int y;
    public int xFinal;
    public int yFinal;
    public bool isHome;
    public bool isDestination;
    public bool isLocked;
    public bool canRotate;

    /// <summary>
    /// Defaults to -1 rather than 0, and the copy constructor carries the value over.
    /// </summary>
    public int holeIdx = -1;

    public int orientation;
    public int orientationFinal;

    public int pipeOrientation;

    public int originalX;
    public int originalY;
    public bool isAnswer = false;
    public bool isHold = false;
    public bool haveStar = false;
    public bool flexibleHome = false;
    public bool haveStar2 = false;

    public Block() { }

    /// <summary>
    /// Field-by-field copy that covers every field declared here, so any new field needs a line
    /// added here too or copies will lose it.
    /// </summary>
    public Block(Block b)
    {
        x = b.x;
        y = b.y;
        xFinal = b.xFinal;
        yFinal = b.yFinal;
        isHome = b.isHome;
        isDestination = b.isDestination;
        isLocked = b.isLocked;
        canRotate = b.canRotate;
        orientation = b.orientation;
        orientationFinal = b.orientationFinal;
        pipeOrientation = b.pipeOrientation;
        originalX = b.originalX;
        originalY = b.originalY;
        isAnswer = b.isAnswer;
        isHold = b.isHold;

        holeIdx = b.holeIdx;

        haveStar = b.haveStar;
        flexibleHome = b.flexibleHome;
        haveStar2 = b.haveStar2;
    }

    /// <summary>
    /// Compares only positions, final positions, pipeOrientation, flexibleHome and both star flags.
    /// Role flags such as isHome, isLocked and canRotate, the orientation pair, the original
    /// coordinates and holeIdx are ignored, so two blocks that differ only there count as the same.
    /// </summary>
    public bool IsSame(Block b)
    {
        bool r = true;
        r &= this.x == b.x;
        r &= this.y == b.y;
        r &= this.xFinal == b.xFinal;
        r &= this.yFinal == b.yFinal;
        r &= this.pipeOrientation == b.pipeOrientation;
        r &= this.flexibleHome == b.flexibleHome;
        r &= this.haveStar == b.haveStar;
        r &= this.haveStar2 == b.haveStar2;

        return r;
    }

    /// <summary>
    /// Turns the pipe a quarter step. The two straights swap with each other, and the four bends
    /// cycle BendLT, BendTR, BendRD, BendDL and back to BendLT. Blank, the Half shapes, Final,
    /// DualBend and Cross are left unchanged, and so is any unlisted value.
    /// </summary>
    public void Rotate()
    {
        switch (pipeOrientation)
        {
            case (int)OrientationType.Blank:
                break;

            case (int)OrientationType.Straight1:
                pipeOrientation = (int)OrientationType.Straight2;
                break;

            case (int)OrientationType.Straight2:
                pipeOrientation = (int)OrientationType.Straight1;
                break;

            case (int)OrientationType.BendLT:
                pipeOrientation = (int)OrientationType.BendTR;
                break;

            case (int)OrientationType.BendTR:
                pipeOrientation = (int)OrientationType.BendRD;
                break;

            case (int)OrientationType.BendRD:
                pipeOrientation = (int)OrientationType.BendDL;
                break;

            case (int)OrientationType.BendDL:
                pipeOrientation = (int)OrientationType.BendLT;
                break;

            case (int)OrientationType.Half1:
                break;

            case (int)OrientationType.Half2:
                break;

            case (int)OrientationType.Half3:
                break;

            case (int)OrientationType.Half4:
                break;

            case (int)OrientationType.Final:
                break;

            case (int)OrientationType.DualBend1:
                break;

            case (int)OrientationType.DualBend2:
                break;

            case (int)OrientationType.Cross:
                break;
        }
    }
}
