/*
 * Checks the rules under the jobs, mostly by calling game methods such as onConnect, genStarCloud,
 * HaltFade or FadeIn directly rather than through the cursor. Lines counts the LerpLine objects
 * drawn for links, so a refused link shows up as an unchanged count. Timings are checked by
 * waiting just past each threshold.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    static int Lines => Object.FindObjectsOfType<LerpLine>().Length;

    [Fact]
    public void ConnectStarKeepsBothEndsAlikeAndRefusesBadLinks()
    {
        Game.Start();
        Game.Seed();
        ConnectStar initial = Game.Initial.GetComponent<ConnectStar>();
        ConnectStar[] cloud = Game.Cloud.Select(s => s.GetComponent<ConnectStar>()).ToArray();
        // A link between two unlinked cloud stars is refused, leaving both unlinked.
        cloud[0].onConnect(cloud[1].gameObject);
        Assert.False(cloud[0].hasConnection() || cloud[1].hasConnection());
        // A target with maxConnections 0 refuses the link, and no line appears.
        cloud[1].maxConnections = 0;
        initial.onConnect(cloud[1].gameObject);
        Assert.Equal(0, Lines);
        cloud[1].maxConnections = 5;
        initial.onConnect(cloud[1].gameObject);
        Assert.True(cloud[1].hasConnection());
        int lines = Lines;
        // Linking the same pair again, or linking from a star already at its limit of one, adds no
        // line.
        initial.onConnect(cloud[1].gameObject);
        initial.maxConnections = 1;
        initial.onConnect(cloud[2].gameObject);
        Assert.Equal(lines, Lines);
    }

    [Fact]
    public void NewWordsFollowTheNeighbourRulesOfTheLinkedStar()
    {
        // Each key is the linked star's word type, and its value lists the types that new cloud
        // words may take.
        var allowed = new Dictionary<WordType, WordType[]>
        {
            [WordType.ARTISTS] = new[] { WordType.GAMES, WordType.TECHNIQUES, WordType.QUALITIES, WordType.LUDUMDARE, WordType.SKILLS },
            [WordType.GAMES] = new[] { WordType.ARTISTS, WordType.TECHNIQUES, WordType.QUALITIES, WordType.LUDUMDARE, WordType.GAMECONCEPTS },
            [WordType.LUDUMDARE] = new[] { WordType.GAMES, WordType.ARTISTS, WordType.GAMECONCEPTS },
            [WordType.QUALITIES] = new[] { WordType.GAMES, WordType.TECHNIQUES, WordType.ARTISTS },
            [WordType.SKILLS] = new[] { WordType.ARTISTS, WordType.TECHNIQUES, WordType.GAMECONCEPTS },
            [WordType.TECHNIQUES] = new[] { WordType.GAMES, WordType.ARTISTS, WordType.QUALITIES, WordType.SKILLS },
        };
        Game.Start();
        Game.Seed();
        foreach (GameObject target in Game.Cloud.Take(5))
        {
            int before = Game.Stars.Length;
            Game.Initial.GetComponent<ConnectStar>().onConnect(target);
            WordType type = target.GetComponent<StarWord>().word.type;
            // Any other type takes the default branch: every list.
            Assert.All(Game.Stars.Skip(before), s => Assert.Contains(s.GetComponent<StarWord>().word.type, allowed.GetValueOrDefault(type, System.Enum.GetValues<WordType>())));
        }
    }

    [Fact]
    public void WithEveryListEmptyNewStarsGetNoWordAndUnlinkedStarsFadeInFiveSeconds()
    {
        Game.Start();
        StarGenerator generator = Game.Find<StarGenerator>();
        // Clouds are grown 20 units apart until some star gets an empty word, which happens once
        // every list is used up.
        for (int i = 1; Game.Stars.All(s => Game.Word(s) != ""); i++)
            generator.genStarCloud(new Vector3(i * 20f, 0f, 0f), 1f, Game.Initial.GetComponent<StarWord>().word);
        string[] words = Game.Cloud.Select(Game.Word).Where(w => w != "").ToArray();
        // The distinct words found equal the number of list entries, and none repeats.
        Assert.Equal(Game.WordLists.Count(), words.Distinct().Count());
        Assert.Equal(words.Length, words.Distinct().Count());
        // With no links, every cloud star is gone 5.1 seconds later, and only the first star is
        // left.
        Game.Play("wait 5.1");
        Assert.Equal(new[] { Game.Initial }, Game.Stars);
        // The lone first star left is no win.
        Game.Play("wait 2");
        Assert.False(generator.endUI.activeSelf || globalState.isPaused);
    }

    [Fact]
    public void OnAWebPlatformTheWinGoesStraightToTheEnding()
    {
        Game.Start();
        // The platform is set before Win, so the win itself happens on a web platform.
        Application.platform = RuntimePlatform.WebGLPlayer;
        Game.Win();
        Assert.Equal("Ending", Player.scene);
    }

    [Fact]
    public void OnAWebPlatformTheEndButtonsFreeTheCursorAndHandTheImageToThePage()
    {
        Game.Start();
        Game.Win();
        // The platform changes only after the win, so the end buttons are already up; Exit then
        // frees the cursor instead of quitting.
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Game.Play(Game.Aim(Game.Text("Exit").gameObject), "down click", "up click");
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);
        Game.Play("down click", "up click");
        var page = new StringWriter();
        // The call to the page is read from standard output, which is redirected here.
        System.Console.SetOut(page);
        Game.Play(Game.Aim(Game.Text("Save screenshot").gameObject), "down click");
        Assert.StartsWith("ExternalCall createImageFromTexture(", page.ToString());
        Assert.Equal("Ending", Player.scene);
    }

    [Fact]
    public void HaltFadeStopsAStarAndForceFadeKeepsItsFraction()
    {
        Game.Start();
        Game.Seed();
        Game.Play("wait 30");
        GameObject halted = Game.Cloud[0], forced = Game.Cloud[1];
        halted.GetComponent<StarFade>().HaltFade();
        // At 30 seconds a halted star keeps the colour halfway from white to black.
        Assert.True(halted.GetComponent<ParticleSystem>().startColor == Color.Lerp(Color.white, Color.black, .5f));
        Color before = forced.GetComponent<ParticleSystem>().startColor;
        // ForceFade starts from the star's current brightness, so 0.02 seconds later its red is
        // unchanged to one decimal; after 8 seconds the forced star is gone and the halted one
        // remains.
        forced.GetComponent<StarFade>().ForceFade(8f);
        Game.Play("wait 0.02");
        Assert.Equal(before.r, forced.GetComponent<ParticleSystem>().startColor.r, 1);
        Game.Play("wait 8");
        Assert.True(forced == null && halted != null);
    }

    [Fact]
    public void FadeTextFadesInOutAndInAndOut()
    {
        Game.Start();
        UnityEngine.UI.Text text = Game.Text("Goal");
        FadeText fade = text.GetComponent<FadeText>();
        // A one-second FadeIn is near half at 0.5 seconds and full by 1.1; FadeOut reaches 0 by
        // 1.1; FadeInOut is near full at 1.1 seconds and back to 0 by 3.1.
        fade.FadeIn(1f);
        Game.Play("wait 0.5");
        Assert.InRange(text.color.a, 0.4f, 0.6f);
        Game.Play("wait 0.6");
        Assert.Equal(Color.white.a, text.color.a);
        fade.FadeOut(1f);
        Game.Play("wait 1.1");
        Assert.Equal(0f, text.color.a);
        fade.FadeInOut(1f);
        Game.Play("wait 1.1");
        Assert.InRange(text.color.a, 0.8f, 1f);
        Game.Play("wait 2");
        Assert.Equal(0f, text.color.a);
    }

    [Fact]
    public void ATutorialStepLeftUndoneSkipsToTheGoal()
    {
        Game.Start();
        Game.Seed();
        // Leaving the connect step undone for 11 seconds skips the tutorial to the goal, so a
        // later link brings back no Move text.
        Game.Play("wait 11");
        Assert.True(Game.Text("Connect").color == Color.clear && Game.Text("Goal").color.a > 0f);
        Game.Connect(Game.Initial, Game.Farthest);
        Game.Play("wait 1.1");
        Assert.True(Game.Text("Move").color == Color.clear);
    }

    [Fact]
    public void ChimesTakeAnIdleSourceOrReplaceTheFirst()
    {
        Game.Start();
        AudioSource[] sources = Game.Find<AudioManager>().connectPlayer;
        // Three chimes fill all three sources, so the fourth, with none idle, restarts the first.
        // At 1.7 seconds only the first is still playing, because the other two, started 1.7
        // seconds earlier, have ended.
        AudioManager.PlayConnect();
        AudioManager.PlayConnect();
        AudioManager.PlayConnect();
        Assert.All(sources, s => Assert.True(s.isPlaying));
        Game.Play("wait 1");
        AudioManager.PlayConnect();
        Game.Play("wait 0.7");
        Assert.Equal(new[] { true, false, false }, sources.Select(s => s.isPlaying));
    }
}
