using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Animations.Confetti.Types
{
    /// <summary>
    /// Motion of one confetto on each axis and in rotation. It moves with constant acceleration
    /// until an optional target velocity is reached, then moves linearly at that velocity. The
    /// setters configure it, Prepare computes when it leaves the bound, ApplyUpdate advances it,
    /// and Draw renders it. The touch handlers let the user drag and fling it.
    /// </summary>
    public abstract class Confetto
    {
        private static int MAX_ALPHA = 255;

        private Matrix matrix = new Matrix();

        private Paint workPaint = new Paint(PaintFlags.AntiAlias);

        private float[] workPairs = new float[2];

        /// <summary>
        /// Sentinel for initialDelay. The next ApplyUpdate replaces it with that call's time, so a
        /// flung piece starts moving from the moment of release.
        /// </summary>
        private static long RESET_ANIMATION_INITIAL_DELAY = -1;

        /// <summary>
        /// The bound.
        /// </summary>
        private Rect bound;

        /// <summary>
        /// The time before the {@link Confetto} start animating.
        /// </summary>
        private long initialDelay;

        /// <summary>
        /// The initial position's x.
        /// </summary>
        private float initialX;

        /// <summary>
        /// The initial position's y.
        /// </summary>
        private float initialY;

        /// <summary>
        /// The initial velocity x.
        /// </summary>
        private float initialVelocityX;

        /// <summary>
        /// The initial velocity y.
        /// </summary>
        private float initialVelocityY;

        /// <summary>
        /// The acceleration x.
        /// </summary>
        private float accelerationX;

        /// <summary>
        /// The acceleration y.
        /// </summary>
        private float accelerationY;

        /// <summary>
        /// The target velocity x, is <code>null</code> when it will not slow down/speed up between a specific speed.
        /// </summary>
        private float? targetVelocityX;

        /// <summary>
        /// The target velocity y, is <code>null</code> when it will not slow down/speed up between a specific speed.
        /// </summary>
        private float? targetVelocityY;

        /// <summary>
        /// The millis to reach target velocity x.
        /// </summary>
        private long? millisToReachTargetVelocityX;

        /// <summary>
        /// The millis to reach target velocity y.
        /// </summary>
        private long? millisToReachTargetVelocityY;

        /// <summary>
        /// The initial rotation.
        /// </summary>
        private float initialRotation;

        /// <summary>
        /// The initial rotational velocity.
        /// </summary>
        private float initialRotationalVelocity;

        /// <summary>
        /// The rotational acceleration.
        /// </summary>
        private float rotationalAcceleration;

        /// <summary>
        /// The target rotational velocity, is <code>null</code> when it will not slow down/speed up between a specific speed.
        /// </summary>
        private float? targetRotationalVelocity;

        /// <summary>
        /// The millis to reach target rotational velocity.
        /// </summary>
        private long? millisToReachTargetRotationalVelocity;

        /// <summary>
        /// The time before for this {@link Confetto} to disappear.
        /// </summary>
        private long ttl;

        /// <summary>
        /// The interpolator to use to fade out each confetto.
        /// </summary>
        private IInterpolator fadeOutInterpolator;

        /// <summary>
        /// The millis time to reach the bound. Not taking into account {@link #ttl} or {@link #fadeOutInterpolator}.
        /// </summary>
        private float millisToReachBound;

        /// <summary>
        /// The percentage animated.
        /// </summary>
        private float percentageAnimated;

        /// <summary>
        /// The current x position.
        /// </summary>
        private float currentX;

        /// <summary>
        /// The current y position.
        /// </summary>
        private float currentY;

        /// <summary>
        /// The current rotation.
        /// </summary>
        private float currentRotation;

        /// <summary>
        /// The current x velocity.
        /// </summary>
        protected float currentVelocityX;

        /// <summary>
        /// The current y velocity.
        /// </summary>
        protected float currentVelocityY;

        /// <summary>
        /// The current rotational velocity.
        /// </summary>
        protected float currentRotationalVelocity;

        /// <summary>
        /// The current alpha.
        /// </summary>
        private int alpha;

        /// <summary>
        /// Whether the animation is running.
        /// </summary>
        private bool startedAnimation;

        /// <summary>
        /// Whether the animation of the <code>this</code> is different that the global animation.
        /// </summary>
        private bool terminated;

        /// <summary>
        /// Simple variable representing whether the user is touching a {@link Confetto}.
        /// </summary>
        private bool touchOverride;

        /// <summary>
        /// The velocity tracker.
        /// </summary>
        private VelocityTracker velocityTracker;

        /// <summary>
        /// The overriden x when the user is manually touching a {@link Confetto}.
        /// </summary>
        private float overrideX;

        /// <summary>
        /// The overriden y when the user is manually touching a {@link Confetto}.
        /// </summary>
        private float overrideY;

        /// <summary>
        /// The overriden velocity x when the user is manually touching a {@link Confetto}.
        /// </summary>
        private float overrideVelocityX;

        /// <summary>
        /// The overriden velocity y when the user is manually touching a {@link Confetto}.
        /// </summary>
        private float overrideVelocityY;

        /// <summary>
        /// The overriden delta x when the user is manually touching a {@link Confetto}.
        /// </summary>
        private float overrideDeltaX;

        /// <summary>
        /// The overriden delta y when the user is manually touching a {@link Confetto}.
        /// </summary>
        private float overrideDeltaY;

        public abstract int GetWidth();

        public abstract int GetHeight();

        /// <param name="canvas"> the canvas. </param>
        protected abstract void DrawInternal(Canvas canvas, Matrix matrix, Paint paint, float x, float y, float rotation, float percentAnimated);

        /// <summary>
        /// Must run after the setters and before ApplyUpdate, because millisToReach* and
        /// millisToReachBound are only computed here. millisToReachBound is also the divisor for
        /// the fade and progress values.
        /// </summary>
        public void Prepare(Rect bound)
        {
            this.bound = bound;

            millisToReachTargetVelocityX = ComputeMillisToReachTarget(targetVelocityX, initialVelocityX, accelerationX);
            millisToReachTargetVelocityY = ComputeMillisToReachTarget(targetVelocityY, initialVelocityY, accelerationY);
            millisToReachTargetRotationalVelocity = ComputeMillisToReachTarget(targetRotationalVelocity, initialRotationalVelocity, rotationalAcceleration);
            // A negative ttl means no time limit. The bound crossings below can still shorten the
            // lifetime.
            millisToReachBound = ttl >= 0 ? ttl : long.MaxValue;

            // The piece counts as out horizontally once its left edge passes bound.Right, or once
            // it is a full width left of bound.Left.
            long millisToReahBoundX = ComputeBound(initialX,
                    initialVelocityX,
                    accelerationX,
                    millisToReachTargetVelocityX,
                    targetVelocityX,
                    bound.Left - GetWidth(),
                    bound.Right);
            millisToReachBound = Math.Min(millisToReahBoundX, millisToReachBound);

            long millisToReachBoundY = ComputeBound(initialY,
                    initialVelocityY,
                    accelerationY, millisToReachTargetVelocityY,
                    targetVelocityY, bound.Top - GetHeight(),
                    bound.Bottom);
            millisToReachBound = Math.Min(millisToReachBoundY, millisToReachBound);
            ConfigurePaint(workPaint);
        }

        /// <summary>
        /// Checks whether the specified location intercepts the current location of this {@link Confetto}.
        /// </summary>
        /// <param name="x"> the dest x location. </param>
        /// <param name="y"> the dest y location. </param>
        /// <returns> <code>true</code> if this {@link Confetto} is intercepting, otherwise <code>false</code>. </returns>
        private bool DoesLocationIntercept(float x, float y)
        {
            // Hit test against the unrotated width and height box at the current position.
            // Rotation is ignored and the edges are inclusive.
            return currentX <= x && x <= currentX + GetWidth() && currentY <= y && y <= currentY + GetHeight();
        }

        /// <param name="evn"> the event. </param>
        /// <returns> <code>true</code> if the touch event intercepts with this {@link Confetto}. </returns>
        public bool OnTouchDown(MotionEvent evn)
        {
            float evX = evn.GetX();
            float evY = evn.GetY();
            if (DoesLocationIntercept(evX, evY))
            {
                touchOverride = true;
                overrideX = evX;
                overrideY = evY;
                // Offset from the finger to the piece's top-left corner, kept so the piece does
                // not jump under the finger while dragged.
                overrideDeltaX = currentX - evX;
                overrideDeltaY = currentY - evY;
                // Obtained here and recycled in OnTouchUp. OnTouchMove and OnTouchUp use it, so
                // they may only follow an OnTouchDown that returned true.
                velocityTracker = VelocityTracker.Obtain();
                velocityTracker.AddMovement(evn);
                return true;
            }
            return false;
        }

        /// <param name="evn"> the event. </param>
        public void OnTouchMove(MotionEvent evn)
        {
            overrideX = evn.GetX();
            overrideY = evn.GetY();
            velocityTracker.AddMovement(evn);
            // Units of 1 give velocity in pixels per millisecond, the unit used by the motion
            // equations.
            velocityTracker.ComputeCurrentVelocity(1);
            overrideVelocityX = velocityTracker.XVelocity;
            overrideVelocityY = velocityTracker.YVelocity;
        }

        /// <param name="evn"> the event. </param>
        public void OnTouchUp(MotionEvent evn)
        {
            velocityTracker.AddMovement(evn);
            velocityTracker.ComputeCurrentVelocity(1);
            // Restart the flight from the release point with the fling velocity. Acceleration,
            // targets and ttl are kept, and Prepare recomputes the exit time from the new start.
            initialDelay = RESET_ANIMATION_INITIAL_DELAY;
            initialX = evn.GetX() + overrideDeltaX;
            initialY = evn.GetY() + overrideDeltaY;
            initialVelocityX = velocityTracker.XVelocity;
            initialVelocityY = velocityTracker.YVelocity;
            initialRotation = currentRotation;
            velocityTracker.Recycle();
            velocityTracker = null;
            Prepare(bound);
            touchOverride = false;
        }

        /// <summary>
        /// Computes the number of millis to reach the specific target velocity.
        /// </summary>
        protected static long? ComputeMillisToReachTarget(float? targetVelocity, float initialVelocity, float acceleration)
        {
            // Returns (target - initial) / acceleration, floored at 0. For example, target 0.5,
            // initial 0.1 and acceleration 0.002 give 200 ms. Without acceleration, the result is
            // 0 (target reached at once) only when the target is below the initial velocity, and
            // otherwise null (no switch to the target).
            if (targetVelocity != null)
            {
                if (acceleration != 0)
                {
                    long millis = (long)((targetVelocity - initialVelocity) / acceleration);
                    return millis > 0 ? millis : 0;
                }
                else if (targetVelocity < initialVelocity)
                {
                    return 0L;
                }
            }
            return null;
        }

        /// <summary>
        /// Computes the maximum or minimum bound based on the initial position, velocity, acceleration and fadeout.
        /// </summary>
        /// <param name="initialPos"> the initial position. </param>
        /// <param name="velocity"> the velocity. </param>
        /// <param name="acceleration"> the acceleration. </param>
        /// <param name="targetTime"> the time it will take to reach targetVelocity. </param>
        /// <param name="targetVelocity"> the target velocity. </param>
        /// <param name="minBound"> the bound's position's min value. </param>
        /// <param name="maxBound"> the bound's position's max value. </param>
        protected static long ComputeBound(float initialPos, float velocity, float acceleration, long? targetTime, float? targetVelocity, int minBound, int maxBound)
        {
            // Returns the smallest positive time in ms at which the position reaches the bound, or
            // long.MaxValue if it never does. The side is the one the acceleration points to or,
            // with no acceleration, the velocity.
            if (acceleration != 0)
            {
                int bound = acceleration > 0 ? maxBound : minBound;
                if (targetTime == null || targetTime < 0)
                {
                    // These are the roots of 0.5*a*t² + v*t + (x0 - bound) = 0. For example, a =
                    // 0.002, v = 0, x0 = 0 and bound = 100 give sqrt(0.4) ≈ 0.632, so the roots
                    // are -316 and 316 and the result is 316 ms. A negative discriminant gives
                    // NaN, which fails both > 0 tests and yields long.MaxValue.
                    double equation = Math.Sqrt(2 * acceleration * bound - 2 * acceleration * initialPos + velocity * velocity);
                    double ret = (-equation - velocity) / acceleration;
                    if (ret > 0)
                    {
                        return (long)ret;
                    }
                    double ret2 = (equation - velocity) / acceleration;
                    if (ret2 > 0)
                    {
                        return (long)ret2;
                    }
                    else
                    {
                        return long.MaxValue;
                    }
                }
                else
                {
                    long time = targetTime.GetValueOrDefault();
                    float target = targetVelocity.GetValueOrDefault();
                    // After the target time the motion is linear at the target velocity. This
                    // solves x(time) + target * (t - time) = bound for t.
                    double timeToTargetVelocityPosition = (bound - initialPos - velocity * time - 0.5 * acceleration * time * time + target * time) / target;
                    if (timeToTargetVelocityPosition > 0)
                    {
                        return (long)timeToTargetVelocityPosition;
                    }
                    else
                    {
                        return long.MaxValue;
                    }
                }
            }
            else
            {
                // With no acceleration the speed is constant: the target velocity if a target time
                // exists (it is then reached at once), otherwise the initial velocity.
                float v = targetTime == null ? velocity : targetVelocity.GetValueOrDefault();
                int bound = v > 0 ? maxBound : minBound;
                if (v != 0)
                {
                    // For example, bound 500, start 100 and v 0.4 px/ms give 1000 ms.
                    double time = (bound - initialPos) / v;
                    if (time > 0)
                    {
                        return (long)time;
                    }
                    else
                    {
                        return long.MaxValue;
                    }
                }
                else
                {
                    return long.MaxValue;
                }
            }
        }

        /// <summary>
        /// Resets the confetti as default.
        /// </summary>
        public void Reset()
        {
            // Returns all motion settings to their defaults so the instance can be reused. The
            // bound and the touch state are left unchanged, and Prepare must run again.
            initialDelay = 0;

            initialX = initialY = 0;

            initialVelocityX = initialVelocityY = 0;

            accelerationX = accelerationY = 0;

            targetVelocityX = targetVelocityY = null;
            millisToReachTargetVelocityX = millisToReachTargetVelocityY = null;

            initialRotation = 0;

            initialRotationalVelocity = 0;

            rotationalAcceleration = 0;

            targetRotationalVelocity = null;

            millisToReachTargetRotationalVelocity = null;

            // Unless ttl is set again, Prepare then gives a zero lifetime and the piece ends on
            // its first update.
            ttl = 0;

            millisToReachBound = 0;

            percentageAnimated = 0;

            fadeOutInterpolator = null;

            currentX = currentY = 0;

            currentVelocityX = currentVelocityY = 0;

            currentRotation = 0;

            alpha = MAX_ALPHA;

            startedAnimation = false;

            terminated = false;
        }

        /// <summary>
        /// Configures the paint.
        /// </summary>
        /// <param name="paint"> the paint to configure. </param>
        protected void ConfigurePaint(Paint paint)
        {
            paint.Alpha = alpha;
        }

        /// <summary>
        /// Computes the new positions based on the current passed time.
        /// </summary>
        public bool ApplyUpdate(long passedTime)
        {
            // First update after a touch release: this time becomes the new start.
            if (initialDelay == RESET_ANIMATION_INITIAL_DELAY)
            {
                initialDelay = passedTime;
            }
            long time = passedTime - initialDelay;
            // Until initialDelay has passed, the state does not advance and Draw skips the piece.
            startedAnimation = time >= 0;
            if (startedAnimation && !terminated)
            {
                ComputeDistance(workPairs, time, initialX, initialVelocityX, accelerationX, millisToReachTargetVelocityX, targetVelocityX);
                currentX = workPairs[0];
                currentVelocityX = workPairs[1];
                ComputeDistance(workPairs, time, initialY, initialVelocityY, accelerationY, millisToReachTargetVelocityY, targetVelocityY);
                currentY = workPairs[0];
                currentVelocityY = workPairs[1];
                ComputeDistance(workPairs, time, initialRotation, initialRotationalVelocity, rotationalAcceleration, millisToReachTargetRotationalVelocity, targetRotationalVelocity);
                currentRotation = workPairs[0];
                currentRotationalVelocity = workPairs[1];
                if (fadeOutInterpolator != null)
                {
                    // The fade input is the elapsed fraction of the lifetime. For example, 900 of
                    // 1000 ms gives 0.9, where the default interpolator starts fading.
                    float factor = fadeOutInterpolator.GetInterpolation(time / millisToReachBound);
                    alpha = (int)(factor * MAX_ALPHA);
                }
                else
                {
                    alpha = MAX_ALPHA;
                }
                // While the user holds the piece it never terminates, even past its lifetime.
                terminated = !touchOverride && time >= millisToReachBound;
                // Capped at 1 so DrawInternal receives a progress value no greater than 1.
                percentageAnimated = Math.Min(1, time / millisToReachBound);
            }
            return !terminated;
        }

        /// <summary>
        /// Computes the distance at the specified time. The first value is the distance; the second value is the current velocity.
        /// </summary>
        /// <param name="pair"> the variable representing the return value. </param>
        /// <param name="t"> the time. </param>
        /// <param name="xi"> the initial position. </param>
        /// <param name="vi"> the initial velocity. </param>
        /// <param name="ai"> the acceleration. </param>
        /// <param name="targetTime"> the target time when the velocity will reach the specific value. </param>
        /// <param name="vTarget"> the target velocity when it reaches the target time. </param>
        private void ComputeDistance(float[] pair, long t, float xi, float vi, float ai, long? targetTime, float? vTarget)
        {
            pair[1] = ai * t + vi;
            // Before the target time the piece moves with constant acceleration. After it, the
            // position is the one reached at the target time plus linear travel at the target
            // velocity.
            if (targetTime == null || t < targetTime)
            {
                pair[0] = xi + vi * t + 0.5f * ai * t * t;
            }
            else
            {
                long target = targetTime.GetValueOrDefault();
                pair[0] = xi + vi * target + 0.5f * ai * target * target + (t - target) * vTarget.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Draw on to the canvas.
        /// </summary>
        /// <param name="canvas"> the canvas. </param>
        public void Draw(Canvas canvas)
        {
            // While dragged, the piece follows the finger plus the grab offset and reports the
            // finger's velocity, whatever its physics state.
            if (touchOverride)
            {
                currentVelocityX = overrideVelocityX;
                currentVelocityY = overrideVelocityY;
                Draw(canvas, overrideX + overrideDeltaX, overrideY + overrideDeltaY, currentRotation, percentageAnimated);
            }
            else if (startedAnimation && !terminated)
            {
                Draw(canvas, currentX, currentY, currentRotation, percentageAnimated);
            }
        }

        private void Draw(Canvas canvas, float x, float y, float rotation, float percentageAnimated)
        {
            canvas.Save();
            // Limits drawing to the bound. Save and Restore keep the clip from affecting other
            // pieces.
            canvas.ClipRect(bound);
            // The matrix is reused for every draw, so it is reset to identity before DrawInternal
            // adds translation and rotation.
            matrix.Reset();
            workPaint.Alpha = alpha;
            DrawInternal(canvas, matrix, workPaint, x, y, rotation, percentageAnimated);
            canvas.Restore();
        }

        /// <summary>
        /// The setters only store raw values. The derived timings are computed in Prepare, so call
        /// it after changing them.
        /// </summary>
        public void SetInitialDelay(long val)
        {
            initialDelay = val;
        }

        public void SetInitialX(float val)
        {
            initialX = val;
        }

        public void SetInitialY(float val)
        {
            initialY = val;
        }

        public void SetInitialVelocityX(float val)
        {
            initialVelocityX = val;
        }

        public void SetInitialVelocityY(float val)
        {
            initialVelocityY = val;
        }

        public void SetAccelerationX(float val)
        {
            accelerationX = val;
        }

        public void SetAccelerationY(float val)
        {
            accelerationY = val;
        }

        public void SetTargetVelocityX(float? val)
        {
            targetVelocityX = val;
        }

        public void SetTargetVelocityY(float? val)
        {
            targetVelocityY = val;
        }

        public void SetInitialRotation(float val)
        {
            initialRotation = val;
        }

        public void SetInitialRotationalVelocity(float val)
        {
            initialRotationalVelocity = val;
        }

        public void SetRotationalAcceleration(float val)
        {
            rotationalAcceleration = val;
        }

        public void SetTargetRotationalVelocity(float? val)
        {
            targetRotationalVelocity = val;
        }

        /// <summary>
        /// A negative value means no time limit. A value of 0 makes the piece end on its first
        /// update.
        /// </summary>
        public void SetTTL(long val)
        {
            ttl = val;
        }

        /// <summary>
        /// Null keeps alpha at full for the whole flight.
        /// </summary>
        public void SetFadeOut(IInterpolator fadeOutInterpolator)
        {
            this.fadeOutInterpolator = fadeOutInterpolator;
        }
    }
}
