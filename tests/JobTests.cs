/*
 * Plays each feature of the game end to end through Game, checking the printed show output,
 * component fields and the shared globalState. Every test calls Game.Start first, because scenes,
 * statics and Random carry over between tests that run one at a time. Waits are chosen to fall on
 * either side of the game's timings, such as the player line reaching its target between 0.9 and
 * 1.1 seconds, or unlinked stars being gone after 141 seconds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, played as a player would.</summary>
public class JobTests
{
    [Fact]
    public void StartShowsTheTitleTheFirstStarTheCursorAndMusic()
    {
        Game.Start();
        string screen = Game.Play("show");
        Assert.Contains("text \"A Sky of Words\" alpha 1.00", screen);
        // The screen is 800 by 600, so the first star sits at its centre and the cursor starts 100
        // pixels lower.
        Assert.Contains("star Initial Star at (400.0, 300.0)", screen);
        Assert.Contains("cursor at (400.0, 200.0) shown", screen);
        Assert.Contains("sound Music", screen);
        // Exactly one AudioManager exists, and it sits where the main camera is.
        Assert.Equal(Camera.main.transform.position, Assert.Single(Object.FindObjectsOfType<AudioManager>()).transform.position);
    }

    [Fact]
    public void HoveringAStarShowsItsWord()
    {
        Game.Start();
        Game.Play(Game.Aim(Game.Initial));
        Assert.Equal("Idea", Game.Find<IntroTextController>().wordLabel.text);
        // Moving 40 pixels takes the cursor off the star, which empties the label.
        Game.Play("move 0 40");
        Assert.Equal("", Game.Find<IntroTextController>().wordLabel.text);
    }

    [Fact]
    public void PressingTheFirstStarSeedsACloudOfDistinctWords()
    {
        Game.Start();
        Game.Play(Game.Aim(Game.Initial), "down click");
        string[] words = Game.Cloud.Select(Game.Word).ToArray();
        Assert.True(words.Length >= 5);
        Assert.Equal(words.Length, words.Distinct().Count());
        Assert.All(words, w => Assert.Contains(w, Game.WordLists));
        // Seeding plays a connect chime on one of the manager's sources.
        Assert.Contains(Game.Find<AudioManager>().connectPlayer, s => s.isPlaying);
        ParticleSystem particle = Game.Initial.GetComponent<ParticleSystem>();
        // While the button is held, the first star's particles run five times faster; releasing at
        // the far top-left corner, away from every star, restores normal speed.
        Assert.Equal(5f, particle.playbackSpeed);
        Game.Play(Game.Aim(new Vector3(20f, 580f)), "up click");
        Assert.Equal(1f, particle.playbackSpeed);
    }

    [Fact]
    public void ConnectingTwoStarsGrowsALineAndACloudAroundTheTarget()
    {
        Game.Start();
        Game.Seed();
        GameObject target = Game.Farthest;
        int before = Game.Stars.Length;
        Game.Connect(Game.Initial, target);
        Assert.True(target.GetComponent<ConnectStar>().hasConnection() && target.GetComponent<StarFade>().doesNotFade);
        float length = Vector3.Distance(target.transform.position, Game.Initial.transform.position);
        // The stars beyond the earlier count are taken as the cloud that the link grew.
        GameObject[] cloud = Game.Stars.Skip(before).ToArray();
        Assert.NotEmpty(cloud);
        // Half the link length is floored at 1, so a link of 10 allows new stars within 15 of the
        // target, and a link of 1 allows them within 3.
        Assert.All(cloud, s => Assert.True(Vector3.Distance(s.transform.position, target.transform.position) <= 3f * System.Math.Max(1f, length / 2f)));

        AudioSource[] chimes = Game.Find<AudioManager>().connectPlayer;
        Vector3 end = Camera.main.WorldToScreenPoint(target.transform.position);
        // The player line has not reached the target's screen point 0.9 seconds after release, but
        // it has by 1.1 seconds, and one more chime is playing once it arrives.
        Assert.DoesNotContain($"to ({end.x:F1}, {end.y:F1})", Game.Play("wait 0.9", "show"));
        int playing = chimes.Count(s => s.isPlaying);
        Assert.Contains($"line Player Line from (400.0, 300.0) to ({end.x:F1}, {end.y:F1})", Game.Play("wait 0.2", "show"));
        Assert.Equal(playing + 1, chimes.Count(s => s.isPlaying));
    }

    [Fact]
    public void ASocietyMoveLinksANearbyStarWhileTheGameHolds()
    {
        Game.Start();
        Game.Seed();
        LerpLine society = null;
        // The constellation grows link by link, from the newest linked star to its farthest unlinked one.
        for (int links = 0; society == null; links++)
        {
            // Guards against an endless loop if no society move ever comes.
            Assert.True(links < 30, "no society move in 30 links");
            GameObject linked = Game.Stars.Last(s => s.GetComponent<ConnectStar>().hasConnection());
            // onConnect is called directly, without the cursor, to link the farthest still
            // unlinked cloud star.
            linked.GetComponent<ConnectStar>().onConnect(Game.Cloud.Where(s => !s.GetComponent<ConnectStar>().hasConnection())
                .OrderBy(s => Vector3.Distance(s.transform.position, linked.transform.position)).Last());
            // Any LerpLine that is not the player's line marks a society move.
            society = Object.FindObjectsOfType<LerpLine>().FirstOrDefault(l => !l.isPlayerLine);
        }
        Assert.True(globalState.isPaused);
        Vector3 start = Camera.main.WorldToScreenPoint(society.startPos);
        // Half a second in, the society line still starts and ends at its start point.
        Assert.Contains($"line Society Line from ({start.x:F1}, {start.y:F1}) to ({start.x:F1}, {start.y:F1})", Game.Play("wait 0.5", "show"));
        // The game stays paused at 1.8 seconds and has resumed by 2.6 seconds, when the star at
        // the line's end is linked.
        Game.Play("wait 1.3");
        Assert.True(globalState.isPaused);
        Game.Play("wait 0.8");
        Assert.False(globalState.isPaused);
        Assert.True(Game.Stars.Single(s => s.transform.position == society.endPos).GetComponent<ConnectStar>().hasConnection());
    }

    [Fact]
    public void UnlinkedStarsFadeAwayAndLinkedOnesStay()
    {
        Game.Start();
        Game.Seed();
        GameObject target = Game.Farthest;
        Game.Connect(Game.Initial, target);
        GameObject unlinked = Game.Cloud.First(s => !s.GetComponent<ConnectStar>().hasConnection());
        float brightness = unlinked.GetComponent<ParticleSystem>().startColor.r;
        // After 60 seconds the unlinked star has dimmed, and by 141 seconds it has been destroyed,
        // which the null comparison checks.
        Game.Play("wait 60");
        Assert.True(unlinked.GetComponent<ParticleSystem>().startColor.r < brightness);
        Game.Play("wait 81");
        Assert.True(unlinked == null);
        Assert.Contains(target, Game.Stars);
        // Only linked stars remain in the sky.
        Assert.All(Game.Stars, s => Assert.True(s.GetComponent<ConnectStar>().hasConnection()));
    }

    [Fact]
    public void ClickingAStarPansTheArmAndCameraToIt()
    {
        Game.Start();
        Game.Seed();
        GameObject target = Game.Farthest;
        Game.Click(target);
        Game.Play("wait 0.2");
        // A click pans the drag pivot onto the star within 0.2 seconds, with the camera 10 units
        // behind it along -z.
        Assert.Equal(target.transform.position, Game.Find<RotateCameraOnDrag>().transform.position);
        Assert.Equal(target.transform.position + new Vector3(0f, 0f, -10f), Camera.main.transform.position);
    }

    [Fact]
    public void DraggingTheSkyTurnsItAndRightDraggingZooms()
    {
        Game.Start();
        // A drag that starts on a star does not turn the sky.
        Game.Play(Game.Aim(Game.Initial), "down click", "move 30 0", "up click");
        Assert.Equal(0f, Camera.main.transform.position.x, 3);
        // A drag of 30 pixels from empty sky moves the camera to x = -5, and the sprite is hidden
        // while the drag lasts.
        Game.Play(Game.Aim(new Vector3(20f, 580f)), "down click", "move 30 0");
        Assert.Equal(-5f, Camera.main.transform.position.x, 3);
        Assert.False(Game.Find<SpriteRenderer>().enabled);
        // Right-dragging 10 pixels leaves the camera 7 units from the first star, and the sprite
        // is shown again.
        Game.Play("up click", "down right", "move 0 10", "up right");
        Assert.Equal(7f, Vector3.Distance(Camera.main.transform.position, Game.Initial.transform.position), 3);
        Assert.True(Game.Find<SpriteRenderer>().enabled);
    }

    [Fact]
    public void TheTutorialFollowsThePlayersSteps()
    {
        Game.Start();
        Game.Seed();
        Game.Play("wait 1.1");
        // A step's text turns clear and the next one turns white a little over a second after the
        // step is done.
        Assert.True(Game.Text("Title").color == Color.clear && Game.Text("Connect").color == Color.white);
        GameObject target = Game.Farthest;
        Game.Connect(Game.Initial, target);
        Game.Play("wait 1.1");
        Assert.True(Game.Text("Connect").color == Color.clear && Game.Text("Move").color == Color.white);
        Game.Click(target);
        Game.Play("wait 1.1");
        Assert.True(Game.Text("Move").color == Color.clear && Game.Text("Drag").color == Color.white);
        // A drag counts only once it lasted tutorialThreshhold seconds.
        Game.Play(Game.Aim(new Vector3(20f, 580f)), "down click", "move 5 0", "up click", "wait 1.1");
        Assert.True(Game.Text("Drag").color == Color.white);
        Game.Play("down click", "move 5 0", "wait 1", "up click", "wait 1.1");
        Assert.True(Game.Text("Drag").color == Color.clear && Game.Text("Zoom").color == Color.white);
        // A right drag held for one second completes the zoom step, and the goal text starts to
        // fade in.
        Game.Play("down right", "move 0 1", "wait 1", "up right", "wait 1.1");
        Assert.True(Game.Text("Zoom").color == Color.clear && Game.Text("Goal").color.a > 0f);
    }

    [Fact]
    public void LinkingEveryStarWinsAndShowsTheEndButtons()
    {
        Game.Start();
        Game.Win();
        // Winning pauses the game and shows the end buttons.
        Assert.True(globalState.isPaused);
        Assert.Contains("text \"Save screenshot\"", Game.Play("show"));
    }

    [Fact]
    public void SavingAScreenshotWritesAPngAndLoadsTheEnding()
    {
        Game.Start();
        Game.Win();
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The screenshot is written to the current directory, so a fresh temporary folder holds
        // only that file.
        Directory.SetCurrentDirectory(folder);
        Game.Play(Game.Aim(Game.Text("Save screenshot").gameObject), "down click");
        byte[] png = File.ReadAllBytes(Assert.Single(Directory.GetFiles(folder, "Constellation-*.png")));
        // In a PNG, width and height are big-endian 32-bit integers at bytes 16 and 20; their low
        // two bytes give 800 by 600 here.
        Assert.Equal(new[] { 800, 600 }, new[] { png[18] << 8 | png[19], png[22] << 8 | png[23] });
        Assert.Equal("Ending", Player.scene);
        // The two saved words match the two linked stars left after the win.
        Assert.Equal(2, globalState.stars.Count);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Game.Start();
        Game.Win();
        // Exit ends the run, so the later show prints nothing.
        Assert.Equal("", Game.Play(Game.Aim(Game.Text("Exit").gameObject), "down click", "show"));
    }

    [Fact]
    public void TheEndingReplaysTheSavedWordsOneByOne()
    {
        Game.Start();
        // The saved words and camera rotation are set by hand and Ending is loaded directly,
        // without a played game.
        globalState.stars = new List<Word> { new Word("Calm", WordType.QUALITIES), new Word("Chess", WordType.GAMES) };
        globalState.cameraRotation = Quaternion.AngleAxis(30f, Vector3.up);
        Application.LoadLevel("Ending");
        // At 3.1 seconds the camera has the saved rotation and the heading shows. Words then come
        // one at a time, the first fading as the second appears, and the credits are active by
        // 12.8 seconds.
        Game.Play("wait 3.1");
        Assert.Equal(globalState.cameraRotation, Camera.main.transform.rotation);
        Assert.True(Game.Text("Heading").color == Color.white);
        UnityEngine.UI.Text[] words = Game.Find<EndingManager>().words.ToArray();
        Assert.Equal(new[] { "Calm", "Chess" }, words.Select(w => w.text));
        Assert.All(words, w => Assert.InRange(w.transform.position.x, 0f, 800f));
        Assert.True(words[0].color.a > 0f && words[1].color == Color.clear);
        Game.Play("wait 3.2");
        Assert.True(words[0].color.a < 1f && words[1].color.a > 0f);
        Game.Play("wait 6.5");
        Assert.True(Game.Text("Credits").gameObject.activeInHierarchy);
    }

    [Fact]
    public void CreditsScrollFadeAndTheGameStartsAgain()
    {
        Game.Start();
        AudioManager audio = Game.Find<AudioManager>();
        globalState.stars = new List<Word>();
        Application.LoadLevel("Ending");
        // With no saved words, the credits start early: at 12 seconds they are near height 300 and
        // fading. By 22 seconds Main is back and unpaused, with the same single AudioManager kept.
        Game.Play("wait 7");
        UnityEngine.UI.Text credits = Game.Text("Credits");
        Game.Play("wait 5");
        Assert.InRange(credits.transform.position.y, 300f, 302f);
        Assert.True(credits.color.a < 1f);
        Game.Play("wait 10");
        Assert.Equal("Main", Player.scene);
        Assert.False(globalState.isPaused);
        Assert.Same(audio, Assert.Single(Object.FindObjectsOfType<AudioManager>()));
        Assert.Contains("sound Music", Game.Play("show"));
    }
}
