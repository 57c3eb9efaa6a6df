/*
 * Moves a sprite character whose orientation is a 2D matrix: the facing, feet and head directions
 * come from multiplying fixed unit vectors by TransformationMatrix. GetNextX and GetNextY turn Vx,
 * the speed along the facing, and Vy, the speed toward the feet, into screen movement for that
 * orientation. Update runs each frame: it applies jump and gravity, resolves collisions against
 * Game2D.MegaGrid and moves. It then either starts a transformation the player overlaps or, for
 * players not affected by transformations, drops new ones on a timer. Starting a transformation
 * snapshots the old pose, applies the reflection or rotation to this player and its
 * PlayerChildren, and holds ANIMATED until AnimationTimer runs out. Draw picks the texture set
 * from the matrix's rotation and flips it by its reflection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using SilverArcade.SilverSprite.Graphics;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Audio;
using System.Collections.Generic;
namespace SuperTransformation
{
    public class Player
    {
        /// <summary>
        /// Speeds are per Update call, not per second: Gravity is added to Vy each frame and Vy to
        /// the position, so a jump at -10 with Gravity 0.25 rises for about 40 frames.
        /// </summary>
        public float JUMP_VELOCITY = -10;
        public float WALK_VELOCITY = 1.5f;
        public float JUMP_WALK_VELOCITY  = 3;
        public Rectangle CurrentRectangle;
        public Rectangle PreviousRectangle;
        public static SoundEffect JUMP_SOUND;
        /// <summary>
        /// Applies the side effects of entering a state and then stores it. Entering WALKING
        /// recomputes WalkOffset from the position along the facing axis: for Width 32, four
        /// textures and X 100 at WALK_VELOCITY 1.5, X % 128 is 100 and ScaleWalk gives 300.
        /// </summary>
        public void SwitchState(State NewState)
        {
            Direction FacingDirection = GetFacingDirection(TransformationMatrix);
            switch (NewState)
            {

                case State.WALKING: 
                   if(FacingDirection==Direction.Right || FacingDirection == Direction.Left ){
                       WalkOffset = ScaleWalk(X % (Width*CurrentTextures.Length));
                   }
                   else if (FacingDirection == Direction.Up || FacingDirection == Direction.Down)
                   {
                       WalkOffset = ScaleWalk(Y % (Height*CurrentTextures.Length));
                   }
                   
                   // Only the sign of Vx is kept and its size replaced, so a Vx of 0 stays 0.
                   Vx = Math.Sign(Vx) * WALK_VELOCITY;
                   break;
                case State.JUMPING:
                  Vx = Math.Sign(Vx)*JUMP_WALK_VELOCITY;
                   break;
                // Entering ANIMATED freezes a copy of the current texture, rotation, reflections
                // and rectangle, which Draw shows alongside the live pose while the transformation
                // plays.
                case State.ANIMATED: 
                   AnimatedTexture = CurrentTextures[CurrentTextureIndex];
                   AnimatedRotation = Rotation;
                   AnimatedHorizontallyReflected = IsHorizontalReflected(TransformationMatrix);
                   AnimatedVerticallyReflected = IsVerticalReflected(TransformationMatrix);
                   AnimatedRectangle = CurrentRectangle;
                   Color = Color.Red;
                   break;
                
            }
            PlayerState = NewState;
        }
        public State PlayerState = State.WALKING;
        public enum State
        {
            WALKING,
            JUMPING,
            ANIMATED
        }

        /// <summary>
        /// Tests the rectangle the player would occupy after this frame's move against the grid
        /// three times, each with the current texture: toward the feet, toward the head and toward
        /// the facing side. All three tests use the same NextRectangle, computed before any
        /// velocity or matrix change made here.
        /// </summary>
        public void HandleCollisionDetection()
        {

            Rectangle NextRectangle = GetNextRectangle(TransformationMatrix);

            Direction FeetDirection = GetGravityDirection(TransformationMatrix);

            Texture2D tex = CurrentTextures[CurrentTextureIndex];
            // Whenever we hit the floor, reset our vertical velocity to 0
            if (Game2D.MegaGrid.DetectCollision(CurrentRectangle, NextRectangle, FeetDirection,tex))
            {
                // A Vy of exactly 0 is what Update reads as standing, both for allowing a jump and
                // for leaving JUMPING.
                Vy = 0;

                // If we hit the floor, then return to whatever walk state we're in
                if(State.ANIMATED!=PlayerState)
                SwitchState(State.WALKING);
            }

            // Whenever we hit the head, reverse our gravity
            if (Game2D.MegaGrid.DetectCollision(CurrentRectangle, NextRectangle, GetJumpDirection(TransformationMatrix),tex))
            {
                // Negating Vy turns a rising jump into a fall at the same speed.
                Vy = -Vy;
            }
            // Whenever we hit the side, take a U-turn
           Direction DirectionFacing = GetFacingDirection(TransformationMatrix);
            // A side hit reflects the matrix, horizontally when facing Left or Right and
            // vertically when facing Up or Down. Update calls GetNextX and GetNextY after this, so
            // that frame's step already uses the changed matrix.
            if (Game2D.MegaGrid.DetectCollision(CurrentRectangle, NextRectangle, DirectionFacing,tex))
            {
                if (DirectionFacing == Direction.Right || DirectionFacing == Direction.Left)
                    TransformationMatrix.HorizontalReflect();
                else if (DirectionFacing == Direction.Down || DirectionFacing == Direction.Up)
                    TransformationMatrix.VerticalReflect();
            }
            
        }

        /// <summary>
        /// Builds the rectangle from GetNextX and GetNextY truncated toward zero to ints, keeping
        /// the current Width and Height.
        /// </summary>
        public Rectangle GetNextRectangle(Matrix2D M)
        {

            Rectangle NextRectangle = new Rectangle((int)GetNextX(), (int)GetNextY(), Width,  Height);

            return NextRectangle;
        }
        /// <summary>
        /// RotateCW and RotateCCW swap Width and Height together with CurrentRectangle's size, so
        /// these hold the on-screen size for the current orientation.
        /// </summary>
        public int Width, Height;
        public float X, Y;
        public float Vx, Vy;
        public float Gravity = 0.25f;
        public float AnimationTimer;
        /// <summary>
        /// Points at one of the four sets below, chosen by GetTextures from the matrix rotation; it
        /// is not set until Update or Draw first runs.
        /// </summary>
        public Texture2D[] CurrentTextures;
        public Texture2D[] Textures0;
        public Texture2D[] Textures90;
        public Texture2D[] Textures180;
        public Texture2D[] Textures270;
        




        /// <summary>
        /// Starts walking, with the identity matrix, which faces Right with feet Down.
        /// </summary>
        public Player(int StartX, int StartY, int Width, int Height, Texture2D[] Textures0, Texture2D[] Textures90, Texture2D[] Textures180, Texture2D[] Textures270)
        {
            X = StartX;
            Y = StartY;
            this.Width = Width;
            this.Height = Height;
            this.Textures0 = Textures0;
            this.Textures90 = Textures90;
            this.Textures180 = Textures180;
            this.Textures270 = Textures270;
            CurrentRectangle = new Rectangle((int)X, (int)Y, Width, Height);
            Gravity = 0.25f;
            PlayerState = State.WALKING;

            Color = Color.White;

            VerticallyReflected = false;
            HorizontallyReflected = false;

            // These match the unit vectors that GetFacingDirection and GetFeetDirection multiply
            // by the matrix.
            ForwardVector = new Vector2(1, 0);
            DownVector = new Vector2(0, -1);
            TransformationMatrix = Matrix2D.Identity();
        }

        /// <summary>
        /// The transformation being played, or null outside ANIMATED; rotations and reflections use
        /// its box as the pivot.
        /// </summary>
        public Transformation AnimationTransformation;
        /// <summary>
        /// Seconds until the next drop for players not affected by transformations.
        /// </summary>
        public float DropTimer = 0;
        /// <summary>
        /// Jump is this frame's jump input. The previous rectangle is saved and the texture set and
        /// rectangle are synced to the matrix and position before any physics, so collision tests
        /// use a rectangle that matches this frame's orientation.
        /// </summary>
        public void Update(GameTime gameTime,bool Jump)
        {
            float SecondsElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            PreviousRectangle = CurrentRectangle;

            CurrentTextures = GetTextures();
            CurrentRectangle.X = (int)X;
            CurrentRectangle.Y = (int)Y;

            if (PlayerState == State.WALKING || State.JUMPING == PlayerState)
            {
                // A jump starts only from the ground, which here means Vy is exactly 0 and the
                // state is WALKING.
                if (Jump && Vy == 0 && PlayerState == State.WALKING)
                {
                    Vy = JUMP_VELOCITY;
                    if (!Game2D.Mute)
                        JUMP_SOUND.Play();
                }

                // Gravity is added before collision handling, so a landing there overrides it and
                // leaves Vy at 0.
                Vy += Gravity;
           
                HandleCollisionDetection();
                X = GetNextX();
                Y = GetNextY();
               
                // Any nonzero Vy after the step, rising or falling, counts as airborne.
                if (Vy != 0)
                {
                    SwitchState(State.JUMPING); 
                }
                
                // Transform
                if (AffectedByTransformations)
                {

                // Only the first transformation in the union that overlaps the player and is not
                // grabbed is used; foundTransformation makes the loop skip later matches.
                bool foundTransformation = false;
                foreach (Transformation t in Game2D.MakeUnionTransformationsInPlay())
                {
                    if (!foundTransformation && t.IsWithinInfluence(X, Y, Width, Height) && !t.IsGrabbed)
                    {
                        foundTransformation = true;

                       
                        // Initialize transformation with this one
                        AnimationTransformation = t;
                        Game2D.IsDraggingTransformation = false;
                        // AnimationTimer counts this transformation's AnimationTime down in the
                        // ANIMATED branch further below.
                        AnimationTimer = AnimationTransformation.AnimationTime;
                       
                        if (AnimationTransformation == Game2D.GrabbedTransformation)
                            Game2D.ReleaseTransformation();
                        if(!Game2D.Mute)
                        Transformation.ANIMATION_SOUND.Play();
                       
                        // Switching to ANIMATED before the transformation is applied makes the
                        // snapshot hold the pose from before the change.
                        SwitchState(State.ANIMATED);

                        Direction FacingDirection = GetFacingDirection(TransformationMatrix);


                        // Position, velocities, size and a copy of the matrix are saved so that a
                        // transformation type none of the cases handle can be undone afterwards.
                        float tempX = X;
                        float tempY = Y;
                        float tempVy = Vy;
                       
                        float tempVx = Vx;
                       
                        int tempWidth = Width;
                        int tempHeight = Height;
                        Matrix2D tempMatrix = TransformationMatrix.Copy();
                        bool TransformationPerformed = false;
                        switch (AnimationTransformation.TransformationType)
                        {
                            case Transformation.Type.HORIZONTAL_REFLECTION:
                                ReflectHorizontally(FacingDirection);
                                // Each child is transformed using its own facing direction, not
                                // this player's.
                                foreach (Player p in PlayerChildren)
                                {
                                    p.ReflectHorizontally(p.GetFacingDirection(p.TransformationMatrix));
                                }
                                
                                TransformationPerformed = true;
                                break;
                            case Transformation.Type.VERTICAL_REFLECTION:
                                ReflectVertically(FacingDirection);
                                foreach (Player p in PlayerChildren)
                                {
                                    p.ReflectVertically(p.GetFacingDirection(p.TransformationMatrix));
                                }

                                TransformationPerformed = true;
                                break;
                            case Transformation.Type.COUNTER_CLOCKWISE_ROTATION:
                                RotateCCW(FacingDirection);
                                foreach (Player p in PlayerChildren)
                                {
                                    p.RotateCCW(p.GetFacingDirection(p.TransformationMatrix));
                                }
                                
                                TransformationPerformed = true;
                                break;
                            case Transformation.Type.CLOCKWISE_ROTATION:
                                RotateCW(FacingDirection);
                                foreach (Player p in PlayerChildren)
                                {
                                    p.RotateCW(p.GetFacingDirection(p.TransformationMatrix));
                                }
                               
                                TransformationPerformed = true;
                                break;
                            default:
                                break;
                        }
                        // Only the default case leaves TransformationPerformed false, so this
                        // restore runs just for unhandled types.
                        if (!TransformationPerformed)
                        {
                            X = tempX;
                            Y = tempY;
                            Vy = tempVy;
                            Vx = tempVx;
                            Width = tempWidth;
                            Height = tempHeight;
                            CurrentRectangle.Width = tempWidth;
                            CurrentRectangle.Height = tempHeight;
                            TransformationMatrix = tempMatrix;
                        }
                    }
                }
                }
                else
                {
                    // DropTimer starts at 0, which is not below 0, so the first frame only
                    // decrements it. The next frame finds it negative, drops a transformation and
                    // resets it to 5, so later drops come about every 5 seconds.
                    if (DropTimer < 0)
                    {
                        DropTimer = 5;
                        if (new System.Random().NextDouble() < 1)
                        {
                            float tempX = X;
                            float tempY = Y;
                            // The drop is placed half a block against the gravity direction: with
                            // gravity Down and a BLOCK_SIZE of 32, its Y is 16 above the player's.
                            switch (GetGravityDirection(TransformationMatrix))
                            {
                                case Direction.Down:
                                    tempY -= Game2D.BLOCK_SIZE / 2;
                                    break;
                                case Direction.Up:
                                    tempY += Game2D.BLOCK_SIZE / 2;
                                    break;
                                case Direction.Left:
                                    tempX += Game2D.BLOCK_SIZE / 2;
                                    break;
                                case Direction.Right:
                                    tempX -= Game2D.BLOCK_SIZE / 2;
                                    break;
                            }
                            Transformation temp = new Transformation(Transformation.RandomTransformationType(), tempX,tempY,Game2D.BLOCK_SIZE,Game2D.BLOCK_SIZE,Game2D.BLOCK_SIZE);
                            // It goes only into the worm list, so when it is played it is removed
                            // without being returned to any stack.
                            temp.IsPoop = true;
                            Game2D.WormTransformationsInPlay.Add(temp);
                        }
                    }
                    else
                    {
                        DropTimer-= SecondsElapsed;
                    }
                }

            }



            // The walk frame comes from the distance travelled along the facing axis rather than
            // from time, so the animation holds still when the player stops.
            switch (PlayerState)
            {
                case State.WALKING:
                    Direction FacingDirection = GetFacingDirection(TransformationMatrix);
                    float walkingVariable;
                    float walkingDistance;
                    if (FacingDirection == Direction.Left || FacingDirection == Direction.Right)
                    {
                        walkingVariable = X;
                        walkingDistance = Width;
                    }
                    else
                    {
                        walkingVariable = Y;
                        walkingDistance = Height;
                    }
                    // tempIndex is the walking-distance segment that the scaled position falls in.
                    // With Width 32, four textures, X 100, WalkOffset 300 and WALK_VELOCITY 1.5, 3
                    // times 100 plus 300 is 600, 600 % 128 is 88, and 88 / 32 truncates to 2.
                    int tempIndex = 0;
                    if(WALK_VELOCITY<=1)
                        tempIndex = (int)((ScaleWalk(walkingVariable)+WalkOffset) % (walkingDistance * CurrentTextures.Length) / walkingDistance);
                    else if (WALK_VELOCITY <= 1.5)
                        tempIndex = (int)((ScaleWalk(walkingVariable) + WalkOffset) % (walkingDistance * CurrentTextures.Length) / walkingDistance);
                    else if (WALK_VELOCITY <= 4)
                        tempIndex = (int)((ScaleWalk(walkingVariable) + WalkOffset) % (walkingDistance * CurrentTextures.Length) / walkingDistance);
                    // Negative Vx uses the segment as it is; otherwise the order is reversed, so
                    // index 1 of 4 becomes 3 and 0 stays 0. C#'s % keeps the dividend's sign, so
                    // adding Length first keeps the index non-negative when a negative position
                    // makes tempIndex negative.
                    if(Vx<0)

                        CurrentTextureIndex = (tempIndex + CurrentTextures.Length) % CurrentTextures.Length;
                    else
                        CurrentTextureIndex = (CurrentTextures.Length-1-tempIndex + 1 + CurrentTextures.Length) % CurrentTextures.Length;
                    break;
                case State.JUMPING:
                    
                    CurrentTextureIndex = 0;
                    break;
                case State.ANIMATED:
                    // Remove returns true only for the list that held the transformation, so it
                    // goes back to that list's stack alone.
                    if (AnimationTimer <= 0)
                    {
                        // Take the transformation out of play and return it to its stack
                        if (Game2D.VerticalTransformationsInPlay.Remove(AnimationTransformation))
                           Game2D.AddToStack(Game2D.VerticalTransformationsStack, AnimationTransformation, Game2D.VERTICAL_STACK_X);
                        if (Game2D.HorizontalTransformationsInPlay.Remove(AnimationTransformation))
                            Game2D.AddToStack(Game2D.HorizontalTransformationsStack, AnimationTransformation, Game2D.HORIZONTAL_STACK_X);
                        if (Game2D.ClockwiseTransformationsInPlay.Remove(AnimationTransformation))
                            Game2D.AddToStack(Game2D.ClockwiseTransformationsStack, AnimationTransformation, Game2D.CLOCKWISE_STACK_X);
                        if (Game2D.CounterClockwiseTransformationsInPlay.Remove(AnimationTransformation))
                            Game2D.AddToStack(Game2D.CounterClockwiseTransformationsStack, AnimationTransformation, Game2D.COUNTER_CLOCKWISE_STACK_X);
                        Game2D.WormTransformationsInPlay.Remove(AnimationTransformation);
                        AnimationTransformation = null;
                      
                        // PlayerState is set directly rather than through SwitchState, so
                        // WalkOffset and Vx are not recomputed on the way out.
                        if(Vy!=0)
                            PlayerState = State.JUMPING;
                        else
                            PlayerState = State.WALKING;
                    }
                    else
                    {
                        // Seconds come off the timer while the transformation updates itself with
                        // the same gameTime.
                        AnimationTimer -= SecondsElapsed;
                        AnimationTransformation.Update(gameTime);
                    }
                    break;
            }
        }
        /// <summary>
        /// When this player triggers a transformation in Update, the same transformation is applied
        /// to each child.
        /// </summary>
        public List<Player> PlayerChildren = new List<Player>();
        public Player PlayerParent = null;

        /// <summary>
        /// Maps the orientation-relative speeds to screen X. Facing Left or Right, Vx is the step
        /// along X, added facing Right and subtracted facing Left. Facing Up or Down, X is the
        /// gravity axis, so Vy is added when the feet point Right and subtracted when they point
        /// Left, which moves positive Vy toward the feet. Any other combination leaves X unchanged.
        /// </summary>
        public float GetNextX()
        {
            float NextX = X;
            Direction FacingDirection = GetFacingDirection(TransformationMatrix);
            Direction FeetDirection = GetFeetDirection(TransformationMatrix);

            if (FacingDirection == Direction.Right && FeetDirection == Direction.Down)
            {
                NextX += Vx;
            }

            if (FacingDirection == Direction.Right && FeetDirection == Direction.Up)
            {
                NextX += Vx;
            }

            if (FacingDirection == Direction.Left && FeetDirection == Direction.Down)
            {
                NextX -= Vx;
            }

            if (FacingDirection == Direction.Left && FeetDirection == Direction.Up)
            {
                NextX -= Vx;
            }

            if (FacingDirection == Direction.Up && FeetDirection == Direction.Left)
            {
                NextX -= Vy;
            }

            if (FacingDirection == Direction.Up && FeetDirection == Direction.Right)
            {
                NextX += Vy;
            }

            if (FacingDirection == Direction.Down && FeetDirection == Direction.Left)
            {
                NextX -= Vy;
            }

            if (FacingDirection == Direction.Down && FeetDirection == Direction.Right)
            {
                NextX += Vy;
            }
            

            return NextX;
        }

        /// <summary>
        /// Counterpart for screen Y, where larger Y is lower. Facing Left or Right, Vy is added
        /// with feet Down and subtracted with feet Up, so positive Vy again moves toward the feet.
        /// Facing Up or Down, Vx is the step along the facing: subtracted for Up and added for
        /// Down.
        /// </summary>
        public float GetNextY()
        {
            float NextY = Y;

            Direction FacingDirection = GetFacingDirection(TransformationMatrix);
            Direction FeetDirection = GetFeetDirection(TransformationMatrix);

            if (FacingDirection == Direction.Right && FeetDirection == Direction.Down)
            {
                NextY += Vy;
            }

            if (FacingDirection == Direction.Right && FeetDirection == Direction.Up)
            {
                NextY -= Vy;
            }

            if (FacingDirection == Direction.Left && FeetDirection == Direction.Down)
            {
                NextY += Vy;
            }

            if (FacingDirection == Direction.Left && FeetDirection == Direction.Up)
            {
                NextY -= Vy;
            }

            if (FacingDirection == Direction.Up && FeetDirection == Direction.Left)
            {
                NextY -= Vx;
            }

            if (FacingDirection == Direction.Up && FeetDirection == Direction.Right)
            {
                NextY -= Vx;
            }

            if (FacingDirection == Direction.Down && FeetDirection == Direction.Left)
            {
                NextY += Vx;
            }

            if (FacingDirection == Direction.Down && FeetDirection == Direction.Right)
            {
                NextY += Vx;
            }

            return NextY;
            
        }

        /// <summary>
        /// The factor drops as WALK_VELOCITY rises: 4 up to 1, 3 up to 1.5, and 2 above that. At
        /// the default 1.5 and Width 32, a new frame comes about every 10.7 pixels, roughly every 7
        /// frames of walking.
        /// </summary>
        public float ScaleWalk(float X)
        {
            if (WALK_VELOCITY <= 1)
                return 4 * X;
            else if (WALK_VELOCITY <= 1.5)
                return 3 * X;
            else
                return 2 * X;
        }
        /// <summary>
        /// Reflections have no texture sets of their own; Draw applies them as sprite flips.
        /// </summary>
        public Texture2D[] GetTextures()
        {
            switch (GetDrawRotation(TransformationMatrix))
            {
                case 0: return Textures0;
                case 90: return Textures90;
                case 180: return Textures180;
                case 270: return Textures270;
            }
            return CurrentTextures;
        }

        public int Rotation;
        /// <summary>
        /// When both flags are set, or neither, no flip is applied.
        /// </summary>
        public static SpriteEffects GetSpriteEffects(bool VerticallyReflected, bool HorizontallyReflected)
        {
            if (VerticallyReflected && !HorizontallyReflected)
                return SpriteEffects.FlipVertically;
            if (HorizontallyReflected && !VerticallyReflected)
                return SpriteEffects.FlipHorizontally;
            return SpriteEffects.None;
        }

        /// <summary>
        /// Swaps width and height, then centres the new box in the transformation's box with X = Tx
        /// + (Tw - Width) / 2; with Tx 64, Tw 32 and Width 16, X becomes 72. Vy is cleared so no
        /// jump or fall carries over.
        /// </summary>
        public void RotateCW(Direction FacingDirection)
        {

            CurrentRectangle.Width = this.Height;
            CurrentRectangle.Height = this.Width;
            Height = CurrentRectangle.Height;
            Width = CurrentRectangle.Width;
            if (null != AnimationTransformation)
            {
                X = (2 * AnimationTransformation.X + AnimationTransformation.Width - Width) / 2f;
                Y = (2 * AnimationTransformation.Y + AnimationTransformation.Height - Height) / 2f;
            }
            else
            {
                PointTowardCenter();
            }

            Vy = 0;
            TransformationMatrix.RotateCW();
        }

        /// <summary>
        /// Same resizing and centring as RotateCW; only the matrix rotation differs, and clearing
        /// Vy after it rather than before makes no difference.
        /// </summary>
        public void RotateCCW(Direction FacingDirection)
        {
            CurrentRectangle.Width = this.Height;
            CurrentRectangle.Height =this.Width;
            Height = CurrentRectangle.Height;
            Width = CurrentRectangle.Width;
            if (null != AnimationTransformation)
            {
                X = (2 * AnimationTransformation.X + AnimationTransformation.Width - Width) / 2f;
                Y = (2 * AnimationTransformation.Y + AnimationTransformation.Height - Height) / 2f;
            }
            else {
                PointTowardCenter();
            }
            TransformationMatrix.RotateCCW();
            Vy = 0;
        }

        /// <summary>
        /// Mirrors the player's vertical centre about the transformation's centre. With
        /// transformation Y 64 and Height 32 (centre 80) and player Y 70 and Height 16 (centre 78),
        /// amt is 2 and Y becomes 74, which puts the centre at 82. Height / 2 is integer division,
        /// so odd heights round down.
        /// </summary>
        public void ReflectVertically(Direction FacingDirection)
        {
            if (null != AnimationTransformation)
            {
                float amt = ((AnimationTransformation.Y + AnimationTransformation.Height / 2) - (Y + Height / 2));
                Y += 2 * amt;
            }
            else
            {
                PointTowardCenter();
            }
                TransformationMatrix.VerticalReflect();
                // Vy is cleared only when facing Left or Right; facing Up or Down it is kept.
                if (FacingDirection == Direction.Left||FacingDirection==Direction.Right)
                    Vy = 0;
            
        }

        /// <summary>
        /// Same mirroring as ReflectVertically on the X axis, here clearing Vy only when facing Up
        /// or Down.
        /// </summary>
        public void ReflectHorizontally(Direction FacingDirection)
        {
            if (null != AnimationTransformation)
            {
                float amt = ((AnimationTransformation.X + AnimationTransformation.Width / 2) - (X + Width / 2));
                X += 2 * amt;
            }
            else
            {
                PointTowardCenter();
            }

            TransformationMatrix.HorizontalReflect();
            if (FacingDirection == Direction.Up || FacingDirection == Direction.Down)
                Vy = 0;


        }
        public void PointTowardCenter()
        {
        }

        /// <summary>
        /// Reads the flip straight from the matrix; the two diagonal reflections also match here
        /// and are drawn with the 90 set from GetDrawRotation plus this flip.
        /// </summary>
        public static SpriteEffects GetSpriteEffects(Matrix2D Matrix)
        {
            if (IsVerticalReflected(Matrix))
                return SpriteEffects.FlipVertically;
            else if (IsHorizontalReflected(Matrix))
                return SpriteEffects.FlipHorizontally;
            return SpriteEffects.None;
        }
        public bool VerticallyReflected;
        public bool HorizontallyReflected;

        public Vector2 ForwardVector;
        public Vector2 DownVector;

        /// <summary>
        /// Orientation of the player, starting at identity; every direction query multiplies a unit
        /// vector by it.
        /// </summary>
        public Matrix2D TransformationMatrix;

        /// <summary>
        /// In the unrotated frame the feet point along -Y, so the identity gives Down; this is the
        /// same vector GetFeetDirection uses.
        /// </summary>
        public Direction GetGravityDirection(Matrix2D M)
        {
            Vector2 Feet = M * new Vector2(0, -1);

            return VectorToDirection(Feet);
        }

        public Direction GetJumpDirection(Matrix2D M)
        {
            Vector2 Head = M * new Vector2(0, 1);

            return VectorToDirection(Head);
        }

        /// <summary>
        /// Unrotated facing is +X, so the identity faces Right.
        /// </summary>
        public Direction GetFacingDirection(Matrix2D M)
        {
            Vector2 Face = M * new Vector2(1, 0);

            return VectorToDirection(Face);
        }
        public Direction GetBackDirection(Matrix2D M)
        {
            Vector2 Face = M * new Vector2(-1, 0);

            return VectorToDirection(Face);
        }
        public Direction GetFeetDirection(Matrix2D M)
        {
            Vector2 Feet = M * new Vector2(0, -1);

            return VectorToDirection(Feet);
        }

        public Direction GetHeadDirection(Matrix2D M)
        {
            Vector2 Head = M * new Vector2(0, 1);

            return VectorToDirection(Head);
        }




        /// <summary>
        /// X is tested before Y, so a diagonal vector reports its horizontal side, and a zero
        /// vector gives None. Up means positive Y here, unlike screen Y.
        /// </summary>
        public Direction VectorToDirection(Vector2 V)
        {
            if (V.X > 0)
                return Direction.Right;
            if (V.X < 0)
                return Direction.Left;
            if (V.Y > 0)
                return Direction.Up;
            if (V.Y < 0)
                return Direction.Down;

            return Direction.None;

        }

        /// <summary>
        /// Matches the plain X mirror and the matrix that swaps the axes. Entries are truncated to
        /// int first, so a value such as 0.9999 counts as 0.
        /// </summary>
        public static bool IsHorizontalReflected(Matrix2D M)
        {
            if ((int)M.m11 == -1 && (int)M.m12 == 0 && (int)M.m21 == 0 && (int)M.m22 == 1)
                return true;
            if ((int)M.m11 == 0 && (int)M.m12 == 1 && (int)M.m21 == 1 && (int)M.m22 == 0)
                return true;
            return false;
        }
        /// <summary>
        /// Matches the plain Y mirror and the matrix that swaps the axes with both signs negated.
        /// </summary>
        public static bool IsVerticalReflected(Matrix2D M)
        {
            if ((int)M.m11 == 1 && (int)M.m12 == 0 && (int)M.m21 == 0 && (int)M.m22 == -1)
                return true;
            if ((int)M.m11 == 0 && (int)M.m12 == -1 && (int)M.m21 == -1 && (int)M.m22 == 0)
                return true;
            return false;
        }
        /// <summary>
        /// Maps the matrix to a texture set angle. The two diagonal reflections use the 90 set, the
        /// plain mirrors fall through to 0, and any unmatched matrix also gives 0.
        /// </summary>
        public static int GetDrawRotation(Matrix2D M)
        {
            if ((int)M.m11 == 0 && (int)M.m12 == -1 && (int)M.m21 == 1 && (int)M.m22 == 0)
                return 90;
            if ((int)M.m11 == 0 && (int)M.m12 == -1 && (int)M.m21 == -1 && (int)M.m22 == 0)
                return 90;
            if ((int)M.m11 == 0 && (int)M.m12 == 1 && (int)M.m21 == 1 && (int)M.m22 == 0)
                return 90;
            if ((int)M.m11 == -1 && (int)M.m12 == 0 && (int)M.m21 == 0 && (int)M.m22 == -1)
                return 180;
            if ((int)M.m11 == 0 && (int)M.m12 == 1 && (int)M.m21 == -1 && (int)M.m22 == 0)
                return 270;
            return 0;
        }
        /// <summary>
        /// Converts a specified degree to a radian
        /// 360 is one revolution, or 2 * Pi radians
        /// </summary>
        /// <param name="degree">degree to be converted</param>
        /// <returns>degree in radians</returns>
        public static float degrees2radians(int degree)
        {
            // For example, 90 gives 2π·90/360 = π/2, about 1.571.
            return (float)(2 * Math.PI * degree / 360);
        }
        public float WalkOffset =0;
        /// <summary>
        /// Set by Update: the walk frame while WALKING, 0 while JUMPING.
        /// </summary>
        private int CurrentTextureIndex;
        public SilverArcade.SilverSprite.Graphics.Color Color;
        /// <summary>
        /// Resyncs the texture set and rectangle as Update does, so drawing matches the current
        /// matrix and position. While ANIMATED, it first draws the transformation, the frozen
        /// pre-transformation snapshot and the text with the remaining AnimationTimer, then the
        /// live pose on top.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            
            CurrentTextures = GetTextures();
            CurrentRectangle.X = (int)X;
            CurrentRectangle.Y = (int)Y;

            if (PlayerState == State.ANIMATED)
            {
                AnimationTransformation.Draw(spriteBatch);

                spriteBatch.Draw(AnimatedTexture, AnimatedRectangle, null, Color.White, 0, Vector2.Zero, GetSpriteEffects(AnimatedVerticallyReflected, AnimatedHorizontallyReflected), 0.0f);
                AnimationTransformation.DrawText(spriteBatch, AnimationTimer);
            }

            spriteBatch.Draw(CurrentTextures[CurrentTextureIndex], CurrentRectangle, null, Color.White, 0, Vector2.Zero, GetSpriteEffects(IsVerticalReflected(TransformationMatrix), IsHorizontalReflected(TransformationMatrix)), 0.0f);
        }

        public bool AnimatedVerticallyReflected;
        public bool AnimatedHorizontallyReflected;
        /// <summary>
        /// When false, Update skips transformations and the player drops new ones on DropTimer
        /// instead.
        /// </summary>
        public bool AffectedByTransformations = true;
        public Texture2D AnimatedTexture;
        public Rectangle AnimatedRectangle;
        public int AnimatedRotation;
    }

}
