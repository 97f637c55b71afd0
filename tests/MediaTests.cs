using Xunit;

namespace Tests
{
    // Sound and video in the Cinema (screenplay rows 120-129): each button row runs one form of the commands.
    public class MediaTests
    {
        /// <summary>
        /// The Cinema entry uses Enter's default of 150 frames.
        /// </summary>
        static readonly string[] Cinema = Game.Enter("CinemaButton");

        [Fact]
        public void AVideoPlaysThroughThePlayerLoopAndTheScriptGoesOnAfterIt()
        {
            // After 20 frames the video plays in a cutscene. After 180 frames it has ended and the
            // script has gone on.
            string output = Game.Run(Cinema, "clickon Projector", "frames 20", "screen", "frames 160", "screen");
            string[] screens = Game.Screens(output);
            string playing = screens[0], after = screens[1];
            Assert.Contains("video Videos/Sample.mp4 on VidPlane0", playing);
            Assert.Contains("state: Cutscene", playing);
            Assert.DoesNotContain("Der Film ist zu Ende.", playing);
            // FinishedPlaying is checked over the whole output, since it may print between the
            // screens.
            Assert.Contains("FinishedPlaying", output);
            Assert.DoesNotContain("video ", after);
            Assert.Contains("Der Film ist zu Ende.", after);
        }

        [Fact]
        public void MusicSoundsAndAtmosPlayUntilTheyFinishOrAreStopped()
        {
            // The Jukebox is pressed twice, 55 frames apart, then Silence stops everything.
            string output = Game.Run(Cinema, "clickon Jukebox", "frames 5", "screen", "frames 50", "clickon Jukebox", "frames 5", "screen",
                "clickon Silence", "frames 60", "screen");
            string[] screens = Game.Screens(output);
            string started = screens[0], later = screens[1], stopped = screens[2];
            // the room's music fades out while the new one starts on the other source
            Assert.Contains("sound Foyer on SoundObject (loop) volume 0.", started);
            Assert.Contains("sound Cinema on SoundObject (loop) volume 1", started);
            Assert.Contains("sound Click on SoundObject volume 1", started);
            Assert.Contains("sound Rain on SoundObject (loop)", started);
            Assert.Contains("sound Hum on 121 (loop)", started);
            Assert.Contains("sound Step on 1 volume 1", started);
            // the one-shot sounds have played out; playing the atmos again keeps one of each
            Assert.DoesNotContain("Foyer", later);
            Assert.Single(later.Split('\n'), l => l.StartsWith("sound Hum"));
            Assert.Single(later.Split('\n'), l => l.StartsWith("sound Rain"));
            Assert.DoesNotContain("sound ", stopped);

            // without the stopAtmo(Hum) before it, a second play3DAtmo of the playing hum keeps the one
            output = Game.RunWith("screenplay.txt", new[] { "#stopAtmo(Hum)#", "#" }, Cinema, "clickon Jukebox", "frames 55", "clickon Jukebox", "frames 5", "screen");
            Assert.Single(Game.LastScreen(output).Split('\n'), l => l.StartsWith("sound Hum"));
        }

        [Fact]
        public void TheHandBackFormResumesTheScriptWhileTheVideoRunsAndStopVideoEndsANonBlockingOne()
        {
            // The trailer hands the script back after 70 frames. The Preview click waits 150 more
            // frames.
            string output = Game.Run(Cinema, "clickon Trailer", "frames 70", "screen", "frames 150",
                "clickon Preview", "frames 25", "screen", "frames 50", "screen");
            string[] screens = Game.Screens(output);
            string handedBack = screens[0];
            Assert.Contains("video Videos/Sample.mp4", handedBack);
            Assert.Contains("Der Trailer läuft noch", handedBack);
            // the non-blocking video plays while the script waits a second, then stopVideo ends it
            Assert.Contains("video Videos/Sample.mp4", screens[1]);
            Assert.DoesNotContain("video ", screens[2]);
            Assert.Contains("Die Vorschau ist angehalten.", screens[2]);
            // The preview's cutscene state reports its overall state as Normal.
            Assert.Contains("state: Cutscene (overall Normal)", screens[2]);
        }

        [Fact]
        public void AVideoFileThatIsMissingEndsItsCutsceneAndTheScriptGoesOn()
        {
            // Every playVideo of the Sample in the screenplay now names a file that is not there.
            string output = Game.RunWith("screenplay.txt", new[] { "playVideo(Videos/Sample,full)", "playVideo(Videos/Missing,full)" }, Cinema, "clickon Projector", "frames 20", "screen");
            Assert.DoesNotContain("video ", Game.LastScreen(output));
            Assert.Contains("Der Film ist zu Ende.", Game.LastScreen(output));
        }

