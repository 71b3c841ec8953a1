/*
 * Plays the game end to end through the example's typed commands and checks the screen text that
 * Example.Show returns, the console log and the live objects. The constructor clears the
 * environment variables that the Facebook and Play Games classes read, restarts the engine, zeroes
 * the static score values, seeds Unity's random generator with 3 and captures console output
 * before opening the main menu, so each test sees the same random choices. Play, Serve and
 * WaitForGameOver step frames until the wanted state appears. Parallel runs are turned off because
 * the engine, the score and Console output are shared statics.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app afresh at the example's main menu and plays it with typed commands.
public class GameTests
{
    /// <summary>
    /// Gathers everything written through Console, which Debug.Log uses here, so tests can search
    /// for logged sounds, ads and opened addresses.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        // Environment variables outlive a test, so an account set by one test would otherwise sign
        // in the next.
        foreach (var name in new[] { "FACEBOOK_USER_ID", "PLAY_GAMES_ACCOUNT", "PLAY_GAMES_VERSION" })
            Environment.SetEnvironmentVariable(name, null);
        Engine.Restart();
        ScoreTracker.Score = ScoreTracker.Lives = 0;
        ScoreTracker.UsedBonusLives = false;
        UnityEngine.Random.InitState(3);
        // Console is redirected before Example.Start so the banner ad logged at start is captured,
        // which the first test checks.
        Console.SetOut(console);
        Example.Start();
    }

    /// <summary>
    /// Commands run in order and the screen text is taken only after the last one, so screens in
    /// between are never returned.
    /// </summary>
    static string Run(params string[] commands)
    {
        foreach (var command in commands) Example.Command(command);
        return Example.Show();
    }

    /// <summary>
    /// Clicking Play opens the game scene frozen; the run begins only on TapToStart.
    /// </summary>
    static string Play() => Run("click Play", "click TapToStart");

    /// <summary>
    /// Gives pixel coordinates, the ones Example.Drag takes; with the camera at x 0 and size 6
    /// there are 480 / 12 = 40 pixels per unit, so world point (1, 0) maps to (440, 240).
    /// </summary>
    static Vector3 OnScreen(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);

    // Drags from the next stand not yet served, pressing dy pixels above its middle, to y and dx
    // ahead of the cart.
    static ShelfProductGenerationCounter Serve(float y = 160, float dy = 10, float dx = 40)
    {
        ShelfProductGenerationCounter stand;
        // Takes the leftmost stand with no product whose middle lies between pixel x 300 and 780,
        // well inside the 800-pixel screen, stepping single frames until one has scrolled in.
        while ((stand = Object.FindObjectsOfType<ShelfProductGenerationCounter>().Where(s => !s.generatedProduct && OnScreen(s).x > 300 && OnScreen(s).x < 780)
            .OrderBy(s => s.transform.position.x).FirstOrDefault()) == null) Engine.Frame();
        var from = OnScreen(stand);
        // The press starts 4 pixels left of the stand's middle and dy pixels above it (a negative
        // dy presses below); with the defaults the drag ends at (cart x + 40, 160).
        Example.Drag(from.x - 4, from.y + dy, OnScreen(GameObject.Find("Cart").transform).x + dx, y);
        return stand;
    }

    /// <summary>
    /// ExtraLife and Continue show up only a second after this flag, so tests wait one more second
    /// before clicking them.
    /// </summary>
    static void WaitForGameOver()
    {
        while (!Object.FindObjectOfType<GameManager>().gameOverScreenShown) Engine.Frame();
    }

    [Fact]
    public void TheMainMenuOpensItsPanelsMutesTheMusicAndQuits()
    {
        // Lives read 1 although the constructor set 0, so starting the example gives the first
        // life.
        Assert.Equal(1, ScoreTracker.Lives);
        Assert.Contains("Banner YOUR_BANNER_AD_UNIT_ID shown", console.ToString());
        Assert.Contains("HowToPlayPanelText", Run("click Help"));
        Assert.DoesNotContain("HowToPlayPanelText", Run("click HelpClose"));
        Assert.Contains("CreditsPanelText", Run("click Credits"));
        Assert.DoesNotContain("CreditsPanelText", Run("click CreditsClose"));
        Assert.Contains("Music (music_off)", Run("click Music"));
        Assert.True(AudioListener.pause);
        // Taken while muted in the menu; after Play it must still be the only MusicScript, so
        // entering the game adds no second music player.
        var music = GameObject.Find("game_music");
        Assert.Contains("Music (music_off)", Run("click Play"));
        Assert.Contains("Music (music_on)", Run("click Music"));
        Assert.False(AudioListener.pause);
        Assert.Equal(new[] { music }, Object.FindObjectsOfType<MusicScript>().Select(m => m.gameObject));
        Run("click Menu", "click Quit");
        // Application.Quit only sets this flag.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ARunIsFrozenUntilTapToStartAndAProductDraggedIntoTheCartScores()
    {
        var frozen = Run("click Play", "wait 1");
        Assert.Contains("scene: game", frozen);
        // While frozen, another second of play leaves the screen text exactly the same.
        Assert.Equal(frozen, Run("wait 1"));
        Play();
        Serve();
        Assert.Contains("texts: Score 1, Lives 1", Run("wait 1"));
        Assert.Contains("Sound grab", console.ToString());
        Assert.Contains("Sound point_scored", console.ToString());
    }

    [Fact]
    public void ADragThroughTheAreaInFrontOfAStandMakesAProductOnlyWhenLetGoAboveTheSpawnPoint()
    {
        Play();
        // Pressing 25 pixels below the stand's middle and letting go at y 80 makes no product,
        // plays no grab sound and leaves the stand's arrow.
        var stand = Serve(y: 80, dy: -25);
        Assert.False(stand.generatedProduct);
        Assert.Null(GameObject.Find("product_placeholder"));
        Assert.NotNull(stand.transform.Find("arrow"));
        Assert.DoesNotContain("Sound grab", console.ToString());
        // The same press let go at the default y 160 serves the same stand, which gets its one
        // product and loses its arrow.
        Assert.Same(stand, Serve(dy: -25));
        Assert.True(stand.generatedProduct);
        Assert.Null(stand.transform.Find("arrow"));
        Assert.Single(Object.FindObjectsOfType<ProductScript>());
        // The grab sound may come in the drag or in the next 0.1 s, so the screen and the log are
        // searched together.
        Assert.Contains("Sound grab", Run("wait 0.1") + console);
    }

    [Fact]
    public void ALongRunScrollsTheShopAndSpeedsTheCartUpWithTheScore()
    {
        Play();
        var camera = Camera.main.transform;
        var cart = GameObject.Find("Cart").GetComponent<Rigidbody2D>();
        var stands = new System.Collections.Generic.HashSet<GameObject>();
        var speeds = new System.Collections.Generic.HashSet<float>();
        int standsBeforeSpacer = -1;
        // Sixteen serves, each followed by half a second, move the camera more than 60 units.
        for (int i = 0; i < 16; i++)
        {
            Serve();
            Run("wait 0.5");
            speeds.Add(cart.velocity.x);
            foreach (var s in Object.FindObjectsOfType<ShelfProductGenerationCounter>()) stands.Add(s.gameObject);
            var spacer = GameObject.Find("spacer");
            // Counted once, when the first spacer appears: the stands left of it must number 6 to
            // 16.
            if (standsBeforeSpacer < 0 && spacer != null) standsBeforeSpacer = stands.Count(s => s.transform.position.x < spacer.transform.position.x);
            // Floor and ground pieces must stay from 16 units behind to 18 ahead of the camera as
            // it moves.
            Assert.All(Object.FindObjectsOfType<Collider2D>().Where(c => c.gameObject.name == "floor" || c.gameObject.name == "ground"),
                c => Assert.InRange(c.transform.position.x - camera.position.x, -16, 18));
        }
        Assert.True(camera.position.x > 60);
        Assert.InRange(standsBeforeSpacer, 6, 16);
        // A destroyed object compares equal to null through Object's == operator, so this shows
        // that stands passed by are removed.
        Assert.Contains(stands, s => s == null);
        // Over these sixteen points the cart moved at 4, 5 and 6 and at no other speed.
        Assert.Equal(new float[] { 4, 5, 6 }, speeds.OrderBy(v => v));
        ScoreTracker.Score = 251;
        Run("wait 0.1");
        Assert.Contains(cart.velocity.x, new[] { 4f, 6.5f });
    }

    [Fact]
    public void TheArrowsBobWithinTheirBandTheReverseOneToo()
    {
        Play();
        var heights = new[] { new System.Collections.Generic.List<float>(), new System.Collections.Generic.List<float>() };
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame();
            heights[0].AddRange(Object.FindObjectsOfType<ArrowScript>().Select(a => a.transform.position.y));
            heights[1].AddRange(Object.FindObjectsOfType<ArrowScriptReverse>().Select(a => a.transform.position.y));
        }
        foreach (var h in heights)
        {
            // Both arrow kinds must reach a lowest y of about 1 and a highest of about 2.5 within
            // 150 frames.
            Assert.InRange(h.Min(), 0.96f, 1.01f);
            Assert.InRange(h.Max(), 2.49f, 2.54f);
        }
    }

    [Fact]
    public void AMissedStandEndsTheRunAndTheExtraLifeAdLetsItGoOn()
    {
        Play();
        // One stand is served and the next goes by, which ends the run with the message about a
        // missed stand.
        Serve();
        WaitForGameOver();
        var screen = Example.Show();
        Assert.Contains("Lives 0, GameOverScreenText Game over, LivesNumber 0, ScoreNumber 1, gameOverMessage You missed a stand.", screen);
        Assert.DoesNotContain("ExtraLife", screen);
        screen = Run("wait 1");
        Assert.Contains("ExtraLife", screen);
        // With no lives left the extra-life ad is offered, but only a second after game over, and
        // Continue is not.
        Assert.DoesNotContain("Continue", screen);
        screen = Run("click ExtraLife");
        Assert.Contains("HandleAdClosed", console.ToString());
        // Watching the ad keeps the score of 1 and gives 2 lives.
        Assert.Contains("texts: Score 1, Lives 2", screen);
        Run("click TapToStart");
        // Letting go 300 pixels ahead of the cart at y 300 drops the product on the floor, ending
        // the run with one life left.
        Serve(y: 300, dx: 300);
        WaitForGameOver();
        screen = Run("wait 1");
        Assert.Contains("Lives 1, GameOverScreenText Game over, LivesNumber 1, ScoreNumber 1, gameOverMessage You dropped a product on the floor.", screen);
        // With a life left Continue replaces ExtraLife.
        Assert.Contains("Continue", screen);
        Assert.DoesNotContain("ExtraLife", screen);
        screen = Run("click Continue");
        Assert.Contains("texts: Score 1, Lives 1", screen);
        Run("click TapToStart");
        WaitForGameOver();
        screen = Run("wait 1");
        Assert.Contains("LivesNumber 0", screen);
        // A third run ends with no lives, and ExtraLife is not offered again after being used, a
        // flag the constructor clears.
        Assert.DoesNotContain("ExtraLife", screen);
    }

    [Fact]
    public void RestartStartsAfreshAndMenuOrEscapeGoBackToTheMainMenuWithTheScoreCleared()
    {
        Play();
        Serve();
        Run("wait 1");
        Assert.Contains("scene: main_menu", Run("click Menu"));
        // Going back to the menu clears the score, and Restart and the Escape key below do the
        // same.
        Assert.Equal(0, ScoreTracker.Score);
        Play();
        Serve();
        WaitForGameOver();
        Assert.Contains("texts: Score 0, Lives 1", Run("wait 1", "click Restart"));
        Play();
        Serve();
        Assert.Contains("scene: main_menu", Run("wait 1", "key Escape"));
        Assert.Equal(0, ScoreTracker.Score);
    }

    [Fact]
    public void RateAndTweetOpenTheirPagesWithTheRunsScore()
    {
        Play();
        Serve();
        WaitForGameOver();
        Run("wait 1", "click Rate", "click Tweet");
        Assert.Contains("Opens http://play.google.com/store/apps/details?id=", console.ToString());
        // The tweet carries the run's score of 1 with spaces encoded as %20.
        Assert.Contains("Opens https://twitter.com/intent/tweet?text=I%20scored%201%20points", console.ToString());
    }

    [Fact]
    public void TheRewardedVideoPausesTheAudioAndReloadsTheGameWithTheScore()
    {
        Play();
        Serve();
        Run("wait 1");
        var ads = GameObject.Find("AdManager").GetComponent<AdManager>();
        bool pausedWhilePlaying = false;
        // Records the pause flag at the moment the reward fires, showing audio is paused during
        // the video and resumed after it.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdRewarded += (sender, reward) => pausedWhilePlaying = AudioListener.pause;
        ads.loadRewardBasedAd();
        ads.showRewardBasedAd();
        var screen = Run("wait 0.1");
        Assert.True(pausedWhilePlaying);
        Assert.False(AudioListener.pause);
        Assert.Contains("texts: Score 1, Lives 1", screen);
        Assert.Contains("TapToStart", screen);
        // After the video is shown another ad has been loaded.
        Assert.True(ads.isAdLoaded());
    }

    [Fact]
    public void FacebookLogsInAndSharesAsTheMachinesAccount()
    {
        // Without FACEBOOK_USER_ID login is cancelled and sharing fails as not logged in.
        Run("click FacebookLogin", "click FacebookShare");
        Assert.Contains("Cancelled Login", console.ToString());
        Assert.Contains("ShareLink error: Not logged in", console.ToString());
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "1001");
        Assert.Contains("FacebookUserId 1001", Run("click FacebookLogin"));
        Run("click FacebookShare");
        // A shared post's id is the user id, an underscore and digits, on a line of its own.
        Assert.Matches("\\n1001_\\d+", console.ToString());
    }

    [Fact]
    public void TappingTheExtraLifeAddsALife()
    {
        Play();
        var game = Object.FindObjectOfType<GameManager>();
        ScoreTracker.Score = 10;
        while (GameObject.Find("extra_life") == null) game.increaseScore();
        var life = Camera.main.WorldToScreenPoint(GameObject.Find("extra_life").transform.position);
        Example.Drag(life.x, life.y, life.x, life.y);
        Assert.Contains("Lives 2", Example.Show());
        Assert.Contains("Sound bonus_life", console.ToString());
        Assert.Null(GameObject.Find("extra_life"));
    }

    [Fact]
    public void SignedInToPlayGamesTheMenuShowsTheBoardsAndAGameOverReportsTheScore()
    {
        Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "alice");
        Run("click Leaderboards", "click Achievements");
        // Before any run both boards are empty, so each logged line ends right after the colon.
        Assert.Contains("Leaderboards of alice: \n", console.ToString());
        Assert.Contains("Achievements of alice: \n", console.ToString());
        Play();
        for (int i = 0; i < 10; i++) Serve();
        WaitForGameOver();
        Run("wait 1", "click MainMenu", "click Leaderboards", "click Achievements");
        // Ten served stands give a best score of 10 to 19, which reaches the score-10 achievement
        // but not the score-30 one.
        Assert.Matches("Leaderboards of alice: LEADERBOARD_ID 1\\d\\n", console.ToString());
        Assert.Contains("ACHIEVEMENT_ID_SCORE_10 100%", console.ToString());
        Assert.DoesNotContain("ACHIEVEMENT_ID_SCORE_30", console.ToString());
    }

    [Fact]
    public void WithoutAPlayGamesAccountSignInFailsAndPlayStartsTheGameAnyway()
    {
        Environment.SetEnvironmentVariable("PLAY_GAMES_VERSION", "52250038 2025.1");
        // The Play Games app is installed but no account is set: Leaderboards shows no loading
        // panel and opens no board.
        Assert.DoesNotContain("LoadingScreenPanel", Run("click Leaderboards"));
        Assert.DoesNotContain("Leaderboards of", console.ToString());
        Assert.Contains("scene: game", Run("click Play"));
        Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "bob");
        // Once an account exists, the next Play signs in and still starts the game.
        Assert.Contains("scene: game", Run("click Menu", "click Play"));
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void TheSignInAndThePlayGamesVersionAreReadFromTheDevice()
    {
        var helper = new GameObject("DataHelper").AddComponent<DataHelper>();
        Assert.False(helper.ConnectToGoogleServices());
        Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "alice");
        Assert.True(helper.ConnectToGoogleServices());
        // Without PLAY_GAMES_VERSION the package lookup throws NameNotFoundException.
        Assert.ThrowsAny<Exception>(() => MainMenuScript.GetPlayGamesVersionCode());
        Assert.ThrowsAny<Exception>(() => MainMenuScript.GetPlayGamesVersionName());
        // The value splits at its first space into the version code 52250038 and the name 2025.1.
        Environment.SetEnvironmentVariable("PLAY_GAMES_VERSION", "52250038 2025.1");
        Assert.Equal(52250038, MainMenuScript.GetPlayGamesVersionCode());
        Assert.Equal("2025.1", MainMenuScript.GetPlayGamesVersionName());
    }
}
