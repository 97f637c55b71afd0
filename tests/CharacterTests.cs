using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Characters in the sample game's Courtyard block: the Courtyard (the guard), the Garden (the gardener, the sleeper,
    // the player switch and the scene stack) and the Gatehouse (the second player). The characters a scene would hold
    // are put there with the host's new/add/set lines, as the editor would; their rows start switched off, and the
    // screenplay switches them on (set(row,true)) once they are set up.
    public class CharacterTests
    {
        /// <summary>
        /// Each fixture is a fresh string array, and each test passes it to Game.Run first, so
        /// every test begins in the Courtyard block.
        /// </summary>
        static readonly string[] ToCourtyard = Game.Enter("CourtyardButton");

        // the guard: CharacterBehavior_v1 on CharacterController, NavMeshAgent and Animator, with his root bone, his
        // extra collider and his speeds; his path (TravelPath_v2) runs over three waypoints of the Courtyard
        static readonly string[] Guard =
        {
            "add Guard CharacterSetup", "add Guard Animator", "add Guard NavMeshAgent", "add Guard CharacterController",
            "new GuardRoot", "set GuardRoot Transform.parent Guard", "new GuardExtra", "set GuardExtra Transform.parent Guard",
            "add Guard CharacterBehavior_v1", "set Guard CharacterBehavior_v1.skeletonRoot GuardRoot",
            "set Guard CharacterBehavior_v1.extraCollider GuardExtra", "set Guard CharacterBehavior_v1.walkSpeed 10",
            "set Guard CharacterBehavior_v1.runSpeed 20", "set Guard CharacterBehavior_v1.externRotationSpeed 360",
            "set Guard Transform.position -6 0 8",
            "add Guard TravelPath_v2", "set Guard TravelPath_v2.wayPoints WP_Path1,WP_Path2,WP_Path3",
            "set WP_Path1 Transform.position -6 0 4", "set WP_Path2 Transform.position 0 0 2",
            "set WP_Path3 Transform.position 6 0 4", "set WP_Path3 Transform.eulerAngles 0 180 0"
        };

        static readonly string[] ToGarden = { "clickon GardenButton", "frames 150" };

        // the gardener: CharacterBehavior_v2 with his face (FacialBehavior), his gestures (GesticBehavior, two
        // categories) and his interactions (InteractionBehavior)
        static readonly string[] Gardener =
        {
            "add Gardener Animator", "add Gardener FacialBehavior", "add Gardener GesticBehavior", "add Gardener InteractionBehavior",
            "set Gardener GesticBehavior.categories[0].name Idle", "set Gardener GesticBehavior.categories[1].name Talk",
            "set Gardener GesticBehavior.categories[1].count 3",
            "new GardenerRoot", "set GardenerRoot Transform.parent Gardener",
            "add Gardener CharacterBehavior_v2", "set Gardener CharacterBehavior_v2.skeletonRoot GardenerRoot",
            "set Gardener CharacterBehavior_v2.facialBeh Gardener", "set Gardener CharacterBehavior_v2.gesticBeh Gardener",
            "set Gardener CharacterBehavior_v2.interactBeh Gardener", "set Gardener Transform.position 2 0 9"
        };

        // where a character stands on a screen
        static float[] At(string screen, string who)
        {
            // The name goes into the pattern as it stands, so it must hold no regex
            // metacharacters. The space before "at" keeps "Player" from matching "Player2". Only
            // the first matching line counts.
            Match m = Regex.Match(screen, "character " + who + " at \\(([-0-9.]+), ([-0-9.]+), ([-0-9.]+)\\)");
            // The whole screen goes into the failure message, so a missing character shows what
            // was there instead.
            Assert.True(m.Success, who + " is not on the screen:\n" + screen);
            // Groups 1 to 3 are x, y and z in screen order.
            return new[] { F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value) };
        }

        /// <summary>
        /// The invariant culture reads "-6.5" with a dot whatever the machine's locale, where a
        /// comma-decimal culture would misread it.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static string Line(string screen, string who)
        {
            // The trailing space in the prefix keeps "Player" from taking the "Player2" line. Only
            // the first matching line is returned.
            foreach (string line in screen.Split('\n')) if (line.StartsWith("character " + who + " ")) return line;
            // An absent character gives an empty line. Every Contains or EndsWith on it fails, but
            // every DoesNotContain passes.
            return "";
        }

        [Fact]
        public void ATestWalksAnNpcAlongAPathThroughThePlayerLoop()
        {
            // The screens fall at 200, 300 and 460 frames after the PathButton click.
            string output = Game.Run(ToCourtyard, Guard, "clickon PathButton",
                "frames 200", "screen", "frames 100", "screen", "frames 160", "screen");
            // s[i] is the output of the i-th "screen" command, in order.
            string[] s = Game.Screens(output);
            // from his place to the first waypoint, then on to the second: the screenplay waits for him
            float[] a = At(s[0], "Guard");
            // He starts at x -6 and WP_Path1 lies at x -6, so x from -6 to 0 covers him at or past
            // the first waypoint and short of WP_Path2 at x 0.
            Assert.InRange(a[0], -6f, 0f);
            Assert.Contains(" walking", Line(s[0], "Guard"));
            Assert.DoesNotContain("Runde beendet", s[0]);
            float[] b = At(s[1], "Guard");
            // This is the stretch from WP_Path2 (x 0) to WP_Path3 (x 6).
            Assert.InRange(b[0], 0f, 6f);
            Assert.Contains(" walking", Line(s[1], "Guard"));
            Assert.DoesNotContain("Runde beendet", s[1]);
            // at the last waypoint he turns as it faces, and the screenplay goes on
            Assert.Contains("character Guard at (6, 0, 4) facing 180", s[2]);
            Assert.Contains("Die Wache hat ihre Runde beendet.", s[2]);
        }

        [Fact]
        public void TheGuardRunsToAWaypointThenWalksHisCycleAndWorksAtItsWorkPointForItsTime()
        {
            string output = Game.Run(ToCourtyard, Guard,
                "set WP_Post Transform.position -6 0 1", "set WP_Post Transform.eulerAngles 0 90 0",
                "add WP_Path2 WorkPoint", "set WP_Path2 WorkPoint.workStyle Work", "set WP_Path2 WorkPoint.time 2",
                "set WP_Path2 WorkPoint.animatorValue.name Sweeping", "set WP_Path2 WorkPoint.animatorValue.kindOfValue Bool",
                "set WP_Path2 WorkPoint.animatorValue.boolValue true",
                "clickon PostButton", "frames 40", "screen", "frames 100", "screen",
                "clickon CycleButton", "frames 320", "screen", "frames 60", "screen", "frames 60", "screen", "frames 590", "screen");
            // The cycle screens come 320, 380, 440 and 1030 frames after CycleButton. At 50 frames
            // a second (the 4 m in 50 frames of the second player's run), s[2] and s[4] are 2.4 s
            // apart, more than the work point's 2 s.
            string[] s = Game.Screens(output);
            // 7 m to go, more than his run distance (characterSettings runDistance 5): he runs
            Assert.Contains(" walking Run: Speed=2", Line(s[0], "Guard"));
            Assert.Contains("character Guard at (-6, 0, 1) facing 90", s[1]);
            Assert.Contains("Die Wache ist am Posten.", s[1]);
            // the work point on his cycle: he sweeps there for its 2 seconds, then walks on, and comes round again
            Assert.Contains("character Guard at (0, 0, 2) facing 0: Sweeping", s[2]);
            Assert.Contains("character Guard at (0, 0, 2) facing 0: Sweeping", s[3]);
            Assert.DoesNotContain("Sweeping", s[4]);
            Assert.Contains(" walking Walk", Line(s[4], "Guard"));
            Assert.Contains("character Guard at (0, 0, 2) facing 0: Sweeping", s[5]);
        }

        [Fact]
        public void ASpeechLineAnimatesTheSpeakerAndAGesturePlays()
        {
            string output = Game.Run(ToCourtyard, ToGarden, Gardener, "clickon SpeakButton",
                "frames 20", "screen", "frames 80", "screen", "frames 150", "screen");
            string[] s = Game.Screens(output);
            // his line with his voice: his face speaks and he gestures, of the category characterSettings(setGestic) chose
            Assert.Contains("Guten Tag! Schön, dass du kommst.", s[0]);
            // Talk is category 1 and its count is 3, so the chosen gesture is one of 1, 2 or 3.
            Assert.Matches("character Gardener at .*: Gestic=[123] GesticCategory=1 Speaking", Line(s[0], "Gardener"));
            // letSpeak( animates him through his FacialBehavior
            Assert.Contains("Die Rosen blühen dieses Jahr früh.", s[1]);
            // EndsWith rules out any Gestic= entry, so the gesture has finished while the speaking
            // goes on.
            Assert.EndsWith(": GesticCategory=1 Speaking", Line(s[1], "Gardener").TrimEnd());
            // when the speech ends he stops
            Assert.EndsWith(": GesticCategory=1", Line(s[2], "Gardener").TrimEnd());
        }

        [Fact]
        public void PlayInteractionHoldsTheScriptUntilTheInteractionEnds()
        {
            string output = Game.Run(ToCourtyard, Guard, "clickon StretchButton", "frames 30", "screen", "frames 50", "screen",
                "frames 100", ToGarden, Gardener, "clickon PruneButton", "frames 40", "screen", "frames 60", "screen");
            string[] s = Game.Screens(output);
            // the guard (CharacterBehavior_v1): his animator leaves idle for the interaction, then comes back
            Assert.Contains("Interaction", Line(s[0], "Guard"));
            Assert.DoesNotContain("gestreckt", s[0]);
            Assert.Contains("Die Wache hat sich gestreckt.", s[1]);
            // the gardener (CharacterBehavior_v2) plays it through his InteractionBehavior
            Assert.Contains("Interaction=2", Line(s[2], "Gardener"));
            Assert.DoesNotContain("Rosen geschnitten", s[2]);
            Assert.Contains("Der Gärtner hat die Rosen geschnitten.", s[3]);

            // with a number as its third part the interaction takes it and does not hold the script
            output = Game.RunWith("screenplay.txt", new[] { "playInteraction(211,3,false)", "playInteraction(211,3,0.5)" }, ToCourtyard, Guard, "clickon StretchButton", "frames 30", "screen");
            Assert.Contains("Interaction2=0.5", Line(Game.LastScreen(output), "Guard"));
            Assert.Contains("Die Wache hat sich gestreckt.", Game.LastScreen(output));
        }

        [Fact]
        public void SwitchingThePlayerChangesTheControlledCharacterAndLastSceneTakesItBack()
        {
            string output = Game.Run(ToCourtyard, ToGarden,
                "clickon SwitchButton", "frames 150", "screen",
                // the second player walks with the gamepad (the Gatehouse's entry script has freed his walk style) and takes his rope
                "button Action", "axis HorizontalGamePad 0.5", "frames 50", "axis HorizontalGamePad 0", "frames 5", "clickon RopeButton", "screen",
                "button Action", "button Players", "frames 150", "screen", "button Players", "frames 150", "screen",
                "button Players", "frames 150",
                "axis HorizontalGamePad 1", "frames 50", "axis HorizontalGamePad 0", "frames 10", "screen",
                "clickon AwayButton", "frames 150", "screen", "clickon BackButton", "frames 150", "screen");
            string[] s = Game.Screens(output);
            // switchPlayer(1,now) goes to the scene setPlayer( gave the second player, who is played there
            Assert.Contains("scene: Gatehouse (row 230)", s[0]);
            // The second player is reported as "player Player2"; the first player, in the Garden,
            // as "player 1".
            Assert.Contains("player Player2 at (0, 0, 7)", s[0]);
            Assert.Contains("character Player2 at (2, 0, 7) facing 90 with Rope", s[1]);
            // the Players button switches back: the first player, in his scene, where he stood
            Assert.Contains("scene: Garden (row 220)", s[2]);
            Assert.Contains("player 1 at (0, 0, 6)", s[2]);
            Assert.DoesNotContain("Player2", s[2]);
            // and on again: the second player where he stood, his setup's components as he left them
            Assert.Contains("scene: Gatehouse (row 230)", s[3]);
            Assert.Contains("character Player2 at (2, 0, 7) facing 90 with Rope", s[3]);
            float[] moved = At(s[4], "Player");
            // He starts at x 0, and the 0.05 margin tells a real move from rounding on the screen.
            Assert.True(moved[0] > 0.05f, s[4]);
            // saveToStack( and a scene change; lastScene( takes him back to that scene and place
            Assert.Contains("scene: Gatehouse (row 230)", s[5]);
            Assert.Contains("player 1 at (0, 0, 6)", s[5]);
            Assert.Contains("scene: Garden (row 220)", s[6]);
            // "0.##" prints at most two decimals, like the screen does, so lastScene must bring
            // back the exact x he was moved to.
            Assert.Contains(string.Format(CultureInfo.InvariantCulture, "player 1 at ({0:0.##}, 0, 6)", moved[0]), s[6]);
        }

        [Fact]
        public void ThePlayersButtonPressedDuringThePauseSwitchesNoPlayer()
        {
            // The Players press falls between the two P presses, so it comes while the game is
            // paused.
            string output = Game.Run(ToCourtyard, ToGarden, "clickon SwitchButton", "frames 150",
                "button Action", "key P", "frames 2", "button Players", "frames 2", "key P", "frames 150", "screen");
            Assert.Contains("scene: Gatehouse (row 230)", Game.LastScreen(output));
            Assert.Contains("player Player2", Game.LastScreen(output));
        }

        [Fact]
        public void ThePlayerWalksAndRunsWithTheGamepadAndWalksWithTheTouchJoystick()
        {
            string output = Game.Run(ToCourtyard,
                "button Action", "axis VerticalGamePad 0.6", "frames 50", "screen", "axis VerticalGamePad 0", "frames 10",
                "hold Walk", "axis HorizontalGamePad -1", "frames 50", "screen", "release Walk", "axis HorizontalGamePad 0", "frames 10", "screen",
                // key B switches to touch control; the left joystick lies at (250, 165) on the screen
                "key B", "touch 350 165 began", "frames 50", "screen", "touch 350 165 ended", "frames 10", "screen", "frames 10", "screen");
            string[] s = Game.Screens(output);
            // forward with the left stick: his footsteps sound
            float[] a = At(s[0], "Player");
            // He starts at z 6, so forward on the stick means a z above 6 by more than the 0.05
            // margin.
            Assert.True(a[2] > 6.05f, s[0]);
            Assert.Contains("sound StepWalk on Feet (loop)", s[0]);
            // left with the Walk button held: he runs
            float[] b = At(s[1], "Player");
            Assert.True(b[0] < -0.05f, s[1]);
            Assert.Contains("sound StepRun on Feet (loop)", s[1]);
            // No Speed on his line after the stick is released means he stands.
            Assert.DoesNotContain("Speed", Line(s[2], "Player"));
            // the touch joystick to the right of its centre: to the right, and he stands when the finger goes
            float[] c = At(s[3], "Player");
            // He stopped at b, so the touch is measured from there. The touch at x 350 lies 100 px
            // right of the joystick centre at 250.
            Assert.True(c[0] > b[0] + 0.05f, s[3]);
            float[] d = At(s[5], "Player");
            // s[4] and s[5] are 10 frames apart. Equal positions mean he stayed put once the
            // finger was lifted.
            Assert.Equal(At(s[4], "Player"), d);
            Assert.DoesNotContain("Speed", Line(s[5], "Player"));
        }

        [Fact]
        public void TheSecondPlayerRunsSneaksBalancesAndHangs()
        {
            string output = Game.Run(ToCourtyard, ToGarden, "clickon SwitchButton", "frames 150",
                "button Action", "axis HorizontalGamePad 1", "frames 50", "screen",
                "hold Sneak", "frames 50", "screen", "release Sneak", "axis HorizontalGamePad 0", "frames 10",
                "clickon SneakButton", "button Action", "axis HorizontalGamePad -0.5", "frames 50", "screen", "axis HorizontalGamePad 0", "frames 10",
                // the wall and its start point for balancing stand in the editor's places
                "set Wall Transform.position 3 1 9", "new WallEnd 3 0 7", "set WallEnd Transform.parent Wall",
                "clickon BalanceButton", "frames 5", "screen", "clickon OffWallButton", "frames 5", "screen",
                "clickon HangButton", "frames 5", "screen");
            string[] s = Game.Screens(output);
            // full stick: he runs 4 m in a second; with the Sneak button held he runs sneaking, 2 m in a second
            Assert.Contains("character Player2 at (4, 0, 7) facing 90 Run", s[0]);
            Assert.Contains("facing 90 SneakRun", Line(s[1], "Player2"));
            // 50 more frames sneaking add about 2 m, from 4 to about 6.
            Assert.InRange(At(s[1], "Player2")[0], 5.9f, 6.1f);
            // sneakMode(true) and half the stick the other way: he sneaks, about 1 m in a second (less his turn)
            Assert.Contains("facing 270 Sneak:", Line(s[2], "Player2"));
            // Half the stick the other way for 50 frames takes about 1 m back from 6. The turn
            // eats part of it, hence 5 to 5.3.
            Assert.InRange(At(s[2], "Player2")[0], 5f, 5.3f);
            // startBalance( sets him on the wall's start point to balance along its top, endBalance( takes him off
            Assert.Contains("state: Balance", s[3]);
            // (3, 0, 7) is WallEnd's place, the start point under the wall.
            Assert.Contains("character Player2 at (3, 0, 7) facing 0: Balancing", s[3]);
            Assert.Contains("state: Normal", s[4]);
            Assert.DoesNotContain("Balancing", s[4]);
            // startHang( without animation: ClimbHandler holds him at the wall
            Assert.Contains("state: Climb", s[5]);
            // (3, 1, 9) is the wall's own position.
            Assert.Contains("character Player2 at (3, 1, 9) facing 0: AvoidAni Climb=3", s[5]);
        }

        [Fact]
        public void ADistractionDrawsTheGuardAwayAndHeGoesBackToHisPostOrHisCycle()
        {
            string output = Game.Run(ToCourtyard, Guard,
                "set WP_Post Transform.position -6 0 1", "set WP_Noise Transform.position -2 0 10",
                "add WP_Noise WorkPoint", "set WP_Noise WorkPoint.workStyle Work", "set WP_Noise WorkPoint.time 1",
                "set WP_Noise WorkPoint.animatorValue.name LookAround", "set WP_Noise WorkPoint.animatorValue.kindOfValue Bool",
                "set WP_Noise WorkPoint.animatorValue.boolValue true",
                "clickon PostButton", "frames 200", "clickon DistractButton", "frames 190", "screen", "frames 220", "screen",
                // a trap: a stone that falls in draws him there, to a new waypoint with a work point
                "new NoisePoint", "add NoisePoint WorkPoint", "set NoisePoint WorkPoint.workStyle Work", "set NoisePoint WorkPoint.time 1",
                "set NoisePoint WorkPoint.animatorValue.name LookAround", "set NoisePoint WorkPoint.animatorValue.boolValue true",
                "new Trap 3 0 9", "add Trap BoxCollider", "add Trap DistractionTrigger", "set Trap DistractionTrigger.influencedCharacters Guard",
                "set Trap DistractionTrigger.wayPointToCreate NoisePoint", "set Trap DistractionTrigger.moveStyle Run",
                "set Trap DistractionTrigger.returnAfterwards true",
                "clickon CycleButton", "frames 150", "new Stone 3 0.5 9", "add Stone BoxCollider", "add Stone Rigidbody",
                "frames 75", "screen", "frames 85", "screen", "frames 140", "screen");
            string[] s = Game.Screens(output);
            // characterSettings(distraction): he runs to the noise and looks around there, then back to his hold position
            Assert.Contains("character Guard at (-2, 0, 10) facing 0: LookAround", s[0]);
            Assert.Contains("character Guard at (-6, 0, 1) facing 0", s[1]);
            // the stone: from his cycle he runs towards it, looks around where it fell, and then takes up his cycle again
            float[] a = At(s[2], "Guard");
            Assert.Contains(" walking Run", Line(s[2], "Guard"));
            // Stone and trap lie at z 9. A z above 5 means he has left the cycle's waypoints (z 2
            // to 4) towards them.
            Assert.True(a[2] > 5f, s[2]);
            Assert.Contains("character Guard at (3, 0.5, 9) facing 0: LookAround", s[3]);
            float[] b = At(s[4], "Guard");
            // A z under 4 puts him back among the cycle's waypoints.
            Assert.True(b[2] < 4f, s[4]);
            Assert.Contains(" walking", Line(s[4], "Guard"));
        }

        // standing with no hold position, he runs to the stone and, with nothing to go back to, stays there
        [Fact]
        public void ADistractionWithNothingToGoBackToLeavesTheGuardStandingThere()
        {
            string output = Game.Run(ToCourtyard, Guard, "clickon StretchButton", "frames 100",
                "new NoisePoint", "new Trap 3 0 9", "add Trap BoxCollider", "add Trap DistractionTrigger",
                "set Trap DistractionTrigger.influencedCharacters Guard", "set Trap DistractionTrigger.wayPointToCreate NoisePoint",
                "set Trap DistractionTrigger.returnAfterwards true",
                "new Stone 3 0.5 9", "add Stone BoxCollider", "add Stone Rigidbody", "frames 350", "screen");
            // Nothing after "facing 0" means no walking and no work point animator value: he just
            // stands.
            Assert.EndsWith("character Guard at (3, 0.5, 9) facing 0", Line(Game.LastScreen(output), "Guard").TrimEnd());
        }

        [Fact]
        public void AnActiveEnemyThatSeesThePlayerRunsItsResultAndADeactivatedOneDoesNot()
        {
            // The guard stands at (-4, 0, 6) and the player at x 0, z 6, so a yaw of 90 faces him
            // along +x and a yaw of 0 looks past him.
            string output = Game.Run(ToCourtyard, Guard, "add Guard SearchingEnemy", "set Guard Transform.position -4 0 6",
                "clickon EnemyButton", "clickon CalmButton", "set Guard Transform.eulerAngles 0 90 0", "frames 20", "screen",
                "set Guard Transform.eulerAngles 0 0 0", "clickon EnemyButton", "frames 20", "screen",
                "set Guard Transform.eulerAngles 0 90 0", "frames 5", "screen");
            string[] s = Game.Screens(output);
            // deactivateEnemys( before the guard turns to the player: nothing happens
            Assert.DoesNotContain("entdeckt", s[0]);
            // He faces the player here, and the only reason nothing happens is the deactivation.
            Assert.EndsWith("facing 90", Line(s[0], "Guard").TrimEnd());
            // activateEnemys(: as soon as he faces the player the result row runs
            Assert.DoesNotContain("entdeckt", s[1]);
            Assert.Contains("Die Wache hat dich entdeckt!", s[2]);
        }

        [Fact]
        public void TheSleeperLoopsHisIdleActionsAndFiresHisScriptWithItsParameter()
        {
            string output = Game.Run(ToCourtyard, ToGarden,
                "add Sleeper Animator", "add Sleeper CharacterBehaviorStill", "set Sleeper CharacterBehaviorStill.mode Loop",
                "set Sleeper CharacterBehaviorStill.actions[0].time01 2", "set Sleeper CharacterBehaviorStill.actions[0].animatorValue.name Breath",
                "set Sleeper CharacterBehaviorStill.actions[0].animatorValue.kindOfValue Integer",
                "set Sleeper CharacterBehaviorStill.actions[0].animatorValue.intValue 1",
                "set Sleeper CharacterBehaviorStill.actions[1].time01 1", "set Sleeper CharacterBehaviorStill.actions[1].animatorValue.name Breath",
                "set Sleeper CharacterBehaviorStill.actions[1].animatorValue.kindOfValue Integer",
                "set Sleeper CharacterBehaviorStill.actions[1].animatorValue.intValue 2",
                "set Sleeper CharacterBehaviorStill.actions[1].scriptActionParameter snore", "set Sleeper Transform.position -2 0 9",
                "clickon SleepButton", "frames 50", "screen", "frames 70", "screen", "frames 50", "screen", "frames 100", "screen");
            string[] s = Game.Screens(output);
            // 2 s the first action; then the second, which fires row 222's script with its parameter; then round again
            Assert.EndsWith(": Breath=1", Line(s[0], "Sleeper").TrimEnd());
            Assert.DoesNotContain("murmelt", s[0]);
            Assert.EndsWith(": Breath=2", Line(s[1], "Sleeper").TrimEnd());
            Assert.Contains("Der Schläfer murmelt im Schlaf.", s[1]);
            Assert.EndsWith(": Breath=1", Line(s[2], "Sleeper").TrimEnd());
            Assert.EndsWith(": Breath=2", Line(s[3], "Sleeper").TrimEnd());
        }
    }
}
