using Xunit;

public class GameModelTests
{
    [Fact]
    public void LevelRecordParsesItsNumbersAndKeepsItsTexts()
    {
        // Positional strings: the second is game_level, the tenth moves, the twelfth
        // mission_count.
        var m = new GameModel("7", "3", "1,1,1", "100", "200", "300", "1", "2", "3", "20", "0", "1500", "c", "b", "d");
        Assert.Equal(3, m.game_level);
        Assert.Equal(20, m.moves);
        Assert.Equal(1500, m.mission_count);
        Assert.Equal("1,1,1", m.map_data);
    }
}
