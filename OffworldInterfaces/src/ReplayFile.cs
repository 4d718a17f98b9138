/*
 * Records timestamped messages to one file under the user data path and plays them back against a
 * scaled clock. Write creates the file on first use and writes a version string, then appends
 * records of a 4-byte float time, a 4-byte int length and the payload. OpenForPlayback checks the
 * version and reads the first record ahead, which becomes the clock's zero point. ReadPlayback is
 * then polled with the current time and hands out each message once the replay clock reaches it.
 * Speed, rate and the end-of-file flag are static, so every instance shares them.
 */
using UnityEngine;
using System;
using System.IO;
using OffworldInterfaces;

public class ReplayFile
{
    FileStream mLog;
    /// <summary>
    /// Holds the record read ahead but not yet due; mReadMessage set means it was handed out and
    /// the next call must read a fresh one.
    /// </summary>
    byte[] mMsgBuffer;
    bool mReadMessage;
    float mMsgTime;
    /// <summary>
    /// File time of the first record, subtracted from each record's time to get its offset into the
    /// replay.
    /// </summary>
    float mBaseReplayFileTime;
    float mBaseStartingTime;
    float mReplayTime;
    byte[] mTimeBytes = new byte[4];
    byte[] mMsgLengthBytes = new byte[4];

    static GameSpeedType mReplaySpeed = GameSpeedType.NONE;
    static GameSpeedType mLastReplaySpeed = GameSpeedType.NONE;
    /// <summary>
    /// Stays true until a playback opens successfully; Close sets it back.
    /// </summary>
    static bool mEndOfFile = true;
    static float mReplayRate = 1.0f;
    static string ReplayFileName = "/replay.bin";
    /// <summary>
    /// Once the file reaches this length, Write skips appending but still returns true.
    /// </summary>
    static long ReplayFileSizeLimit = 100000000L;
    public static bool EndOfFile { get { return mEndOfFile; } }

    ~ReplayFile()
    {
        Close();
    }

    public void Close()
    {
        if (mLog != null)
        {
            mLog.Close();
        }
        mMsgBuffer = null;
        mLog = null;
        mEndOfFile = true;
    }

