/*
 * Drives the Playroom's click, tapping and push events through the host. Each test sends the
 * Playroom prefix and its own input lines to Game.Run, splits the printout with Game.Screens and
 * checks each `screen` snapshot for state, pictures, sounds and speech. Frame counts decide
 * whether a snapshot falls before or after an answer or a timeout.
 */
using Xunit;

namespace Tests
{
    // Click events (quick-time events) and push events of the Playroom, answered through the player loop
    public class ClickEventTests
    {
        /// <summary>
        /// Game.Enter's lines: 60 frames in the main menu, a click on the Playroom's button, and
        /// 150 frames for the entry. Tests only read this array, and each Game.Run starts a new
        /// host in a new data folder.
        /// </summary>
        static readonly string[] Playroom = Game.Enter("PlayroomButton");

        [Fact]
        public void AClickEventAnsweredInTimeRunsTheSuccessScript()
        {
            // Five frames let the icon appear before screens[0]. The click goes to the icon's
            // printed point (640, 360), and 40 frames give the answer's script time to speak
            // before screens[1].
            string output = Game.Run(Playroom, "clickon ClickButton", "frames 5", "screen", "click 640 360", "frames 40", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Click", screens[0]);
            Assert.Contains("picture ClickIcon(Clone): ClickIcon at (640, 360)", screens[0]);
            Assert.Contains("picture ClickTimer(Clone)", screens[0]);
            Assert.Contains("Gerade noch rechtzeitig!", screens[1]);
            Assert.DoesNotContain("ClickIcon", screens[1]);
            // This is checked on the whole output, so the fail line may not appear at any point of
            // the run.
            Assert.DoesNotContain("Daneben!", output);
        }

        [Fact]
        public void TimeRunningOutAndAWrongInputRunTheFailScript()
        {
            // point-and-click answers only on the icon: the wrong input comes in direct control (the gamepad's Look button)
            string output = Game.Run(Playroom, "clickon ClickButton", "frames 90", "screen", "frames 20", "screen", "frames 200",
                "button Action", "clickon ClickButton", "frames 5", "button Look", "frames 5", "screen", "frames 100");
            // screens[0] is taken 90 frames into the unanswered event and screens[1] 20 frames
            // later, after time ran out. screens[2] follows the Look press in the second event.
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Click", screens[0]);
            Assert.Contains("Daneben!", screens[1]);
            Assert.Contains("sound ClickFail", screens[1]);
            Assert.DoesNotContain("ClickIcon", screens[1]);
            Assert.Contains("Daneben!", screens[2]);
            Assert.DoesNotContain("ClickIcon", screens[2]);
            // once each: the wrong input stopped the event's timer
            Assert.Equal(2, output.Split("Speech: Daneben!").Length - 1);
            Assert.DoesNotContain("Gerade noch rechtzeitig!", output);
        }

        [Fact]
        public void ASequenceRunsItsEventsOneAfterAnotherToItsEnd()
        {
            string output = Game.Run(Playroom, "clickon SequenceButton", "frames 5", "click 640 360", "frames 30", "screen", "click 640 360", "frames 30", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Click", screens[0]);
            Assert.Contains("picture ClickIcon(Clone)", screens[0]);
            // "getroffen" is part of the completion line, so this shows that one hit leaves the
            // sequence running.
            Assert.DoesNotContain("getroffen", screens[0]);
            Assert.Contains("Die ganze Folge getroffen!", screens[1]);
            Assert.DoesNotContain("Daneben!", output);
        }

        [Fact]
        public void TappingCountsItsTaps()
        {
            string output = Game.Run(Playroom, "clickon TapButton", "frames 5", "click 640 360", "click", "click", "frames 110", "screen", "frames 200",
                "clickon TapButton", "frames 5", "click 640 360", "click", "click", "click", "frames 40", "screen");
            string[] screens = Game.Screens(output);
            // Three taps end in the fail line and four reach the completion line, so the count
            // needed is more than three and no more than four.
            Assert.Contains("Daneben!", screens[0]);
            Assert.Contains("Die ganze Folge getroffen!", screens[1]);
            // the tapping of Up in direct control: the Action button switches to the gamepad, its stick taps
            string[] up = { "axis VerticalGamePad 1", "frames 2", "axis VerticalGamePad 0", "frames 2" };
            // Game.RunIn flattens each string array into its lines, so the four `up` arrays push
            // the stick to 1 and back to 0 four times, two frames each.
            string stick = Game.Run(Playroom, "button Action", "clickon TapButton", "frames 5", up, up, up, up, "frames 40", "screen");
            Assert.Contains("Die ganze Folge getroffen!", Game.LastScreen(stick));
        }

        [Fact]
        public void InTouchControlATouchOnTheIconAnswers()
        {
            string output = Game.Run(Playroom, "key B", "clickon ClickButton", "frames 5", "touch 640 100", "touch 640 100 ended", "frames 5", "screen",
                "touch 640 360", "touch 640 360 ended", "frames 40", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("changeControl : Touch", output);
            // The touch at (640, 100), off the icon, leaves the event running. Only the touch at
            // the icon's point, sent as began and then ended, answers it.
            Assert.Contains("state: Click", screens[0]);
            Assert.Contains("Gerade noch rechtzeitig!", screens[1]);
        }

        // how far the crate stands right of the push button on the screen
        static float CrateFromButton(string screen)
        {
            // Index 0 of Game.Point is x, so a positive result means the crate is right of the
            // button.
            return Game.Point(screen, "Crate")[0] - Game.Point(screen, "PushButton")[0];
        }

        [Fact]
        public void APushEventHeldInItsDirectionReachesItsTarget()
        {
            // Adds a PushObject to the crate with speed 1. Then S is held 20 frames (screens[0])
            // and W is held 20 frames (screens[1]), then 60 more before its release (screens[2]).
            // A second push event is then left with Escape (screens[3]).
            string output = Game.Run(Playroom, "add Crate PushObject", "set Crate PushObject.speed 1", "set Crate PushObject.clipPlayedWhenPushed Sounds/Atmos/Push",
                "clickon PushButton", "frames 5", "hold S", "frames 20", "release S", "screen", "hold W", "frames 20", "screen", "frames 60", "release W", "screen",
                "frames 150", "clickon PushButton", "frames 5", "key Escape", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Push", screens[0]);
            Assert.Contains("picture PushIcon: PushUp", screens[0]);
            Assert.Contains("player 1 at (1.5, 0, 6)", screens[0]);
            Assert.InRange(CrateFromButton(screens[0]), 150f, 160f);
            Assert.Contains("sound Push on SoundObject (loop)", screens[1]);
            // After about 80 frames of W, the crate's x lies within 50 of the button's.
            Assert.InRange(CrateFromButton(screens[2]), 0f, 50f);
            Assert.Contains("Die Kiste steht an ihrem Platz.", screens[2]);
            Assert.DoesNotContain("PushIcon", screens[2]);
            // Escape leaves a push event
            Assert.Contains("state: Normal (overall Normal)", screens[3]);
            Assert.DoesNotContain("PushIcon", screens[3]);
        }
    }
}
