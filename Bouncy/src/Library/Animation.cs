using System.Linq;

namespace Bouncy.Library
{
    /// <summary>
    /// Plays frames from startFrame to endFrame inclusive, in either direction, with one step per
    /// msPerFrame milliseconds.
    /// </summary>
    public class Animation
    {
        int currentFrame;
        readonly string description;
        int endFrame;
        bool isPaused;
        bool isPlaying;
        float msCount;
        /// <summary>
        /// The constructor always overwrites this default.
        /// </summary>
        readonly int msPerFrame = 1000;
        bool reversing;
        FaceDirection faceDirection;
        int startFrame;
        AnimationType animationType;

        public Animation(
            string newDescription,
            int newStartFrame,
            int newEndFrame,
            int newMsPerFrame,
            AnimationType aType)
        {
            description = newDescription;
            startFrame = newStartFrame;
            endFrame = newEndFrame;
            msPerFrame = newMsPerFrame;
            animationType = aType;
            // Reset leaves the animation stopped, so Play must be called before it advances.
            Reset();
        }


        public void ToggleFaceDirection()
        {
            if (faceDirection == FaceDirection.Left)
            {
                faceDirection = FaceDirection.Right;
            }
            else
            {
                faceDirection = FaceDirection.Left;
            }

        }

        public int CurrentFrame
        {
            get { return currentFrame; }
        }

        public string Name
        {
            get { return description; }
        }
        public bool IsLookingLeft
        {
            get { return faceDirection == FaceDirection.Left; }
        }

        public void pause()
        {
            if (isPlaying && !isPaused)
            {
                isPaused = true;
            }
        }

        /// <summary>
        /// Play restarts at startFrame even when the animation is already playing.
        /// </summary>
        public void Play()
        {
            currentFrame = startFrame;
            isPlaying = true;
            isPaused = false;
            msCount = 0;
        }

        public bool IsPlaying
        {
            get { return isPlaying; }
        }

        public void Reset()
        {
            // ViceVersa may have swapped the ends mid-cycle. Swapping them back restores the range
            // given to the constructor.
            if (reversing)
            {
                reversing = false;
                int tempFrame = startFrame;
                startFrame = endFrame;
                endFrame = tempFrame;
            }
            currentFrame = startFrame;
            msCount = 0;
            isPaused = false;
            isPlaying = false;
        }

        public void Resume()
        {
            if (isPlaying && isPaused)
            {
                isPaused = false;
            }
        }

        public void SetAnimationType(AnimationType newAnimationType)
        {
            animationType = newAnimationType;
        }

        public void Stop()
        {
            Reset();
        }

        public void Update(int gameTimeMilliseconds)
        {
            // Let's not update if we're not playing, or if it's paused.
            if (isPlaying && !isPaused)
            {
                //update ms count with ms since last frame was shown
                msCount += gameTimeMilliseconds;
            }

            // Is enough time elapsed between frames to draw a new frame?
            if (isPlaying && !isPaused && msCount >= msPerFrame)
            {
                /* ok, time to draw a new frame. 
                 * Reset accumulated ms count (which we can do because we now know at
                 * least msPerFrame time has passed so we don't need to 
                 * maintain it)
                 * .
                 */
                msCount -= msPerFrame;

                // Each Update takes at most one frame step, however much time passed, and the
                // leftover milliseconds carry over. Example: with msPerFrame 100, an update of 250
                // ms steps once and keeps 150.
                bool animationComplete = false;

                // An endFrame below startFrame runs backwards, which is how ViceVersa plays its
                // swapped range.
                if (endFrame >= startFrame)
                {
                    //increment
                    currentFrame++;
                    if (currentFrame > endFrame)
                    {
                        animationComplete = true;
                    }
                }
                else
                {
                    currentFrame--;
                    if (currentFrame < endFrame)
                    {
                        animationComplete = true;
                    }
                }

                //make sure it is alright to draw new frame frame
                if (animationComplete)
                {
                    //based on animation type, figure out what to do
                    switch (animationType)
                    {
                        case AnimationType.Loop:
                            //animation is done start again from beginning
                            currentFrame = startFrame;
                            break;

                        // Reset clears isPlaying, so Sprite.Update shows cell 0 from then on.
                        case AnimationType.Once:
                            //stop animation after last frame is shown
                            Reset();
                            break;

                        case AnimationType.ViceVersa:
                            //reverse elements in list and play them back in current order. 
                            reversing = !reversing;
                            // Swapping the ends makes the next pass run the other way, and
                            // reversing records the swap so Reset can undo it. Setting msCount to
                            // msPerFrame makes the next Update step at once, so the end frame is
                            // not held for an extra period.
                            int swap = startFrame;
                            startFrame = endFrame;
                            endFrame = swap;
                            //current frame was just overwritten by last swap
                            currentFrame = startFrame;

                            //do not time wait to show next frame
                            msCount = msPerFrame;
                            break;

                        // The facing flips and the animation stops, so the next Play runs the same
                        // frames facing the other way.
                        case AnimationType.OnceThenFlip:
                            ToggleFaceDirection();
                            Reset();
                            break;
                    }

                }
            }
        }

    }
}