    public bool Write(byte[] data, float time)
    {
        if (mLog == null)
        {
            try
            {
                // The second argument is the stream buffer size, 1 MiB.
                mLog = File.Create(GameFileIO.UserDataPath + ReplayFileName, 0x100000);
                if (mLog == null)
                {
                    return false;
                }
                BinaryWriter writer = new BinaryWriter(mLog);
                // BinaryWriter writes a length-prefixed string, which ReadVersion reads back with
                // BinaryReader.ReadString.
                writer.Write(ModPath.VersionPlusModOnly);
            }
            catch (Exception)
            {
                return false;
            }
        }

        try
        {
            if (mLog.Length < ReplayFileSizeLimit)
            {
                byte[] timeBytes = BitConverter.GetBytes(time);
                mLog.Write(timeBytes, 0, timeBytes.Length);
                byte[] msgLengthBytes = BitConverter.GetBytes(data.Length);
                mLog.Write(msgLengthBytes, 0, msgLengthBytes.Length);
                mLog.Write(data, 0, data.Length);
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A short read, a length of zero or less, or an exception closes the file and returns null,
    /// which callers treat as the end of the data.
    /// </summary>
    byte[] Read(ref float time)
    {
        if (mLog == null)
        {
            return null;
        }

        try
        {
            if (mLog.Read(mTimeBytes, 0, mTimeBytes.Length) == mTimeBytes.Length)
            {
                time = BitConverter.ToSingle(mTimeBytes, 0);

                if (mLog.Read(mMsgLengthBytes, 0, mMsgLengthBytes.Length) == mMsgLengthBytes.Length)
                {
                    int length = BitConverter.ToInt32(mMsgLengthBytes, 0);
                    if (length > 0)
                    {
                        byte[] msgBuffer = new byte[length];
                        if (mLog.Read(msgBuffer, 0, length) == length)
                        {
                            return msgBuffer;
                        }
                    }
                }
            }
            Close();
            return null;
        }
        catch (Exception)
        {
            Close();
            return null;
        }
    }

    public static bool ValidReplayFileForPlayback()
    {
        if (File.Exists(GameFileIO.UserDataPath + ReplayFileName))
        {
            try
            {
                using (FileStream fileStream = File.OpenRead(GameFileIO.UserDataPath + ReplayFileName))
                {
                return (ReadVersion(fileStream) == ModPath.VersionPlusModOnly);
                }
            }
            catch (Exception)
            {
            }
        }

        return false;
    }

    public bool OpenForPlayback(float time)
    {
        try
        {
            mEndOfFile = true;
            if (mLog != null)
            {
                Close();
            }
            mLog = File.OpenRead(GameFileIO.UserDataPath + ReplayFileName);
            if (mLog == null)
            {
                return false;
            }
            if (ReadVersion(mLog) != ModPath.VersionPlusModOnly)
            {
                return false;
            }
            // The first record is read ahead so its time can anchor the replay clock.
            mMsgBuffer = Read(ref mMsgTime);
            if (mMsgBuffer == null)
            {
                return false;
            }
            mReadMessage = false;
            mEndOfFile = false;
            mBaseReplayFileTime = mMsgTime;
            mBaseStartingTime = time;
            mReplayTime = 0;

            // Setting the speed also sets mReplayRate, which GetReplayTime needs.
            SetReplaySpeed(AppMain.gApp.infos().Globals.DEFAULT_GAMESPEED);

            return true;
        }
        catch (Exception)
        {
            Close();
            return false;
        }
    }

    /// <summary>
    /// Adds elapsed real time scaled by the rate: at rate 2, with a last call at 10.0 and this one
    /// at 10.5, the clock grows by 1.0. At rate 0 the clock holds still, but the base time still
    /// moves, so resuming does not jump.
    /// </summary>
    float GetReplayTime(float time)
    {
        mReplayTime += (time - mBaseStartingTime) * mReplayRate;
        mBaseStartingTime = time;

        return mReplayTime;
    }

    /// <summary>
    /// Reads from the stream's current position, so it must run right after the file is opened.
    /// </summary>
    static string ReadVersion(FileStream fileStream)
    {
        try
        {
            BinaryReader reader = new BinaryReader(fileStream);
            string version = reader.ReadString();
            return version;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns at most one message per call, so callers poll it each frame until it yields null.
    /// </summary>
    public byte[] ReadPlayback(float time)
    {
        if (mLog == null)
        {
            return null;
        }

        try
        {
            if (mReadMessage)
            {
                mMsgBuffer = Read(ref mMsgTime);
                mReadMessage = false;
                if (mMsgBuffer == null)
                {
                    // No more records: dropping to speed NONE sets the rate to 0 and freezes the
                    // clock.
                    SetReplaySpeed(GameSpeedType.NONE);
                    return null;
                }
            }

            // With a first record at file time 5.0 and this one at 7.5, the message is returned
            // once the replay clock reaches 2.5.
            if (mMsgTime - mBaseReplayFileTime <= GetReplayTime(time))
            {
                byte[] returnBuffer = mMsgBuffer;
                mReadMessage = true;
                return returnBuffer;
            }
            else if (GameIsPaused())
            {
                // While the game is paused, the pending message is released at once and the clock
                // jumps to its time, so timing resumes from there.
                mReplayTime = mMsgTime - mBaseReplayFileTime;
                byte[] returnBuffer = mMsgBuffer;
                mReadMessage = true;
                return returnBuffer;
            }

            return null;
        }
        catch (Exception)
        {
            Close();
            return null;
        }
    }

    static bool GameIsPaused()
    {
        return (AppMain.gApp != null &&
                AppMain.gApp.gameClient() != null &&
                AppMain.gApp.gameClient().isPaused());
    }

    public static GameSpeedType GetPlaybackSpeed()
    {
        return mReplaySpeed;
    }
    public static float GetReplayRate()
    {
        return mReplayRate;
    }

    public static void SetReplaySpeed(GameSpeedType eNewValue)
    {
        // Clamps to the range from NONE to gameSpeedsNum() - 2; with 6 speeds, the highest index
        // allowed is 4.
        eNewValue = (GameSpeedType)Utils.clamp((int)eNewValue, (int)GameSpeedType.NONE, (int)AppMain.gApp.infos().gameSpeedsNum() - 2);
        if (mReplaySpeed != eNewValue)
        {
            // mLastReplaySpeed changes only on a real change, which lets TogglePaused restore the
            // speed in use before a pause.
            mLastReplaySpeed = mReplaySpeed;
            mReplaySpeed = eNewValue;
            SetReplayRate(mReplaySpeed);
        }
    }

    static void SetReplayRate(GameSpeedType replaySpeed)
    {
        if (replaySpeed == GameSpeedType.NONE)
        {
            mReplayRate = 0.0f;
        }
        else
        {
            // The rate is 20 divided by the speed's skip count, so a skip count of 10 gives a rate
            // of 2.
            mReplayRate = 20.0f / AppMain.gApp.infos().gameSpeed(replaySpeed).miSkipUpdates;
        }
    }

    public static void ChangeReplaySpeed(int iChange)
    {
        // Steps through the enum by integer offset, and SetReplaySpeed clamps any result that
        // falls out of range.
        SetReplaySpeed(mReplaySpeed + iChange);
    }

    public static void TogglePaused()
    {
        if (mReplaySpeed == GameSpeedType.NONE)
        {
            SetReplaySpeed(mLastReplaySpeed);
        }
        else
        {
            SetReplaySpeed(GameSpeedType.NONE);
        }
    }
}
