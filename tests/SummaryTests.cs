/*
 * Builds a race summary scene from shared config assets and checks the score lines, total, stars
 * and navigation it produces, then tests the score, achievement and message components on their
 * own. SummaryScene sets the current level preference, registers the scenes the summary can move
 * to, and links every score line to one TotalScoreUpdate. It stores the built Summary and that
 * total in fields that the tests then read. Config assets loaded from Resources are edited before
 * SummaryScene runs, and the later tests drive single components with fixed numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;
using Xunit;

public class SummaryTests : EngineTest
{
    private Summary summary;
    private TotalScoreUpdate total;

    /// <summary>
    /// Instantiation comes before UnlockStep; one step unlocks a config here, and the summary's
    /// count of two unlocked achievements out of three depends on that.
    /// </summary>
    private static AchievementConfig Achievement(bool unlocked)
    {
        AchievementConfig achievement = new AchievementConfig();
        achievement.Instantiation();
        if (unlocked)
            achievement.UnlockStep();
        return achievement;
    }

    /// <summary>
    /// Each line is linked to the shared total, and the final total checked later equals the sum of
    /// these lines.
    /// </summary>
    private TextUpdate Line()
    {
        TextUpdate line = Make<Text>().gameObject.AddComponent<TextUpdate>();
        line.TotalScoreUpdate = total;
        return line;
    }

    private void SummaryScene(int level)
    {
        // The level is set before the scene is built; level 0 leads on to TrackB, and on level 2
        // play is disabled.
        PlayerPrefs.SetInt("CURRENTLEVELPREFIX", level);
        // Loading, TrackB and Garage are registered so the summary's scene changes have a target
        // to load.
        Host.AddScene("Loading", () => Make<LoadingFromLevel>());
        Host.AddScene("TrackB", () => { });
        Host.AddScene("Garage", () => { });
        Scene("Summary", () =>
        {
            GameManager game = Make<GameManager>("GameManager");
            LevelManager levels = Make<LevelManager>();
            levels.GameManager = game;
            levels.RaceInformationManager = Make<RaceInformationManager>();
            Make<SummaryInformationManager>();
            total = Make<Text>().gameObject.AddComponent<TotalScoreUpdate>();
            summary = Make<Summary>();
            summary.GameManager = game;
            summary.LevelManager = levels;
            summary.StarManager = Make<StarManager>();
            summary.CarManager = Make<CarManager>();
            summary.AchievementsTextUpdate = Line();
            summary.UsedCarsTextUpdate = Line();
            summary.PickupsTextUpdate = Line();
            summary.RaceTimeTextUpdate = Make<Text>().gameObject.AddComponent<TextUpdateRaceTime>();
            summary.RaceTimeTextUpdate.TotalScoreUpdate = total;
            summary.StarsTextUpdate = Make<Text>().gameObject.AddComponent<TextUpdateStars>();
            summary.AchievementObjects = new[] { Make<Animation>().gameObject, Make<Animation>().gameObject, Make<Animation>().gameObject };
            foreach (GameObject achievement in summary.AchievementObjects)
                achievement.SetActive(false);
            summary.PlayButton = Make<Button>();
            // Two stars per unlocked achievement, so the two unlocked ones give the 4 stars
            // checked later.
            summary.AmountStarsPerAchievement = 2;
        });
    }

    [Fact]
    public void SummaryShowsTheRacesOwnNumbersOneByOneAndAddsUpTheTotal()
    {
        CarManagerConfig cars = (CarManagerConfig)Resources.Load("CarManagerConfig");
        cars.CurrentSelectedCar = cars.Cars[1];
        SummaryInformationConfig config = (SummaryInformationConfig)Resources.Load("SummaryInformationConfig");
        config.Achievements = new[] { Achievement(true), Achievement(false), Achievement(true) };
        config.PlayerBestTime = 75.4f;
        config.RaceTimeScore = 2000;
        config.RaceTimeBonus = 58;
        config.ScorePickupsAmount = 3;
        config.ScoreForPickups = 500;
        SummaryScene(0);
        // One second in, only the first, unlocked achievement is shown and animating; the locked
        // second one stays hidden.
        Host.Seconds(1f);
        Assert.True(summary.AchievementObjects[0].activeSelf && summary.AchievementObjects[0].animation.isPlaying);
        Assert.False(summary.AchievementObjects[1].activeSelf);

        // After twelve seconds every line is filled: two unlocked at 1000 give 2000; 75.4 s shows
        // as 01.15 and scores 2000 + 58 = 2058; 3 x 1000 = 3000; 3 x 500 = 1500; the total is
        // 8558.
        Host.Seconds(12f);
        Assert.Equal(" 2 x 1000", summary.AchievementsTextUpdate.ScoreText.text);
        Assert.Equal(" 01.15: 2000 + 58", summary.RaceTimeTextUpdate.ScoreText.text);
        Assert.Equal(" 3 x 1000", summary.UsedCarsTextUpdate.ScoreText.text);
        Assert.Equal(" 3 x 500", summary.PickupsTextUpdate.ScoreText.text);
        Assert.Equal(" 4 / 1", summary.StarsTextUpdate.ScoreText.text);
        Assert.Equal(" " + (2000 + 2058 + 3000 + 1500), total.ScoreText.text);
        Assert.Equal(4, summary.StarManager.Stars);
        Assert.True(summary.PlayButton.enabled);
        // Playing on from level 0 loads TrackB within two frames.
        summary.PlayNextlevel();
        Host.Frames(2);
        Assert.Equal("TrackB", Application.loadedLevelName);

        // A race slower than the level's time: the bonus is taken off.
        config.PlayerBestTime = 130f;
        config.RaceTimeBonus = -60;
        SummaryScene(0);
        Host.Seconds(12f);
        Assert.Equal(" 02.10: 2000 - 60", summary.RaceTimeTextUpdate.ScoreText.text);
        Assert.Equal(" " + (2000 + 1940 + 3000 + 1500), total.ScoreText.text);
    }

    [Fact]
    public void OnTheLastLevelPlayIsDisabledAndEscapeGoesToTheGarage()
    {
        // On level 2 the play button is disabled from the first frame, and releasing Escape loads
        // the garage.
        SummaryScene(2);
        Host.Frame();
        Assert.False(summary.PlayButton.enabled);
        Host.ReleaseKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Garage", Application.loadedLevelName);
    }

    [Fact]
    public void AddScoreUpdatesTheTextAndShowsTheMessageOnlyWhenAsked()
    {
        ScoreManager score = null;
        MessageSystem messages = null;
        Scene("TrackA", () =>
        {
            messages = Make<MessageSystem>();
            messages.MessageText = messages.gameObject.AddComponent<Text>();
            score = Make<ScoreManager>();
            score.ScoreText = score.gameObject.AddComponent<Text>();
        });
        Host.Frame();
        // By default, adding score only updates the text; the message appears once
        // ShowMessageWhenAddScore is set, and the score keeps adding up, 50 + 25 = 75.
        score.AddScoreWithMessage(50, "+50");
        Assert.Equal("Score: 50", score.ScoreText.text);
        Assert.Equal("", messages.MessageText.text);
        score.ShowMessageWhenAddScore = true;
        score.AddScoreWithMessage(25, "+25");
        Assert.Equal("Score: 75", score.ScoreText.text);
        Assert.Equal("+25", messages.MessageText.text);
    }

    [Fact]
    public void RaceTimeScoreGainsOrLosesThreePointsASecondAgainstTheLevelsTime()
    {
        ScoreManager score = Make<ScoreManager>();
        score.ScoreText = score.gameObject.AddComponent<Text>();
        // Three points per second against the level time: 70 s against 80 s is 10 s faster, so
        // 2000 + 30 = 2030; 90 s is 10 s slower, so 2000 - 30 = 1970 is added on top.
        score.ScoreToGetForRaceTime = 2000;
        score.AddScoreForRaceTime(70f, 80f);
        Assert.Equal(2030, score.CurrentScore);
        score.AddScoreForRaceTime(90f, 80f);
        Assert.Equal(2030 + 1970, score.CurrentScore);
    }

    [Fact]
    public void AchievementStepsUnlockInOrderOrByNumber()
    {
        AchievementConfig config = new AchievementConfig { Steps = 3 };
        config.Instantiation();
        // With Steps = 3, two plain steps leave it locked while UnlockStep(3) unlocks it directly;
        // after Reset, four plain steps unlock it again.
        config.UnlockStep();
        config.UnlockStep();
        Assert.False(config.Unlocked);
        config.UnlockStep(3);
        Assert.True(config.Unlocked);
        config.Reset();
        Assert.False(config.Unlocked);
        for (int i = 0; i < 4; i++)
            config.UnlockStep();
        Assert.True(config.Unlocked);

        // global:: is needed because this class's Achievement helper method hides the type of the
        // same name.
        global::Achievement achievement = new global::Achievement { Steps = 0 };
        achievement.Instantiation();
        // With Steps = 0, step number 2 does not unlock it but step number 1 does; with Steps = 1,
        // a second plain step keeps it unlocked.
        achievement.UnlockStep(2);
        Assert.False(achievement.Unlocked);
        achievement.UnlockStep(1);
        Assert.True(achievement.Unlocked);
        achievement = new global::Achievement { Steps = 1 };
        achievement.Instantiation();
        achievement.UnlockStep();
        achievement.UnlockStep();
        Assert.True(achievement.Unlocked);
    }

    [Fact]
    public void AchievementsAreSavedAndLoadedPerLevel()
    {
        AchievementConfig config = Achievement(true);
        config.Title = "WinTheRace";
        Assert.True(config.Unlocked);
        // Instantiation clears the unlocked state, so loading City leaves it locked, and only
        // Coast, the level it was saved under, brings it back.
        config.Save("Coast");
        config.Instantiation();
        config.Load("City");
        Assert.False(config.Unlocked);
        config.Load("Coast");
        Assert.True(config.Unlocked);
    }

    [Fact]
    public void UnlockShowsTheMatchingStarAndWinningAgainDoesNotThrow()
    {
        AchievementsManager manager = null;
        AchievementHandler win = null, other = null;
        // Each handler's star starts disabled, so an enabled star shows that Unlock reached the
        // handler whose Id matches.
        AchievementHandler Handler(string id)
        {
            AchievementHandler handler = Make<AchievementHandler>(id);
            handler.Id = id;
            handler.star = handler.gameObject.AddComponent<Image>();
            handler.star.enabled = false;
            return handler;
        }
        void Build()
        {
            manager = Make<AchievementsManager>();
            win = Handler("WinTheRace");
            other = Handler("KeepFullTank");
        }
        Scene("TrackA", Build);
        manager.Unlock("WinTheRace", "Coast");
        Assert.True(win.star.enabled);
        Assert.False(other.star.enabled);
        // Unlock stores 1 under the achievement Id joined to the level name by an underscore.
        Assert.Equal(1, PlayerPrefs.GetInt("WinTheRace_Coast"));

        // Rebuilding in a new scene gives fresh handlers; unlocking the same achievement for
        // another level must still enable the new star and save its own key, without throwing.
        Scene("TrackB", Build);
        manager.Unlock("WinTheRace", "City");
        Assert.True(win.star.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("WinTheRace_City"));
    }

    [Fact]
    public void AMessageFadesInStaysAndFadesOut()
    {
        MessageSystem messages = null;
        Scene("TrackA", () =>
        {
            messages = Make<MessageSystem>();
            messages.MessageText = messages.gameObject.AddComponent<Text>();
            // Each phase lasts one second, so the message is half faded in at 0.5 s, fully shown
            // at 1.5 s, and gone by 3.5 s, after fading in, staying and fading out.
            messages.FadeInTime = messages.StayTime = messages.FadeOutTime = 1f;
        });
        Host.Frame();
        Assert.Equal(0f, messages.MessageText.canvasRenderer.GetColor().a);
        messages.ShowMessage("Hello");
        Assert.Equal("Hello", messages.MessageText.text);
        Host.Seconds(0.5f);
        Assert.InRange(messages.MessageText.canvasRenderer.GetColor().a, 0.4f, 0.6f);
        Host.Seconds(1f);
        Assert.Equal(1f, messages.MessageText.canvasRenderer.GetColor().a);
        Host.Seconds(2f);
        Assert.Equal(0f, messages.MessageText.canvasRenderer.GetColor().a);
    }
}
