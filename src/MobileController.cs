/*
 * Turns the first two touches into coarse swipe directions. When a finger's touch begins, its
 * start position is stored under its fingerId. On later phases, the offset from that start is
 * normalised and classed by direction. Results are appended in touch order, and
 * PlayerMovement.CheckSwipe reads them by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileController
{
    /// <summary>
    /// Holds the start position for each fingerId. An entry is overwritten on each new Began and is
    /// never removed.
    /// </summary>
    Dictionary<int, Vector2> starts = new Dictionary<int, Vector2>();

    public List<Swipe> GetSwipes()
    {
        List<Swipe> swipes = new List<Swipe>();
        if (Input.touchCount > 0)
        {
            Touch  touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // The start point is reset only on Began, so each finger keeps its earlier start,
                // whatever its index, until it begins a new touch.
                starts[touch.fingerId] = touch.position;
            }

            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Ended)
            {
                // GetValueOrDefault gives Vector2.zero for a finger with no stored start, so the
                // offset is then measured from the screen origin. Example: start (100,100) and
                // current (110,200) give offset (10,100), which normalises to about (0.0995,
                // 0.995) and yields Up only.
                Vector2 currentSwipe = touch.position - starts.GetValueOrDefault(touch.fingerId);
                // Normalize leaves a zero offset at zero, which then matches no direction.
                currentSwipe.Normalize();
                if (currentSwipe.y > 0 && Mathf.Abs(currentSwipe.x) < 0.5f)
                {
                    swipes.Add(Swipe.Up);
                }
                else if(currentSwipe.y < 0 && Mathf.Abs(currentSwipe.x) < 0.5f)
                {
                    swipes.Add(Swipe.Down);
                }

                // A unit vector cannot have both parts below 0.5 in size, nor pass a vertical test
                // and a horizontal test together. Each touch therefore adds at most one swipe, and
                // diagonal offsets add none.
                if(currentSwipe.x > 0 && Mathf.Abs(currentSwipe.y) < 0.5f)
                {
                    swipes.Add(Swipe.Right);
                }
                else if (currentSwipe.x < 0 && Mathf.Abs(currentSwipe.y) < 0.5f)
                {
                    swipes.Add(Swipe.Left);
                }
            }

            // The second touch goes through the same steps after the first. If the first touch
            // added nothing, the second touch's swipe ends up at index 0.
            if(Input.touchCount > 1)
            {
                touch = Input.GetTouch(1);
                if (touch.phase == TouchPhase.Began)
                {
                    starts[touch.fingerId] = touch.position;
                }

                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Ended)
                {
                    Vector2 currentSwipe = touch.position - starts.GetValueOrDefault(touch.fingerId);
                    currentSwipe.Normalize();
                    if (currentSwipe.y > 0 && Mathf.Abs(currentSwipe.x) < 0.5f)
                    {
                        swipes.Add(Swipe.Up);
                    }
                    else if (currentSwipe.y < 0 && Mathf.Abs(currentSwipe.x) < 0.5f)
                    {
                        swipes.Add(Swipe.Down);
                    }

                    if (currentSwipe.x > 0 && Mathf.Abs(currentSwipe.y) < 0.5f)
                    {
                        swipes.Add(Swipe.Right);
                    }
                    else if (currentSwipe.x < 0 && Mathf.Abs(currentSwipe.y) < 0.5f)
                    {
                        swipes.Add(Swipe.Left);
                    }
                }
            }

        }

        return swipes;

    }

}
