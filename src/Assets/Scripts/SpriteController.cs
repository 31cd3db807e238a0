/*
 * Animates a sprite sheet by moving the texture offset and scale on this object's renderer
 * material. The sheet is a totalColCount by totalRowCount grid of cells numbered row by row from
 * the top left. A clip is numberOfFrames cells starting at animStartIndex. Awake sets the first
 * clip from inspector values, the SetAnimation overloads and ChangeStillImage swap clips, and
 * Update advances a cell each 1/fps seconds.
 */
using UnityEngine;

[DoNotSerialize]
public class SpriteController : MonoBehaviour {
    public int totalColCount = 4;
    public int totalRowCount = 4;
    public int totalCells = 4;
    public int startingFrames = 1;
    public int startingIndex = 0;

    private Vector2 offset;
    private bool changeImage = true;
    private Vector2 size; 

    //Animation variables
    private int animStartIndex = 0;
    public int AnimStartIndex {
        set {
            animStartIndex = value;
        }
    }

    private int numberOfFrames = 0;
    public int NumberOfFrames {
        set {
            numberOfFrames = value;
        }
    }

    public int fps = 1;
    private double timeBetweenFrames = 0;
    private double timeSinceFrameChange = 0;

    private int currentIndex = 0;

    private bool playOneShot = false;
    void Awake() {
        animStartIndex = startingIndex;
        numberOfFrames = startingFrames;

        // With fps 0 this becomes infinity, so frames change only when changeImage is set.
        timeBetweenFrames = (1d/fps);
        currentIndex = startingIndex; 

        // Each cell's share of the texture, e.g. 4 columns and 4 rows give 0.25 by 0.25.
        size = new Vector2(1.0f / totalColCount, 1.0f / totalRowCount);
    }

    void Update() {
        SetSpriteRowAnimation();
    }

    public void SetAnimation( int index, int numFrames, int firstFrame)
    {
        AnimStartIndex = index;
        currentIndex = firstFrame;
        changeImage = true;
        numberOfFrames = numFrames;
        playOneShot = false;
    }

    public void SetAnimation( int index, int numFrames)
    {
        AnimStartIndex = index;
        currentIndex = index;
        changeImage = true;
        numberOfFrames = numFrames;
        playOneShot = false;
    }

    public void SetAnimation(int index, int numFrames, bool playOnce)
    {
        AnimStartIndex = index;
        currentIndex = index;
        changeImage = true;
        numberOfFrames = numFrames;
        playOneShot = playOnce;
    }

    public void ChangeStillImage(int index) {
        AnimStartIndex = index;
        currentIndex = index;
        changeImage = true;
        numberOfFrames = 1;
        playOneShot = false;
    }

    void SetSpriteRowAnimation()
    {
        timeSinceFrameChange += Time.deltaTime;

        // changeImage makes a new clip's first cell show on the next Update without waiting for
        // the timer.
        if (timeSinceFrameChange >= timeBetweenFrames || changeImage )
        {
            changeImage = false;
            timeSinceFrameChange = 0;

            int colNumber = currentIndex % totalColCount;
            int rowNumber = currentIndex / totalColCount;

            // Texture v runs bottom to top, so rows count down from 1; e.g. cell 5 of a 4 by 4
            // sheet is column 1, row 1, giving (0.25, 0.49).
            offset = new Vector2(colNumber * size.x, 1 - size.y - rowNumber * size.y - .01f);

            this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
            this.GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);

            currentIndex += 1;

            // Past the clip's last cell: loop to its start, or for a one-shot clip hold the last
            // shown cell, e.g. SetAnimation(4, 3, true) shows 4, 5, 6 and then stays on 6.
            if (currentIndex >= animStartIndex + numberOfFrames)
            {

                if (playOneShot) {
                    numberOfFrames = 1;
                    animStartIndex = currentIndex - 1;
                    playOneShot = false;
                }

                currentIndex = animStartIndex;
            }

            if (currentIndex >= totalCells)
            {
                currentIndex = 0;
            }
        }
    }
}
