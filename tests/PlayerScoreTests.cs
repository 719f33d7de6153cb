using System.Collections.Generic;
using Xunit;

public class PlayerScoreTests {
    [Fact]
    public void SortPutsTheHighestScoreFirst() {
        var scores = new List<PlayerScore> { new PlayerScore("Bob", 15), new PlayerScore("Anna", 60), new PlayerScore("Cem", 30) };
        scores.Sort();
        Assert.Equal(new[] { 60, 30, 15 }, scores.ConvertAll(s => s._PlayerScore));
        Assert.Equal(1, scores[0].CompareTo(null));
    }
}
