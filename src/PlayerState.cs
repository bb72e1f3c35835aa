/*
 * Holds the game's global state as static fields: player stats, screen sizes, textures, sprite
 * batches, sounds, cached HUD strings and per-level progress. PlaySound turns a SoundList value
 * into a Play call on one of the SoundEffect fields, choosing at random among variants for some
 * sounds. UnlockGame and CheckForUnlockedGame write and compare the Enc_N/Enc_V pair in the
 * console's game data through OuyaFacade, and mirror the result in Guide.IsTrialMode. SaveData and
 * LoadData keep three 50-entry progress arrays in isolated-storage files, one digit per level. The
 * arrays hold zeros until LoadData has run.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using System.IO;
using Ouya.Console.Api;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A static class representing the player.
    /// </summary>
    static class PlayerState
    {
        /// <summary>
        /// Set to true only by CheckForUnlockedGame on a matching value. No code here sets it back
        /// to false.
        /// </summary>
        public static bool GameUnlockedOnDisk = false;
        public static bool DEBUG_UNLOCK_ALL_LEVELS = false;
        public static int DEBUG_UNLOCK_TO_LEVEL = 50;

        public static string IAP1 = "unlockorange99";

        /// <summary>
        /// UnlockGame writes this key and value, and CheckForUnlockedGame reads the key back and
        /// compares the value. Changing either one means a value written earlier no longer matches,
        /// and the game stays in trial mode.
        /// </summary>
        public static string Enc_N = "T";
        public static string Enc_V = "UNLOCK_VALUE_PLACEHOLDER";
        public static String test_text = string.Empty;

        public static int TrialHighestLevel = 12;

        //player hp
        public static int HP = 250;
        public static int MaxHP = 250;
        public static int LastLevel = 0;

        public static int particleSystemWidth = 500;
        public static int particleSystemHeight = 500;
        public static int ScreenWidth = 1920;
        public static int ScreenHeight = 1080;

        public static int Original_Width_1280 = 1280;
        public static int Original_Height_720 = 720;

        public static ContentManager contentManager;
        /// <summary>
        /// The characters in the current map
        /// </summary>
        public static List<string> tilemap;
        public static List<String> tilemapblocks;

        public static char[,] tilechars;

        public static float flamethrowerscale;
        public static Texture2D ParticleBase;
        public static Rectangle ScreenSize;
        public static Rectangle[] MapCoords;

        public static List<AnimationComponent> animationList;

        public static string StarCountStr;
        public static Texture2D mapStarBack;
        public static Texture2D mapStar;
        public static Texture2D star;

        public static Texture2D winOverlay;
        public static Texture2D overlay1;
        public static Texture2D overlay2;
        public static Texture2D overlay3;
        public static Texture2D overlay4;
        public static Texture2D coinFound, coinNotFound;

        public static Texture2D menuPlayButton;
        public static Texture2D menuOptionsButton;
        public static Texture2D menuExitButton;
        public static Texture2D menuMapButton;
        public static Texture2D menuResumeButton;
        public static Texture2D menuQuitButton;
        public static Texture2D menuClearButton;
        public static Texture2D menuUnlockButton;
        public static Texture2D menuBackButton;
        public static Texture2D menuPurchaseButton;
        public static Texture2D menuThanksButton;

        public static Texture2D deadOverlay;
        public static int NextDeathOverlay = 0;

        public static Texture2D gradientTexture;
        public static Texture2D hudHealthContainer;

        public static SpriteBatch spriteBatch;
        public static SpriteBatch hudspriteBatch;
        public static SpriteBatch spriteLoadBatch;
        public static SpriteBatch drawspriteBatch;
        public static SpriteBatch slowLoad;
        public static SpriteBatch menuScreenSpriteBatch;
        //sound stuff
        public static SoundEffect killedSound, jumpSound, exitReachedSound, hitSound, enemyDeathSound, shootBulletSound, shootFlameSound, MenuSelect;
        public static SoundEffect soundFlamethrower1, soundFlamethrower2, soundFlamethrower3, soundLightOnFire, soundStartLevel;
        public static SoundEffect soundShootCannon,soundRocketTakeoff,soundSheep;
        public static SoundEffect soundTrampoline, soundCoin, soundCheckpoint, soundExplosion;
        public static SoundEffect soundBlood1, soundBlood2, soundPop1, soundPop2, soundRun, soundJumpLand1, soundJumpLand2, soundMenuChoose;

        public static Song CurrentTrack;

        public static float volume = 0.5f;

        /// <summary>
        /// PlaySound replaces this with a new Random for each randomized sound.
        /// Bullet.ExplodeBullet draws from whichever instance is current, so it must be assigned
        /// before that call.
        /// </summary>
        public static Random rand;

        /// <summary>
        /// Plays the SoundEffect mapped to s. A value with no case here plays nothing. Every field
        /// that a case uses must already hold a loaded sound, since it is called directly.
        /// </summary>
        public static void PlaySound(SoundList s)
        {
            switch (s)
            {
                case SoundList.playerdeath: killedSound.Play(); break;
                case SoundList.playerjump: jumpSound.Play(); break;
                case SoundList.menuselect: MenuSelect.Play(); break;
                case SoundList.flame:
                    rand = new Random();
                    // Next(0, 3) yields 0, 1 or 2, one for each of the three flamethrower sounds.
                    int f = rand.Next(0, 3);
                    if (f == 0) soundFlamethrower1.Play();
                    else if (f == 1) soundFlamethrower2.Play();
                    else if (f == 2) soundFlamethrower3.Play();
                    break;
                case SoundList.lightOnFire: soundLightOnFire.Play(); break;

                case SoundList.bullet: shootBulletSound.Play(); break;
                case SoundList.checkpoint: soundCheckpoint.Play(); break;
                case SoundList.enemydeath: enemyDeathSound.Play(); break;

                case SoundList.coin: soundCoin.Play(); break;
                case SoundList.completedlevel: exitReachedSound.Play(); break;
                case SoundList.cannon: soundShootCannon.Play(); break;
                case SoundList.playerhit: hitSound.Play(); break;
                case SoundList.trampoline: soundTrampoline.Play(); break;
                case SoundList.rocket: soundRocketTakeoff.Play(); break;
                case SoundList.sheep: soundSheep.Play(); break;
                case SoundList.bulletexplode:
                    rand = new Random();
                    // Next(0, 2) yields only 0 or 1, so the two pop sounds are equally likely.
                    int r = rand.Next(0, 2);
                    if (r == 0) soundPop1.Play();
                    else if (r == 1) soundPop2.Play();
                    break;
                case SoundList.explosion: soundExplosion.Play(); break;
                case SoundList.startlevel: soundStartLevel.Play(); break;
                case SoundList.blood:
                    rand = new Random();
                    // Same two-way choice between the blood sounds.
                    int b = rand.Next(0, 2);
                    if (b == 0) soundBlood1.Play();
                    else if (b == 1) soundBlood2.Play();
                    break;
                case SoundList.run: soundRun.Play(); break;
                case SoundList.jumpland:
                    rand = new Random();
                    // Same two-way choice between the landing sounds.
                    int j = rand.Next(0, 2);
                    if (j == 0) soundJumpLand1.Play();
                    else if (j == 1) soundJumpLand2.Play();
                    break;
                case SoundList.menuchoose: soundMenuChoose.Play(); break;
            }
        }

        /// <summary>
        /// Stores Enc_V under Enc_N so that later checks find the game unlocked, then leaves trial
        /// mode at once for the running session.
        /// </summary>
        public static void UnlockGame()
        {
            OuyaFacade.Instance.PutGameData(Enc_N, Enc_V);
            Guide.IsTrialMode = false;
        }

        /// <summary>
        /// Switches trial mode off only on an exact, case-sensitive match with Enc_V. A null
        /// response, a different value or any exception puts the game in trial mode. Returns true
        /// when the game is unlocked.
        /// </summary>
        public static bool CheckForUnlockedGame()
        {
            try
            {
                string response = OuyaFacade.Instance.GetGameData(Enc_N);

                if (response != null && response.Equals(Enc_V))
                {
                    Guide.IsTrialMode = false;
                    GameUnlockedOnDisk = true;
                }
                else
                {
                    Guide.IsTrialMode = true;
                }
            }
            catch (Exception e)
            {
                Guide.IsTrialMode = true;
                // Only the message is written, to the console. The caller just sees false.
                Console.WriteLine(e.Message);
            }

            // The result is read back from Guide.IsTrialMode as just set, so the return value and
            // trial mode always agree.
            return (!Guide.IsTrialMode);
        }

        public static Microsoft.Xna.Framework.Graphics.SpriteFont font;
        //current flame and shooting energy amount
        public static int Energy = 200;
        //max energy amount for flame and shooting
        public static int MaxEnergy = 200;
        public static int BulletDamage = 4;

        /// <summary>
        /// Indexed from 0. SaveData and LoadData process exactly Length entries, so this 50 fixes
        /// the length of the stored strings. Each value must stay a single digit, 0 to 9, because
        /// it is stored as one character.
        /// </summary>
        public static int[] CompletedLevels = new int[50];
        public static int[] CompletedLevelsCoins = new int[50];
        public static int[] CompletedLevelsNoDeaths = new int[50];
        /// <summary>
        /// EraseData, SaveData and LoadData leave this array untouched.
        /// </summary>
        public static int[] DefaultCompletedLevels = new int[50];
        public static float detectionDefault = 100;
        public static float separationDefault = 100;
        public static float moveInOldDirInfluenceDefault = 1;
        public static float moveInFlockDirInfluenceDefault = 1;
        public static float moveInRandomDirInfluenceDefault = 0.05f;
        public static float maxTurnRadiansDefault = 6;
        public static float perMemberWeightDefault = 1;
        public static float perDangerWeightDefault = 50;

        /// <summary>
        /// Four frames of the loading text, with zero to three trailing dots.
        /// </summary>
        public static string loadingMessage1 = "Loading";
        public static string loadingMessage2 = "Loading.";
        public static string loadingMessage3 = "Loading..";
        public static string loadingMessage4 = "Loading...";
        public static string loadingPercent = "0";

        public static char[] CharBuffer = new char[100];
        public static string StrDefault = "default";
        public static string StrTouch = "touch";
        public static string StrRight = "right";
        public static string StrLeft = "left";
        public static string StrHitPoints = "HP";
        public static string StrEnergyPoints = "Energy";
        public static string StrBlank = string.Empty;
        public static string StrEnergy = "E:     ";
        public static string StrHP = "HP:   ";
        public static string StrStage = "Stage: ";
        public static string StrLevel = "Level: ";
        public static string StrSpeedCruising = "Speed: Cruising";
        public static string StrSpeedCrawling = "Speed: Crawling";
        public static string StrSpeedFlying = "Speed: Flying!";
        public static string StrSpeedWatchOut = "Speed: Watch out!";
        /// <summary>
        /// StrLength is both the starting and the maximum capacity of HudStage and HudLevel.
        /// Appending past 30 characters throws ArgumentOutOfRangeException instead of growing the
        /// builder.
        /// </summary>
        public static int StrLength = 30;
        public static System.Text.StringBuilder HudStage = new System.Text.StringBuilder(StrLength, StrLength);
        public static System.Text.StringBuilder HudLevel = new System.Text.StringBuilder(StrLength, StrLength);

        public static GamePadState DefaultGamePadState = new GamePadState();

        #region Save Game methods
        /// <summary>
        /// Zeroes LastLevel and the three progress arrays, then persists the arrays with SaveData.
        /// LastLevel is not part of the saved files.
        /// </summary>
        public static void EraseData()
        {
            LastLevel = 0;
            // One loop bound serves all three arrays, so they must keep the same length.
            for (int n = 0; n < CompletedLevels.Length; n += 1)
            {
                CompletedLevels[n] = 0;
                CompletedLevelsCoins[n] = 0;
                CompletedLevelsNoDeaths[n] = 0;
            }

            SaveData();
        }

        /// <summary>
        /// The same names are used for reading in LoadData and for writing in SaveData. Changing
        /// one without the other loses saved progress.
        /// </summary>
        private const string SAVEFILE_LEVELS = "s1";
        private const string SAVEFILE_NODEATHS = "s2";
        private const string SAVEFILE_COINS = "s3";

        /// <summary>
        /// Writes each progress array as one line of digits to its own file, replacing any earlier
        /// contents through FileMode.Create. The store is scoped to user and assembly, and it is
        /// disposed when the method returns.
        /// </summary>
        public static void SaveData()
        {
            using IsolatedStorageFile isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);

            string s = string.Empty;
            for (int n = 0; n < CompletedLevels.Length; n += 1)
            {
                 // Example: values 1, 0 and 2 followed by 47 zeros give "102" plus 47 "0"s. A
                 // value of 10 or more would add two characters and shift every later level by one
                 // when read back.
                 s += CompletedLevels[n].ToString();
            }

            //write to save data file
            using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_LEVELS, FileMode.Create, isoStore))
            {
                using (var writer = new StreamWriter(isoStream))
                {
                    // WriteLine adds a newline after the digits. LoadData reads no more than 50
                    // characters, so the newline is never used as a level.
                    writer.WriteLine(s);
                }
            }

            string s2 = string.Empty;
            for (int n = 0; n < CompletedLevelsNoDeaths.Length; n += 1)
            {
                // Same encoding for the no-deaths array.
                s2 += CompletedLevelsNoDeaths[n].ToString();
            }

            //write to save data file
            using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_NODEATHS, FileMode.Create, isoStore))
            {
                using (var writer = new StreamWriter(isoStream))
                {
                    writer.WriteLine(s2);
                }
            }

            string s3 = string.Empty;
            for (int n = 0; n < CompletedLevelsCoins.Length; n += 1)
            {
                // Same encoding for the coins array.
                s3 += CompletedLevelsCoins[n].ToString();
            }

            //write to save data file
            using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_COINS, FileMode.Create, isoStore))
            {
                using (var writer = new StreamWriter(isoStream))
                {
                    writer.WriteLine(s3);
                }
            }
        }

        /// <summary>
        /// Fills the three progress arrays from their files, in the same order that SaveData writes
        /// them. A missing file is created holding 50 zeros and its array is cleared, so after this
        /// runs all three files exist.
        /// </summary>
        public static void LoadData()
        {
            using IsolatedStorageFile isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);

            if (isoStore.FileExists(SAVEFILE_LEVELS))
            {
                string s = string.Empty;
                using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_LEVELS, FileMode.Open, isoStore))
                {
                    using (var reader = new StreamReader(isoStream))
                    {
                        // The whole file is read, including the trailing newline, but only the
                        // first CompletedLevels.Length characters are used.
                        s = reader.ReadToEnd();
                        for (int n = 0; n < CompletedLevels.Length; n += 1)
                        {
                            if (n < s.Length)
                            {
                               
                                // Subtracting '0' turns a digit character into its value; for
                                // example, '2' becomes 2.
                                CompletedLevels[n] = s[n] - '0';

                            }
                            else
                            {
                                // A short file sets the remaining levels to 0 instead of keeping
                                // values already in memory.
                                CompletedLevels[n] = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                string s = string.Empty;
                for (int n = 0; n < CompletedLevels.Length; n += 1)
                {
                    CompletedLevels[n] = 0;
                    s += "0";
                }

                // CreateNew fails if the file already exists. It is only reached after FileExists
                // returned false for this name.
                using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_LEVELS, FileMode.CreateNew, isoStore))
                {
                    using (var writer = new StreamWriter(isoStream))
                    {
                        writer.WriteLine(s);
                    }
                }
            }

            // Same read-or-create steps for the no-deaths file.
            if (isoStore.FileExists(SAVEFILE_NODEATHS))
            {
                string s = string.Empty;
                using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_NODEATHS, FileMode.Open, isoStore))
                {
                    using (var reader = new StreamReader(isoStream))
                    {
                        s = reader.ReadToEnd();

                        for (int n = 0; n < CompletedLevelsNoDeaths.Length; n += 1)
                        {
                            if (n < s.Length)
                            {

                                CompletedLevelsNoDeaths[n] = s[n] - '0';

                            }
                            else
                            {
                                CompletedLevelsNoDeaths[n] = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                string s = string.Empty;
                for (int n = 0; n < CompletedLevelsNoDeaths.Length; n += 1)
                {
                    CompletedLevelsNoDeaths[n] = 0;
                    s += "0";
                }

                using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_NODEATHS, FileMode.CreateNew, isoStore))
                {
                    using (var writer = new StreamWriter(isoStream))
                    {
                        writer.WriteLine(s);
                    }
                }
            }

            // Same read-or-create steps for the coins file.
            if (isoStore.FileExists(SAVEFILE_COINS))
            {
                string s = string.Empty;
                using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_COINS, FileMode.Open, isoStore))
                {
                    using (var reader = new StreamReader(isoStream))
                    {
                        s = reader.ReadToEnd();

                        for (int n = 0; n < CompletedLevelsCoins.Length; n += 1)
                        {
                            if (n < s.Length)
                            {

                                CompletedLevelsCoins[n] = s[n] - '0';

                            }
                            else
                            {
                                CompletedLevelsCoins[n] = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                string s = string.Empty;
                for (int n = 0; n < CompletedLevelsCoins.Length; n += 1)
                {
                    CompletedLevelsCoins[n] = 0;
                    s += "0";
                }

                using (var isoStream = new IsolatedStorageFileStream(SAVEFILE_COINS, FileMode.CreateNew, isoStore))
                {
                    using (var writer = new StreamWriter(isoStream))
                    {
                        writer.WriteLine(s);
                    }
                }
            }
        }

        #endregion
    }
}
