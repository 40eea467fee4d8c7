/*
 * Stores chapter progress and the update-check time in PlayerPrefs as serialized strings, then
 * reads them back with DeSerialize. Each test starts from GameRun.Fresh, and since all tests share
 * the global PlayerPrefs, running them in parallel is turned off.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// G5: progress and the update timer saved as Base64 and read back.
public class SaveDataTests
{
    public SaveDataTests() { GameRun.Fresh(); }

    [Fact]
    public void GamesaveStoresEachChaptersLevelInChapterComplete()
    {
        // The keys are "ChapterLevelSucess" followed by the chapter and the level, so chapter 0
        // has levels 0 and 2 passed and chapter 1 has level 4 passed.
        PlayerPrefs.SetInt("ChapterLevelSucess" + 0 + 0, 1);
        PlayerPrefs.SetInt("ChapterLevelSucess" + 0 + 2, 1);
        PlayerPrefs.SetInt("ChapterLevelSucess" + 1 + 4, 1);

        MenuInstantiator.Gamesave();

        SavedData read = new SavedData();
        read.serializedString = PlayerPrefs.GetString("ChapterComplete");
        read = (SavedData)read.DeSerialize();
        Assert.Equal(MenuInstantiator.chapterData.Length, read.chapterClass.Count);
        // chapterLevels keeps the highest level passed in each chapter, which gives 2 and 4 here
        // and -1 for a chapter with no level passed.
        Assert.Equal(2, read.chapterClass[0].chapterLevels);
        Assert.Equal(4, read.chapterClass[1].chapterLevels);
        Assert.Equal(-1, read.chapterClass[2].chapterLevels);
    }

    [Fact]
    public void FirstStartStoresTheUpdateCheckTimeARestartReadsItBack()
    {
        GameRun.StartMenu();
        string stored = PlayerPrefs.GetString("stored_time");
        TimeCalculation read = new TimeCalculation();
        read.serializedString = stored;
        read = (TimeCalculation)read.DeSerialize();
        Assert.True(read.getDifference() < TimeSpan.FromMinutes(1));
        PlayerPrefs.Save();

        GameRun.StartMenu(keepData: true);
        Assert.Equal(stored, PlayerPrefs.GetString("stored_time"));     // under two days: no new check, the time stays
    }
}
