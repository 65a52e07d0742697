/*
 * Checks behaviour every game shares: Escape goes back to the menu and counts a played game,
 * GameData's saved values round-trip and ClearSaveData resets them, and collision sounds print
 * with their volume.
 */
using Xunit;

/// <summary>
/// Back to menu, saved data and sound: the parts that every game shares.
/// </summary>
public class GameDataTests
{
    [Theory]
    [InlineData("snake")]
    [InlineData("memory")]
    [InlineData("basketball")]
    [InlineData("swap")]
    public void EscapeLoadsTheMenuAndCountsTheGame(string game)
    {
        Play.Load(game);
        // Read before the key so the test checks only the increment, whatever earlier tests left.
        int played = GameData.numGamesPlayed;

        string output = Play.Run("key Escape", "show");

        // Line endings are normalized before checking that the last printed line names the menu
        // scene.
        Assert.EndsWith("scene 0_menu\n", output.Replace("\r", ""));
        Assert.Equal(played + 1, GameData.numGamesPlayed);
    }

    [Fact]
    public void SavedDataKeepsUnlocksBestStarsLanguageRestartsAndRating()
    {
        GameData.ClearSaveData();
        Assert.True(GameData.IsLevelUnlocked(0));
        Assert.False(GameData.IsLevelUnlocked(3));
        GameData.UnlockLevel(3);
        Assert.True(GameData.IsLevelUnlocked(3));

        GameData.SaveNumStarsGot(2, 2);
        // A lower star count saved later does not replace the best one.
        GameData.SaveNumStarsGot(2, 1);
        Assert.Equal(2, GameData.NumStarsGot(2));

        // With no saved language InitLanguage picks ENG; a language set with SetLanguage is picked
        // up by the next InitLanguage.
        GameData.InitLanguage();
        Assert.Equal("ENG", GameData.currentLang);
        GameData.SetLanguage("FR");
        GameData.InitLanguage();
        Assert.Equal("FR", GameData.currentLang);

        GameData.AddNumOfRestarts(2);
        // Two restarts added and one used leave one, and the field and the getter agree.
        GameData.RestartUsed();
        Assert.Equal(1, GameData.GetNumOfRestarts());
        Assert.Equal(1, GameData.numOfRestarts);

        Assert.False(GameData.IsRated());
        GameData.SetGameRated();
        Assert.True(GameData.IsRated());

        // Clearing resets every value saved above, language included.
        GameData.ClearSaveData();
        Assert.False(GameData.IsLevelUnlocked(3));
        Assert.Equal(0, GameData.NumStarsGot(2));
        Assert.Equal(0, GameData.GetNumOfRestarts());
        Assert.False(GameData.IsRated());
        GameData.InitLanguage();
        Assert.Equal("ENG", GameData.currentLang);
    }

    [Fact]
    public void SoundsPlayThroughTheScenesSoundManagerAtTheirVolume()
    {
        Play.Load("basketball");

        // A ground hit plays the hit sound at volume 0.85.
        Assert.Equal("sfx ballHitSFX 0.85", Play.Run("collide ball ground").Trim());
    }
}
