/*
 * Drives the game through Play's helpers to check two things. A thrown ball splits a board into
 * fragments that share its material and thickness and fly apart. The score shown at y 50 grows for
 * boards hit at the top, but not for a board hit while it is still rising.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Breaking a board: its fragments, and the score it sends.</summary>
public class BreakTests
{
    /// <summary>
    /// Waits up to the given seconds until exactly one board exists and stands at height 0.99, then
    /// returns it.
    /// </summary>
    static GameObject BoardAtTop(float seconds = 8)
    {
        Until(() => Named("GameTarget(Clone)").Length == 1 && Board().transform.position.y == 0.99f, seconds);
        return Board();
    }

    [Fact]
    public void ABallThrownIntoTheCentreBreaksTheBoardIntoOneFragmentPerTriangle()
    {
        Start();
        StartRound();
        var board = BoardAtTop();
        int triangles = board.GetComponent<MeshFilter>().mesh.triangles.Length / 3;
        var material = board.GetComponent<Renderer>().material;
        float thickness = board.GetComponent<MeshCracker>().itsThickness;
        Click(400, 480, 0.4f);
        Until(() => !board, 1);
        var fragments = Named("Fragment");
        Assert.Equal(triangles, fragments.Length);
        Assert.All(fragments, f => Assert.Same(material, f.GetComponent<Renderer>().sharedMaterial));
        Assert.All(fragments, f => Assert.Equal(thickness, f.GetComponent<MeshFilter>().mesh.bounds.size.z, 4));
        Assert.Single(Named("BreakEffect(Clone)"));
        // Smallest distance between any two fragments; it must grow by more than 0.1 within 0.1 s,
        // so the pieces are moving apart.
        float Closest() => fragments.SelectMany(a => fragments.Where(b => b != a).Select(b => (a.transform.position - b.transform.position).magnitude)).Min();
        float before = Closest();
        Run("wait 0.1");
        Assert.True(Closest() > before + 0.1f);
    }

    [Fact]
    public void ABoardBrokenAtTheTopScoresByDepthAndCentreAndOneBrokenWhileRisingScoresNothing()
    {
        Start();
        StartRound();
        Shoot(BoardAtTop(), 0);
        Run("wait 0.02");
        Assert.Equal("2500", GUI.records.Single(r => r.rect.y == 50).text);
        var second = BoardAtTop(1);
        Assert.Equal(1.5f, second.transform.position.z);
        // The second board sits one step deeper, at z 1.5. Hit 0.05 off centre, it adds 4000,
        // taking the score from 2500 to 6500.
        Shoot(second, 0.05f);
        Run("wait 0.02");
        Assert.Equal("6500", GUI.records.Single(r => r.rect.y == 50).text);
        Until(() => Named("GameTarget(Clone)").Length == 1, 1);
        var rising = Board();
        Assert.Equal(2.5f, rising.transform.position.z);
        // Hit 0.1 s after appearing, before reaching the top, the board is still destroyed, but
        // the score stays at 6500.
        Run("wait 0.1");
        Shoot(rising, 0);
        Run("wait 0.1");
        Assert.False(rising);
        Assert.Equal("6500", GUI.records.Single(r => r.rect.y == 50).text);
    }
}
