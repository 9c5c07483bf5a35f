/*
 * Checks the game's rules by restarting the scene with Play.Start, setting saved scores, screen
 * size or a wall's UVs, running frames with commands and then reading back PlayerPrefs, GUI record
 * rects, camera rects or mesh UVs. Each test starts with Start, which clears the prefs file and
 * the GUI reports, so no state carries between tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void GameEndPlacesTheScoreMarksItsRowAndSavesOnlyTheChangedRows()
    {
        Start();
        for (int i = 0; i < 5; i++) PlayerPrefs.SetFloat("HighScore" + i, 100 - 10 * i);
        PlayerPrefs.Save();
        // keepPrefs keeps the file just saved, so the game loads the seeded rows 100, 90, 80, 70,
        // 60.
        Start(keepPrefs: true);
        Run("wait 0.1");
        // Rows above the new record must not be written again.
        PlayerPrefs.SetFloat("HighScore1", 999);
        var score = Get<ScoreManager>("MasterControll");
        score.GameStart();
        // The row blinks while the score, shown during the round, fades out.
        Run("wait 0.6");
        score.TargetHit(85);
        score.GameEnd();
        // 85 goes below the loaded 90 at row 2, pushing 80 and 70 down and dropping 60, while row
        // 1 keeps 999.
        Assert.Equal(new float[] { 100, 999, 85, 80, 70 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetFloat("HighScore" + i)));
        Assert.True(Blinks("85"));

        // A tie keeps the old record above the new one.
        PlayerPrefs.SetFloat("HighScore3", 999);
        score.GameStart();
        score.TargetHit(80);
        score.GameEnd();
        // 80 ties row 3, so it lands at row 4 below it, 70 drops, and row 3 keeps its 999.
        Assert.Equal(new float[] { 100, 999, 85, 999, 80 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetFloat("HighScore" + i)));
    }

    /// <summary>
    /// With 800×600 as scale 1, 1600×900 gives scale min(2, 1.5) = 1.5, a 1200 wide area, left
    /// (1600−1200)/2 = 200, so rect x 200/1600 = 0.125 and w 0.75.
    /// </summary>
    [Theory]
    [InlineData(1600, 900, 1.5f, 200, 0, 0.125f, 0, 0.75f, 1)]
    [InlineData(600, 800, 0.75f, 0, 175, 0, 0.21875f, 1, 0.5625f)]
    [InlineData(800, 600, 1, 0, 0, 0, 0, 1, 1)]
    public void ScreenSizeSetsTheGuiMatrixAndTheCameraRects(int width, int height, float scale, float left, float top, float x, float y, float w, float h)
    {
        Start();
        // Another size first, so that each case is a change the screen manager sees.
        Run("screen 1000 1000", "wait 0.2", $"screen {width} {height}", "wait 0.1");
        var matrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
        Assert.Equal(new[] { scale, scale, left, top }, new[] { matrix.m00, matrix.m11, matrix.m03, matrix.m13 });
        foreach (var camera in new[] { "Main Camera", "HelpCamera" })
            Assert.Equal(new Rect(x, y, w, h), Get<Camera>(camera).rect);
        // Every GUI has taken the new matrix: the version, the table, the launcher's hint.
        Assert.Equal(new Rect(left + 10 * scale, top + 575 * scale, 200 * scale, 20 * scale), Gui("Version 1.0").rect);
        Assert.Equal(new Rect(left + 660 * scale, top + 70 * scale, 90 * scale, 30 * scale), Gui("Hi-Scores").rect);
        Assert.Equal(left + 290 * scale, GUI.records.Single(r => r.text.StartsWith("ここをクリック")).rect.x);
    }

    [Theory]
    [InlineData(0, 0.1f, 0.8f, 0.4f, 0.8f, 0.1f, 0.4f, 0.4f, 0.4f)]
    [InlineData(1, 0.1f, 0.4f, 0.1f, 0.8f, 0.4f, 0.4f, 0.4f, 0.8f)]
    [InlineData(2, 0.4f, 0.4f, 0.1f, 0.4f, 0.4f, 0.8f, 0.1f, 0.8f)]
    [InlineData(3, 0.4f, 0.8f, 0.4f, 0.4f, 0.1f, 0.8f, 0.1f, 0.4f)]
    public void SetUVTurnsTheRectForEachDirection(int direction, params float[] uvs)
    {
        Start();
        Get<PlaneToSquare>("Wall").SetUV(new Rect(0.1f, 0.2f, 0.3f, 0.4f), direction);
        // Rounding to four places keeps float error from failing the exact comparison.
        Assert.Equal(uvs, Get<MeshFilter>("Wall").mesh.uv.SelectMany(uv => new[] { uv.x, uv.y }).Select(v => (float)System.Math.Round(v, 4)));
    }

    [Fact]
    public void SetUVPullsARectOutsideTheTextureBackToItsEdges()
    {
        Start();
        // This rect runs from −0.5 to 1.5 on both axes, so every UV is clamped to 0 or 1.
        Get<PlaneToSquare>("Wall").SetUV(new Rect(-0.5f, -0.5f, 2, 2), 0);
        Assert.Equal(new float[] { 0, 1, 1, 1, 0, 0, 1, 0 }, Get<MeshFilter>("Wall").mesh.uv.SelectMany(uv => new[] { uv.x, uv.y }));
    }
}
