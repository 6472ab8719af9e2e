/*
 * Keeps a ten-entry table of names and scores, plus the last chapter completed. It reads this
 * table from an XML file named telbemex.sav in the title container of the game's storage device
 * and draws it as two columns over a background texture. SaveNewData inserts a result in memory
 * and sets a pending-save flag; Update, called each frame, then writes the whole table once the
 * device is connected, or asks the player to pick a device again when it is not. LoadHighScoreList
 * and SaveNewData both seed ten default entries when the table holds no names. The storage device,
 * the no-saving switch and the player name are shared through Program.theGame.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.IO.IsolatedStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Telbemex.Core
{
    public class HighScoreList
    {
        /// <summary>
        /// Holds the arrays and chapter that are serialized; on load it is replaced by the
        /// deserialized object.
        /// </summary>
        public HighScoreData highScoreData;
        /// <summary>
        /// Set by SaveNewData and cleared by Update once the file is written or saving is given up;
        /// Update does nothing while it is false.
        /// </summary>
        bool bSavingData;
        /// <summary>
        /// True while a selector started by Update is open, so no second selector is started on
        /// later frames.
        /// </summary>
        bool bShowingDeviceSelector;
        /// <summary>
        /// Handle of the pending device selector; polled each frame until IsCompleted, then passed
        /// to EndShowStorageDeviceSelector.
        /// </summary>
        IAsyncResult storageResults;
        /// <summary>
        /// Loaded from content on the first draw and reused afterwards.
        /// </summary>
        Texture2D txBackground;

        public HighScoreList()
        {
            highScoreData = new HighScoreData();
        }

        // Load high score from file
        public void LoadHighScoreList()
        {
            // No storage devine.  Can't save.
            if (Program.theGame.storageDevice == null)
            {
                // The in-memory table is left untouched, so whatever it held before stays in use.
                return;
            }

            // check if that device is still connected
            if (Program.theGame.storageDevice.IsConnected == false)
            {
                return;
            }

            // Open a storage container
            StorageContainer container = Program.theGame.storageDevice.OpenContainer(
                StorageContainer.TitleLocation);

            // Get the path of the save game
            string filename = Path.Combine(container.Path, "telbemex.sav");

            // Open the save, creating it if necessary
            FileStream stream =
                File.Open(filename, FileMode.OpenOrCreate);

            // The finally block closes the stream and commits the container even when Deserialize
            // throws; the exception still reaches the caller.
            try
            {
                // OpenOrCreate gives a zero-length file the first time, and deserializing that
                // would throw, so an empty file keeps the current data instead.
                if(stream.Length > 0)
                {
                    // Read the saved data
                    XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                    highScoreData = (HighScoreData)serializer.Deserialize(stream);
                }

                // Covers both a fresh file and a saved file whose name list came back empty.
                if (highScoreData.strNames == null || highScoreData.strNames.Length == 0)
                {
                    CreateDefaults();
                }
            }
            finally
            {
                // Close the file, even when the save cannot be read
                stream.Close();

                // Dispose the container, to commit changes
                container.Dispose();
            }
        }

        /// <summary>
        /// Runs the deferred write requested by SaveNewData. It returns at once unless a save is
        /// pending and saving is enabled. On a disconnected device it keeps asking for a new device
        /// across frames instead of blocking.
        /// </summary>
        public void Update()
        {
            // No need to save anything
            if (Program.theGame.bNoSaving || !bSavingData)
            {
                return;
            }

            // Indexed by the current player's PlayerIndex; a player who is not signed in gives
            // null, and the save stays pending for a later frame.
            SignedInGamer gamer = Gamer.SignedInGamers[Program.theGame.GameInput.currentPlayerIndex];
            if (gamer == null)
            {
                return;
            }

            if (Program.theGame.storageDevice == null)
            {
                // No device found
                return;
            }

            // Store useful information for the game
            Program.theGame.strPlayerName = gamer.Gamertag;

            // check on saving
            if(bSavingData)
            {
                if (Program.theGame.storageDevice.IsConnected == true)
                {
                    // Open a storage container
                    StorageContainer container = Program.theGame.storageDevice.OpenContainer(
                        StorageContainer.TitleLocation);

                    // Get the path of the save game
                    string filename = Path.Combine(container.Path, "telbemex.sav");

                    // Open the file, creating it if necessary
                    FileStream stream =
                        File.Open(filename, FileMode.Create);

                    // Create the data to save
                    XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                    // FileMode.Create truncated the old file, so the whole table is written fresh
                    // each time.
                    serializer.Serialize(stream, highScoreData);

                    // Close the file
                    stream.Close();

                    // Dispose the container, to commit changes
                    container.Dispose();

                    // Done saving
                    bSavingData = false;
                }
                else
                {
                    // some device unplugged

                    // ask for another and forget about it
                    if (!Program.theGame.storageDevice.IsConnected && !Guide.IsVisible && !bShowingDeviceSelector)
                    {
                        // ask for a device again
                        try
                        {
                            // Starts the selector asynchronously with no callback; the result is
                            // polled below on this and later frames.
                            storageResults = Guide.BeginShowStorageDeviceSelector(
                        Program.theGame.GameInput.currentPlayerIndex, null, null);
                            bShowingDeviceSelector = true;
                        }
                        catch (Exception e)
                        {
                            // A failure to open the selector turns saving off for the session and
                            // drops the pending save.
                            bShowingDeviceSelector = false;
                            Program.theGame.bNoSaving = true;
                            bSavingData = false;
                        }
                    }

                    // Null until the first selector is started; once set, it is checked every
                    // frame while the device stays disconnected.
                    if (storageResults != null)
                    {
                        if (storageResults.IsCompleted)
                        {
                            try
                            {
                                // A null result means the selector closed without a device being
                                // picked.
                                Program.theGame.storageDevice =
                                    Guide.EndShowStorageDeviceSelector(storageResults);
                                bShowingDeviceSelector = false;

                                if (Program.theGame.storageDevice == null)
                                {
                                    // Couldn't find device.  This will make it so we don't try to save again.
                                    Program.theGame.bNoSaving = true;
                                    bSavingData = false;
                                }

                            }
                            catch (Exception e)
                            {
                                bShowingDeviceSelector = false;
                                Program.theGame.bNoSaving = true;
                                bSavingData = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws names in a column at x 150 and scores at x 450, both starting at y 50, 30 pixels
        /// apart and at 0.75 scale. The background sits 75 pixels left of and 28 above the first
        /// name. It must be called between SpriteBatch Begin and End.
        /// </summary>
        public void DrawHighScoreData(SpriteBatch spBatch, SpriteFont spFont)
        {
            if (highScoreData.strNames == null)
            {
                return;
            }

            if (txBackground == null)
            {
                txBackground = Program.theGame.Content.Load<Texture2D>(GameConstants.HighScoreBackground);
            }

            int nTextPosX = 150;
            int nTextPosY = 50;
            Color textShadowColor = Color.White;
            // Alpha 200 of 255 makes the background slightly see-through.
            textShadowColor.A = 200;
            spBatch.Draw(txBackground, new Vector2(nTextPosX - 75, nTextPosY - 28), textShadowColor);

            int nOffsetLine = 30;
            for (int i = 0; i < highScoreData.strNames.Length; i++)
            {
                // Null names are skipped without advancing the row, so later entries move up.
                if (highScoreData.strNames[i] != null)
                {
                    // draw the text
                    spBatch.DrawString(spFont, highScoreData.strNames[i],
                                       new Vector2(nTextPosX, nTextPosY),
                                       Color.White,
                                       0f,
                                       Vector2.Zero,
                                       0.75f,
                                       SpriteEffects.None,
                                       0.5f);

                    nTextPosY += nOffsetLine;
                }
            }

            nTextPosX = 450;
            nTextPosY = 50;
            for (int i = 0; i < highScoreData.nScores.Length; i++)
            {
                // The score loop tests the name at the same index, so a score is drawn only where
                // its name was drawn, keeping both columns on the same rows.
                if (highScoreData.strNames[i] != null)
                {
                    // draw the text
                    spBatch.DrawString(spFont, highScoreData.nScores[i].ToString(),
                                       new Vector2(nTextPosX, nTextPosY),
                                       Color.White,
                                       0f,
                                       Vector2.Zero,
                                       0.75f,
                                       SpriteEffects.None,
                                       0.5f);

                    nTextPosY += nOffsetLine;
                }
            }
        }

        /// <summary>
        /// Replaces both arrays with ten fixed entries in descending score order, the order
        /// SaveNewData's insertion scans, and resets the chapter to 0.
        /// </summary>
        public void CreateDefaults()
        {
            highScoreData.strNames = new string[10];
            highScoreData.nScores = new int[10];

            highScoreData.strNames[0] = "Zeph";
            highScoreData.nScores[0] = 5000;

            highScoreData.strNames[1] = "Mirel";
            highScoreData.nScores[1] = 4500;

            highScoreData.strNames[2] = "Torvin";
            highScoreData.nScores[2] = 4000;

            for (int i = 3; i < 10; i++)
            {
                highScoreData.strNames[i] = "Robot";
                highScoreData.nScores[i] = 100;
            }

            highScoreData.LastChapterCompleted = 0;
        }

        /// <summary>
        /// Records a finished game in memory and flags it for writing; the disk write happens later
        /// in Update.
        /// </summary>
        public void SaveNewData(string strName, int nScore, int nChapter)
        {
            if (Program.theGame.bNoSaving)
            {
                return;
            }

            SignedInGamer gamer = Gamer.SignedInGamers[Program.theGame.GameInput.currentPlayerIndex];
            if (gamer == null)
            {
                return;
            }

            if (Program.theGame.storageDevice == null)
            {
                // No device found
                return;
            }

            // Store useful information for the game
            Program.theGame.strPlayerName = gamer.Gamertag;
            
            // Set before the insertion, so a write is requested even when the score does not
            // place.
            bSavingData = true;

            if (highScoreData.strNames == null || highScoreData.strNames.Length == 0)
            {
                CreateDefaults();
            }

            // Keeps the highest chapter reached: saving chapter 3 and then chapter 2 leaves 3.
            if(highScoreData.LastChapterCompleted <= nChapter)
            {
                highScoreData.LastChapterCompleted = nChapter;
            }

            // Scans from the top for the first slot whose score is less than or equal to nScore.
            // With 5000, 4500, 4000 and a new 4500, slot 1 matches, so the new entry goes ahead of
            // the equal old score, which moves to slot 2.
            for (int i = 0; i < 10; i++)
            {
                if (highScoreData.nScores[i] <= nScore)
                {
                    // At the last slot there is nothing to shift, so the new entry simply replaces
                    // it.
                    if (i == 9)
                    {
                        highScoreData.strNames[i] = strName;
                        highScoreData.nScores[i] = nScore;
                    }
                    else
                    {
                        // Carries the displaced entry down: each pass puts the carried pair into
                        // slot j and picks up what was there. Whatever is carried out of slot 9 is
                        // discarded.
                        string strTempName = highScoreData.strNames[i];
                        int nTempScore = highScoreData.nScores[i];

                        highScoreData.strNames[i] = strName;
                        highScoreData.nScores[i] = nScore;

                        for (int j = i + 1; j < 10; j++)
                        {
                            // store the data for this index
                            string tempStr = highScoreData.strNames[j];
                            int tempInt = highScoreData.nScores[j];


                            highScoreData.strNames[j] = strTempName;
                            highScoreData.nScores[j] = nTempScore;
                            
                            strTempName = tempStr;
                            nTempScore = tempInt;
                        }
                    }

                    // Only one slot is filled; a score lower than all ten leaves the table
                    // unchanged.
                    return;
                }
            }
        }
    }
}