        [Fact]
        public void EscSkipsAVideoAndAStillPictureToTheEndOfTheirCutscene()
        {
            // Escape skips the video after 20 frames, then the still picture in a second cutscene.
            string output = Game.Run(Cinema, "clickon Projector", "frames 20", "key Escape", "frames 60", "screen",
                "clickon Slide", "frames 20", "screen", "key Escape", "frames 60", "screen", "frames 100", "screen");
            string[] screens = Game.Screens(output);
            string skipped = screens[0];
            Assert.DoesNotContain("video ", skipped);
            Assert.Contains("state: Normal (overall Normal)", skipped);
            Assert.Contains("video still Slide on VidPlane1", screens[1]);
            Assert.DoesNotContain("video ", screens[2]);
            Assert.Contains("state: Normal (overall Normal)", screens[3]);
            // Lines after a skipped cutscene never print in the whole run.
            Assert.DoesNotContain("Der Film ist zu Ende.", output);
            Assert.DoesNotContain("Das Dia ist vorbei.", output);
        }

        [Fact]
        public void AStillPictureShowsForItsTimeAndTheScriptGoesOn()
        {
            string output = Game.Run(Cinema, "clickon Slide", "frames 20", "screen", "frames 150", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("video still Slide on VidPlane0", screens[0]);
            Assert.DoesNotContain("video ", screens[1]);
            Assert.Contains("Das Dia ist vorbei.", screens[1]);
        }

        [Fact]
        public void ThePauseMenuHoldsTheVideoAndTheSoundsContinueAndSkipGoOn()
        {
            // The Jukebox sounds start first, so the pause can show them stopped and Continue can
            // show them back. The Skip and Escape steps follow on the Trailer.
            string output = Game.Run(Cinema, "clickon Jukebox", "frames 60", "clickon Projector", "frames 20", "key P", "frames 5", "screen",
                "clickon Continue", "frames 5", "screen", "frames 200",
                "clickon Trailer", "frames 20", "key P", "frames 5", "clickon Skip", "frames 60", "screen", "clickon Jukebox", "frames 5", "screen",
                "clickon Trailer", "frames 20", "key Escape", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            string paused = screens[0], continued = screens[1], skipped = screens[2];
            Assert.Contains("state: InGameMenu", paused);
            Assert.Contains("video Videos/Sample.mp4 on VidPlane0 (paused)", paused);
            Assert.Contains("picture Continue: Continue", paused);
            Assert.Contains("picture Skip: Skip", paused);
            Assert.DoesNotContain("sound ", paused);
            Assert.Contains("state: Cutscene", continued);
            // The trailing newline rules out "(paused)" after the plane name.
            Assert.Contains("video Videos/Sample.mp4 on VidPlane0\n", continued);
            Assert.Contains("sound Cinema on SoundObject (loop)", continued);
            Assert.Contains("sound Rain on SoundObject (loop)", continued);
            Assert.DoesNotContain("video ", skipped);
            Assert.Contains("state: Normal (overall Normal)", skipped);
            // after the skip the next script plays all its orders
            Assert.Contains("sound Step on 1", screens[3]);
            // Escape on a video that is not skippable holds it in the same menu
            Assert.Contains("state: InGameMenu", screens[4]);
            Assert.Contains("video Videos/Sample.mp4 on VidPlane2 (paused)", screens[4]);
        }

        [Fact]
        public void SpeechPlaysWithItsSubtitleAndEscSkipsBoth()
        {
            // the director in the studio behind the cinema
            string output = Game.Run(Cinema, "clickon StudioDoor", "frames 150", "clickon Director", "frames 5", "screen", "key Escape", "frames 60", "screen");
            string[] screens = Game.Screens(output);
            string speaking = screens[0];
            Assert.Contains("Ruhe bitte, wir drehen!", speaking);
            Assert.Contains("sound Quiet on SoundObject volume 1", speaking);
            Assert.DoesNotContain("Quiet", screens[1]);
            Assert.DoesNotContain("Ruhe bitte", screens[1]);
        }

        [Fact]
        public void TheImageSequencePlayerPlaysWhereTheSceneHoldsIt()
        {
            // The VideoManager goes onto the scene's existing ReelMachine, with ReelCam as its
            // camera.
            string output = Game.Run(Cinema, "new ReelCam", "add ReelCam Camera", "add ReelCam VideoTexture_FullScreen",
                "add ReelMachine VideoManager", "set ReelMachine VideoManager.cam ReelCam",
                "clickon Reel", "frames 5", "screen", "frames 100", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("video Reel (frames) on ReelCam", screens[0]);
            // in the scene Video playVideo shows no blend, which the old VideoManager would leave up
            Assert.DoesNotContain("BLEND", output);
            Assert.DoesNotContain("video ", screens[1]);
            Assert.Contains("Die alte Filmrolle ist abgelaufen.", screens[1]);
        }
    }
}
