/*
 * Runs one play session of a side-to-side bouncing game on a Farseer physics world. Activate
 * builds the hero, pooled wall spikes, ceiling and floor, and in ARCADE mode a pool of shurikens;
 * Update then steps the physics only while AppContext.PlayData says the game is STARTED. Events
 * from the hero drive the rules: each direction change adds a point, flips and sometimes speeds up
 * the world's horizontal gravity, and lays out a new spike wall, while death starts a delayed
 * switch to the game-over screen. Play moves from READY (tap to start) to STARTED to GAMEOVER,
 * with PAUSED set by the pause input. Deactivate stores a LeaderboardEntry snapshot under the
 * AutoSave key, and Activate reads it back once and removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.mtiks.winmobile;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Engine;
using Bouncy.Engine.Data;
using Bouncy.Library;
using Bouncy.ParticleEngine;

namespace Bouncy.Game
{
    internal class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Delay armed once the game ends; Update counts it down only to 0.5, so the game-over
        /// screen appears about 0.65 seconds after death.
        /// </summary>
        private const float GAMEOVER_WAIT_TIME = 1.15f;
        /// <summary>
        /// Added to the magnitude of horizontal gravity every fifth point; with the bounds below,
        /// the speed goes 0.07, 0.08, 0.09, 0.1 and then stays at 0.1.
        /// </summary>
        private const float MOVE_INCREASE_RATE = 0.01f;
        private const float MIN_MOVE_SPEED = 0.07f;
        private const float MAX_MOVE_SPEED = 0.1f;

        /// <summary>
        /// Bounds on activeSpikeCount; MAX_SPIKE is also the pool size per wall, and
        /// SHURIKEN_MAX_SPIKE caps the count in ARCADE mode.
        /// </summary>
        private const int MIN_SPIKE = 1;
        private const int MAX_SPIKE = 9;
        private const int SHURIKEN_MAX_SPIKE = 7;

        /// <summary>
        /// Bounds on activeShurikenCount; MAX_SHURIKEN is also the size of the shuriken pool.
        /// </summary>
        private const int MIN_SHURIKEN = 1;
        private const int MAX_SHURIKEN = 5;

        ContentManager content;

        InputAction pauseAction;

        TextControl scoreText;
        TextControl playText;

        /// <summary>
        /// Its gravity X component is the hero's horizontal pull: the sign gives the direction and
        /// the magnitude gives the speed.
        /// </summary>
        World world;

        Hero hero;
        Border border;
        Platform floor;
        Platform ceiling;

        /// <summary>
        /// Fixed pools of MAX_SPIKE spikes per wall, created hidden; a barrier only toggles and
        /// moves them.
        /// </summary>
        List<Spike> leftSpikes;
        List<Spike> rightSpikes;

        /// <summary>
        /// Created only in ARCADE mode (in Activate or RestoreData), so every use is guarded by a
        /// mode check.
        /// </summary>
        List<Shuriken> shurikens;

        ParticleSystem bitExplosion;

        /// <summary>
        /// 0 means not armed; Update sets it to GAMEOVER_WAIT_TIME after death and counts it down.
        /// </summary>
        float gameoverTimer = 0;
        /// <summary>
        /// Ranges from 0 to 1 and tracks how far the pause darkening has faded in.
        /// </summary>
        float pauseAlpha;

        /// <summary>
        /// Upper bound for the random spike count of the next barrier; it grows on every second
        /// point.
        /// </summary>
        private int activeSpikeCount = 1;
        private int activeShurikenCount = 1;

        /// <summary>
        /// Cleared on death so the exploding hero disappears; it is saved and restored with the
        /// play cache.
        /// </summary>
        private bool drawHero = true;

        /// <summary>
        /// Eleven candidate Y positions, 60 apart; a barrier picks distinct ones from a shuffled
        /// copy.
        /// </summary>
        List<float> SPIKE_Y = new List<float>() { 90f, 150f, 210f, 270f, 330f, 390f, 450f, 510f, 570f, 630f, 690f };

        #endregion

        #region Initialization

        
        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            pauseAction = new InputAction(
                new Buttons[] { Buttons.Start, Buttons.Back }, null, true);

            // Only taps are enabled, so any gesture seen in READY state is a tap.
            EnabledGestures = GestureType.Tap;
        }

        /// <summary>
        /// Activate
        /// </summary>
        /// <param name="instancePreserved"></param>
        public override void Activate(bool instancePreserved)
        {
            // A preserved instance still holds its objects, so only a fresh instance builds the
            // world and pools.
            if (!instancePreserved)
            {
                if (content == null)
                {
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                }

                if (!BitGame.ContentLoaded)
                {
                    BitGame.LoadGameContent();
                }

                leftSpikes = new List<Spike>();
                rightSpikes = new List<Spike>();

                // Gravity starts as a pull of MIN_MOVE_SPEED to the right, with no vertical
                // component.
                world = new World(new Vector2(MIN_MOVE_SPEED, 0.0f));
                border = new Border(ref world, Category.Cat4, Category.Cat1);
                
                // Both walls get a full pool up front, hidden until GenerateSpikeBarrier shows
                // some of them.
                for (int i = 0; i < MAX_SPIKE; i++)
                {
                    leftSpikes.Add(new Spike(ref world, content.Load<Texture2D>(@"PlayAssets\LeftSpike"), Category.Cat2, true));
                    leftSpikes[i].Hide();
                }

                for (int i = 0; i < MAX_SPIKE; i++)
                {
                    rightSpikes.Add(new Spike(ref world, content.Load<Texture2D>(@"PlayAssets\RightSpike"), Category.Cat2, false));
                    rightSpikes[i].Hide();
                }

                // Shurikens exist only in ARCADE mode; the first one is active from the start,
                // matching activeShurikenCount of 1.
                if (AppContext.GameMode == GameMode.ARCADE)
                {
                    shurikens = new List<Shuriken>();
                    for (int i = 0; i < MAX_SHURIKEN; i++)
                    {
                        shurikens.Add(new Shuriken(ref world, content.Load<Texture2D>(@"PlayAssets\Shuriken"), Category.Cat2));
                        shurikens[i].Deactivate();
                    }

                    shurikens[0].Activate();
                }

                ceiling = new Platform(ref world, content.Load<Texture2D>(@"PlayAssets\Ceiling"), Category.Cat3, Vector2.Zero, false);
                // The floor sits at Y 690, the same value as the last SPIKE_Y entry.
                floor = new Platform(ref world, content.Load<Texture2D>(@"PlayAssets\Floor"), Category.Cat3, new Vector2(0f, 690.0f), true);

                hero = new Hero(content.Load<Texture2D>(@"PlayAssets\BitMe"), content.Load<Texture2D>(@"PlayAssets\BitMeFarseer"), new Vector2(240.0f, 300.00f));
                // The hero is in Cat1 and collides with Cat2 (spikes, shurikens), Cat3 (ceiling,
                // floor) and Cat4 (border), the categories given to those objects here.
                hero.CreateBody(ref world, Category.Cat1, Category.Cat2 | Category.Cat3 | Category.Cat4);
                // These handlers carry the game rules: death ends the game, a direction change
                // scores and rebuilds spikes, and a move plays a sound.
                hero.OnPlayerDied += new EventHandler<EventArgs>(Game_OnPlayerDied);
                hero.Bit.OnDirectionChanged += new EventHandler<EventArgs>(Player_OnDirectionChanged);
                hero.OnPlayerMove += new EventHandler<EventArgs>(Player_OnPlayerMove);

                // Frame 0 is shown while waiting; HandleInput switches to frame 1 when play
                // starts.
                hero.Sprite.SetFrame(0);

                bitExplosion = new ParticleSystem(ScreenManager.Game, "Particles/BitExplosion")
                {
                    DrawOrder = 200
                };

                // The particle system runs as a game component, so Unload must remove it again.
                ScreenManager.Game.Components.Add(bitExplosion);

                // Centered for the one-character text "0" and invisible (Alpha 0) until the first
                // tap; Game_OnScoreChanged recenters it as the digits grow.
                float x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HudFont.MeasureString("0").X) * 0.5f;
                scoreText = new TextControl(
                    Fonts.HudFont, 
                    new Vector2(x, 60.0f),
                    Color.White,
                    "0") { Alpha = 0.0f };

                x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.CaptionFont.MeasureString("TAP TO PLAY").X) * 0.5f;
                playText = new TextControl(
                    Fonts.CaptionFont,
                    new Vector2(x, 520.0f),
                    Color.White,
                    "TAP TO PLAY");

                // PlayData is reset before the score handler is attached; Unload detaches the
                // handler.
                AppContext.PlayData.Initialize();
                AppContext.PlayData.OnScoreChanged += new EventHandler<EventArgs>(Game_OnScoreChanged);
                

                // The first barrier uses activeSpikeCount of 1, which shows two spikes on the wall
                // opposite the hero's direction.
                GenerateSpikeBarrier(activeSpikeCount, hero.Bit.Direction);
            }

            //Restore / Update State
            {
                // The AutoSave entry comes from Deactivate; it is used once and removed in the
                // finally block, even when the cast fails.
                if (PhoneApplicationService.Current.State.ContainsKey("AutoSave"))
                {
                    try
                    {
                        LeaderboardEntry cache = (LeaderboardEntry) PhoneApplicationService.Current.State["AutoSave"];

                        // Only a rebuilt instance needs its objects restored; a preserved one
                        // still holds them.
                        if (!instancePreserved)
                        {
                            RestoreData(cache);
                        }

                        // A saved game-over resumes with the timer armed, so Update still shows
                        // the game-over screen after the delay.
                        if (cache.PlayStatus == GameStatus.GAMEOVER)
                        {
                            gameoverTimer = GAMEOVER_WAIT_TIME;
                        }

                        // A game saved mid-play comes back in READY and waits for a tap instead of
                        // moving at once.
                        if (cache.PlayStatus == GameStatus.STARTED)
                        {
                            AppContext.PlayData.CurrentGameStatus = GameStatus.READY;    
                        }

                    }
                    catch (Exception ex)
                    {
                        // Failures go to the mtiks exception log, and the screen keeps the freshly
                        // built state.
                        mtiks.Instance.AddException(ex);
                    }
                    finally
                    {
                        PhoneApplicationService.Current.State.Remove("AutoSave");
                    }
                }
            }
            
            // Resetting elapsed time keeps the loading time out of the next frame's timing.
            ScreenManager.Game.ResetElapsedTime();
            GC.Collect();

            // Covers a preserved instance with no AutoSave entry: play never resumes without a
            // tap.
            if (AppContext.PlayData.CurrentGameStatus == GameStatus.STARTED)
            {
                AppContext.PlayData.CurrentGameStatus = GameStatus.READY;

            }
        }

        public override void Deactivate()
        {
            try
            {
                // This snapshot is what Activate restores when the app comes back.
                PhoneApplicationService.Current.State["AutoSave"] = GeneratePlayCache();
            }
            catch (Exception ex)
            {
                mtiks.Instance.AddException(ex);
            }

            base.Deactivate();
        }

        /// <summary>
        /// Unload the content.
        /// </summary>
        public override void Unload()
        {
            content.Unload();
            AppContext.PlayData.OnScoreChanged -= Game_OnScoreChanged;
            ScreenManager.Game.Components.Remove(bitExplosion);

            // Removing the key keeps a closed screen's snapshot from being restored into a later
            // GameplayScreen.
            if (PhoneApplicationService.Current.State.ContainsKey("AutoSave"))
            {
                PhoneApplicationService.Current.State.Remove("AutoSave");
            }

            GC.Collect();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        /// <param name="otherScreenHasFocus">bool</param>
        /// <param name="coveredByOtherScreen">bool</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The base class always gets false for coveredByOtherScreen; the real flag only drives
            // pauseAlpha below.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Gradually fade in or out depending on whether we are covered by the pause screen.
            if (coveredByOtherScreen)
            {
                // Steps of 1/32 per update, so a full fade takes 32 updates.
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            }
            else
            {
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);
            }

            if (IsActive)
            {
                // The platforms follow the screen transition fade.
                ceiling.Alpha = TransitionAlpha;
                floor.Alpha = TransitionAlpha;
                
                // Physics, hero, spikes and shurikens advance only while STARTED, so READY, PAUSED
                // and GAMEOVER freeze the scene. The world steps a fixed 1/30 second per update,
                // not the elapsed time.
                if (AppContext.PlayData.CurrentGameStatus == GameStatus.STARTED)
                {
                    //Update
                    world.Step((1.0f / 30.0f));

                    hero.Update(gameTime);

                    foreach (Spike item in leftSpikes)
                    {
                        item.Update(gameTime);
                    }

                    foreach (Spike item in rightSpikes)
                    {
                        item.Update(gameTime);
                    }

                    if (AppContext.GameMode == GameMode.ARCADE)
                    {
                        foreach (var item in shurikens)
                        {
                            item.Update(gameTime);
                        }
                    }
                }
                else
                {
                    // On the first non-started update after death the timer is armed and the rest
                    // of the frame is skipped; Game_OnPlayerDied resets the timer to 0 so this
                    // branch fires.
                    if (AppContext.PlayData.CurrentGameStatus == GameStatus.GAMEOVER && gameoverTimer == 0.0f)
                    {
                        gameoverTimer = GAMEOVER_WAIT_TIME;
                        return;
                    }

                    if(gameoverTimer > 0.0f)
                    {
                        // The clamp floor of 0.5 makes the timer land exactly on 0.5, which is the
                        // trigger below. Example: from 1.15 at 1/30 second per frame it reaches
                        // 0.5 after about 20 frames.
                        gameoverTimer = MathHelper.Clamp(
                              gameoverTimer - (float)gameTime.ElapsedGameTime.TotalSeconds,
                              0.5f, gameoverTimer);

                        // The timer returns to 0 before GameOverScreen is added.
                        if (gameoverTimer == 0.5f)
                        {
                            gameoverTimer = 0f;
                            //Goto Game Over Screen!
                            ScreenManager.AddScreen(new GameOverScreen(), ControllingPlayer);
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// Raises activeShurikenCount by one, up to MAX_SHURIKEN, then activates shurikens 0
        /// through count-1, including those already active. Example: a count of 2 becomes 3, and
        /// shurikens 0, 1 and 2 are activated.
        /// </summary>
        private void ActivateShurikens()
        {
            activeShurikenCount = MathHelper.Clamp(activeShurikenCount + 1, MIN_SHURIKEN, MAX_SHURIKEN);

            for (int i = 0; i < activeShurikenCount; i++)
            {
                shurikens[i].Activate();
            }
        }

        /// <summary>
        /// Generate bit explosions!
        /// </summary>
        private void AddBitExplosions()
        {
            // The explosion starts at the center of the hero sprite (its top-left position plus
            // half its size) with zero velocity.
            Vector2 pos = Vector2.Zero;
            pos.X = hero.Position.X + hero.Sprite.Size.X * 0.5f;
            pos.Y = hero.Position.Y + hero.Sprite.Size.Y * 0.5f;

            bitExplosion.AddParticles(pos, Vector2.Zero);
        }

        /// <summary>
        /// Handle input.
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        /// <param name="input">InputState</param>
        public override void HandleInput(
            GameTime gameTime, InputState input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Look up inputs for the active player profile.
            PlayerIndex player;
            
            //We need to handle pause here!
            if (pauseAction.Evaluate(input, ControllingPlayer, out player))
            {
                // Pause takes priority over everything else in this call: status becomes PAUSED,
                // PauseScreen is pushed, and no tap is processed.
                if (AppContext.GameData.Sound) { SoundManager.PlaySound("sfx_swooshing"); }
                AppContext.PlayData.CurrentGameStatus = GameStatus.PAUSED;
                ScreenManager.AddScreen(new PauseScreen(), ControllingPlayer);
                return;
            }

            if (AppContext.PlayData.CurrentGameStatus == GameStatus.READY)
            {
                // Any gesture counts, so one tap starts play, shows frame 1 and makes the score
                // visible.
                bool tap = input.Gestures.Any();

                if (tap)
                {
                    //Start => GameStatus.STARTED
                    AppContext.PlayData.CurrentGameStatus = GameStatus.STARTED;
                    hero.Sprite.SetFrame(1);
                    scoreText.Alpha = 1f;
                }
            }

            // This runs in the same call that started play, so the touch state of the starting tap
            // also reaches the hero; a dead hero gets no input.
            if (AppContext.PlayData.CurrentGameStatus == GameStatus.STARTED && hero.IsDead == false)
            {
                hero.HandleInput(input.TouchState);
            }
            
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Each group is drawn in its own Begin/End batch, and the order sets the layering:
            // platforms, score, spikes, hero, shurikens, then the blinking prompt.
            ScreenManager.SpriteBatch.Begin();
            ceiling.Draw(ref ScreenManager.SpriteBatch);
            floor.Draw(ref ScreenManager.SpriteBatch);
            ScreenManager.SpriteBatch.End();

           
            //Score & Play Text
            if (AppContext.PlayData.CurrentGameStatus == GameStatus.STARTED || AppContext.PlayData.CurrentGameStatus == GameStatus.READY)
            {
                ScreenManager.SpriteBatch.Begin();
                scoreText.Draw(ScreenManager.SpriteBatch);
                ScreenManager.SpriteBatch.End();
            }
            
            //Spike
            ScreenManager.SpriteBatch.Begin();
            foreach (Spike item in leftSpikes)
            {
                item.Draw(ref ScreenManager.SpriteBatch);
            }

            foreach (Spike item in rightSpikes)
            {
                item.Draw(ref ScreenManager.SpriteBatch);
            }
            ScreenManager.SpriteBatch.End();


            // drawHero is false after death, so only the particle explosion shows.
            if (drawHero)
            {
                ScreenManager.SpriteBatch.Begin();
                hero.Draw(ref ScreenManager.SpriteBatch);
                ScreenManager.SpriteBatch.End();
            }

            if (AppContext.GameMode == GameMode.ARCADE)
            {
                ScreenManager.SpriteBatch.Begin();
                foreach (var item in shurikens)
                {
                    item.Draw(ref ScreenManager.SpriteBatch);
                }
                ScreenManager.SpriteBatch.End();
            }

            if (AppContext.PlayData.CurrentGameStatus == GameStatus.READY)
            {
                // Milliseconds is the 0 to 999 part of the total time, so the prompt shows in the
                // first half of each second and blinks once a second.
                if (gameTime.TotalGameTime.Milliseconds % 1000 < 500)
                {
                    ScreenManager.SpriteBatch.Begin();
                    playText.Draw(ScreenManager.SpriteBatch);
                    ScreenManager.SpriteBatch.End();
                }
            }

            base.Draw(gameTime);
            
            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                // The darkening combines transition and pause: fully on screen and fully paused
                // gives Lerp(0, 1, 0.5) = 0.5, half black; with no pause it is just 1 -
                // TransitionAlpha.
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);

            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event handler for when the player moves
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void Player_OnPlayerMove(object sender, EventArgs e)
        {
            //Play SFX
            if (AppContext.GameData.Sound) { SoundManager.PlaySound("sfx_move"); }
        }

        /// <summary>
        /// Event handler for when the player gets points
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void Player_OnDirectionChanged(object sender, EventArgs e)
        {
            // Each direction change scores one point.
            AppContext.PlayData.Score++;

            //Increase Speed??
            if (AppContext.PlayData.Score % 5 == 0)
            {
                
                // Every fifth point the pull is reversed and its magnitude raised by
                // MOVE_INCREASE_RATE within the speed bounds. Example: gravity X of 0.07 at score
                // 5 becomes -0.08.
                var sign = world.Gravity.X > 0 ? -1f : 1f;
                var speed = MathHelper.Clamp(Math.Abs(world.Gravity.X) + MOVE_INCREASE_RATE, MIN_MOVE_SPEED, MAX_MOVE_SPEED);
                world.Gravity = new Vector2(speed * sign, 0.0f);
            }
            else
            {
                // Other points only reverse the direction and keep the same speed.
                world.Gravity = new Vector2(-world.Gravity.X, 0.0f);
            }


            //Spawn spikes after certain score.
            int minSpikeCount = 1;
            // CLASSIC: the count grows by one on every even score, up to 9. Above 3 the random
            // count starts at 3; at 9 with a score above 13.5 it starts at 4. Example: in a fresh
            // game the count reaches 9 at score 16, so from then on the minimum is 4.
            if (AppContext.GameMode == GameMode.CLASSIC)
            {
                if (AppContext.PlayData.Score % 2 == 0)
                {
                    activeSpikeCount = MathHelper.Clamp(activeSpikeCount + 1, MIN_SPIKE, MAX_SPIKE);
                }

                if (activeSpikeCount > 3 && activeSpikeCount < MAX_SPIKE)
                {
                    minSpikeCount = 3;
                }
                else if(activeSpikeCount == MAX_SPIKE && AppContext.PlayData.Score > (activeSpikeCount + activeSpikeCount * 0.5))
                {
                    minSpikeCount = 4;
                }
            }
            else
            {
                // ARCADE: every seventh point adds a shuriken until five are active. Spikes grow
                // to at most 7, with a minimum of 2 for counts 4 to 6, and 3 at a count of 7 once
                // the score passes 10.5.
                if (AppContext.PlayData.Score % 7 == 0 && activeShurikenCount < MAX_SHURIKEN)
                {
                    ActivateShurikens();
                }

                if (AppContext.PlayData.Score % 2 == 0)
                {
                    activeSpikeCount = MathHelper.Clamp(activeSpikeCount + 1, MIN_SPIKE, SHURIKEN_MAX_SPIKE);
                }

                if (activeSpikeCount > 3.5f && activeSpikeCount < SHURIKEN_MAX_SPIKE)
                {
                    minSpikeCount = 2;
                }
                else if (activeSpikeCount == SHURIKEN_MAX_SPIKE && AppContext.PlayData.Score > (activeSpikeCount + activeSpikeCount * 0.5))
                {
                    minSpikeCount = 3;
                }
            }

            // GenerateSpikeBarrier loops to spikeCount inclusive, so it shows one spike more than the
            // number it receives.
            GenerateSpikeBarrier(Utility.RandomNext(minSpikeCount, activeSpikeCount), hero.Bit.Direction);
        }

        /// <summary>
        /// Hides the wall matching moveDirection and shows spikes 0 through spikeCount on the other
        /// wall at distinct random Y values, keeping each spike's X; spikes above index spikeCount
        /// on that wall keep their previous state. Example: spikeCount 2 with direction RIGHT hides
        /// the right wall and places three left spikes at three different SPIKE_Y values.
        /// </summary>
        private void GenerateSpikeBarrier(int spikeCount, MoveDirection moveDirection)
        {
            //Random
            if (moveDirection == MoveDirection.RIGHT)
            {
                rightSpikes.Hide();
            }
            else
            {
                leftSpikes.Hide();
            }

            //Show normal random ones.
            var yPositions = SPIKE_Y.Shuffle().ToList();
            for (int i = 0; i <= spikeCount; i++)
            {
                var index = Utility.RandomNext(0, yPositions.Count);
                var posY = yPositions[index];
                yPositions.RemoveAt(index);

                if (moveDirection == MoveDirection.RIGHT)
                {
                    leftSpikes[i].Hidden = false;
                    leftSpikes[i].Position = new Vector2(leftSpikes[i].Position.X, posY);
                }
                else
                {
                    rightSpikes[i].Hidden = false;
                    rightSpikes[i].Position = new Vector2(rightSpikes[i].Position.X, posY);
                }
            }
        }

        /// <summary>
        /// Event handler for when the user's score changes
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void Game_OnScoreChanged(object sender, EventArgs e)
        {
            if (AppContext.GameData.Sound) { SoundManager.PlaySound("sfx_point");  }
            scoreText.Text = AppContext.PlayData.Score.ToString();
            // Recenters the text because its width changes with the digit count, at the initial Y.
            float x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HudFont.MeasureString(scoreText.Text).X) * 0.5f;
            scoreText.Position = new Vector2(x, 60.0f);
        }

        /// <summary>
        /// Event handler when the player dies!
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void Game_OnPlayerDied(object sender, EventArgs e)
        {
            if (AppContext.GameData.Sound) { SoundManager.PlaySound("sfx_die"); }
            // The explosion is added at the hero's center, and the hero stops being drawn.
            AddBitExplosions();
            drawHero = false;
            // A timer of 0 lets Update arm GAMEOVER_WAIT_TIME on the next update, now that play is
            // no longer STARTED.
            gameoverTimer = 0f;
            // A score of 0 is neither recorded as FinalScore nor submitted.
            if (AppContext.PlayData.Score > 0)
            {
                AppContext.PlayData.FinalScore = AppContext.PlayData.Score;
                BitGame.SubmitScoreAsync(AppContext.PlayData.FinalScore, AppContext.GameMode);
            }

            // Set last; from here on Update stops stepping physics and runs the game-over
            // countdown.
            AppContext.PlayData.CurrentGameStatus = GameStatus.GAMEOVER;
        }

        #endregion

        #region Saving/Loading

        /// <summary>
        /// Snapshots the screen's counters, the hero, both spike pools and, only in ARCADE mode,
        /// the shurikens, together with PlayData's score and statuses; in CLASSIC mode the shuriken
        /// list stays empty.
        /// </summary>
        public LeaderboardEntry GeneratePlayCache()
        {
            LeaderboardEntry retVal = new LeaderboardEntry()
            {
                DrawHero = drawHero,
                SpikeCount = activeSpikeCount,
                ShurikenCount = activeShurikenCount,
                Score = AppContext.PlayData.Score,
                PlayMode = AppContext.GameMode,
                ScoreSaved = AppContext.PlayData.ScoreSubmitted,
                PlayStatus = AppContext.PlayData.CurrentGameStatus,
                PreviousPlayStatus = AppContext.PlayData.PreviousGameStatus

            };

            retVal.BitMe = hero.Serialize();

            retVal.LSpikes = new List<SpikeData>();
            foreach (var item in leftSpikes)
            {
                retVal.LSpikes.Add(item.Serialize());
            }

            retVal.RSpikes = new List<SpikeData>();
            foreach (var item in rightSpikes)
            {
                retVal.RSpikes.Add(item.Serialize());
            }

            retVal.Shurikens = new List<ShurikenData>();

            if (AppContext.GameMode == GameMode.ARCADE)
            {
                foreach (var item in shurikens)
                {
                    retVal.Shurikens.Add(item.Serialize());
                }
            }

            return retVal;
        }

        /// <summary>
        /// Applies a GeneratePlayCache snapshot onto objects that already exist, which is why
        /// Activate calls it after building the pools; it returns false with no changes when the
        /// cache or hero is missing. Entries are applied by index, so each saved list must be no
        /// longer than its pool.
        /// </summary>
        public bool RestoreData(LeaderboardEntry cache)
        {
            if (cache == null) return false;
            if (hero == null) return false;

            drawHero = cache.DrawHero;
            activeSpikeCount = cache.SpikeCount;
            activeShurikenCount = cache.ShurikenCount;

            hero.Deserialize(cache.BitMe);

            for (int i = 0; i < cache.LSpikes.Count; i++)
            {
                leftSpikes[i].Deserialize(cache.LSpikes[i]);
            }

            for (int i = 0; i < cache.RSpikes.Count; i++)
            {
                rightSpikes[i].Deserialize(cache.RSpikes[i]);
            }

            if (cache.PlayMode == GameMode.ARCADE)
            {
                // When the screen was built in CLASSIC mode but the cache is ARCADE, the shuriken
                // pool is built here and each member takes its saved state; this path reads
                // MAX_SHURIKEN entries from the cache.
                if (shurikens != null)
                {
                    for (int i = 0; i < cache.Shurikens.Count; i++)
                    {
                        shurikens[i].Deserialize(cache.Shurikens[i]);
                    }
                }
                else
                {
                    shurikens = new List<Shuriken>();
                    for (int i = 0; i < MAX_SHURIKEN; i++)
                    {
                        shurikens.Add(new Shuriken(ref world, content.Load<Texture2D>(@"PlayAssets\Shuriken"), Category.Cat2));
                        shurikens[i].Deserialize(cache.Shurikens[i]);
                    }
                }
            }

            // The global mode and PlayData are set after the objects, so later Update and Draw
            // calls follow the saved mode.
            AppContext.GameMode = cache.PlayMode;
            AppContext.PlayData.Score = cache.Score;
            AppContext.PlayData.ScoreSubmitted = cache.ScoreSaved;
            AppContext.PlayData.CurrentGameStatus = cache.PlayStatus;
            AppContext.PlayData.PreviousGameStatus = cache.PreviousPlayStatus;

            return true;
        }
        #endregion

    }
}
