/*
 * These tests drive the sample game's camera features through the host's command script and check
 * the text screens it prints. Each test starts from a fixed prefix: Studio enters the Cinema and
 * goes into the Studio, and Stage goes on from there to the Stage. The test then adds clicks,
 * frame counts, keys and new/add/set lines, and reads back the screens taken at each "screen"
 * command, in order. The asserts compare exact text for camera, state, light, sound and object
 * lines, so a change in number formatting or line layout breaks them.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    // Cutscenes and cameras in the Studio (screenplay rows 130-139) and on the Stage (rows 140-149), behind the
    // Cinema; the camera scripts a scene would hold are put there with the host's new/add/set lines.
    public class CameraTests
    {
        /// <summary>
        /// Built once from Game.Enter's commands plus a door click and 150 frames for the scene
        /// change; Concat and ToArray give a new array, so the tests share this one array but never
        /// change it.
        /// </summary>
        static readonly string[] Studio = Game.Enter("CinemaButton").Concat(new[] { "clickon StudioDoor", "frames 150" }).ToArray();
        /// <summary>
        /// Static field initializers run in textual order, so Studio must stay declared above
        /// Stage; otherwise Studio would still be null here and Concat would throw.
        /// </summary>
        static readonly string[] Stage = Studio.Concat(new[] { "clickon StageDoor", "frames 150" }).ToArray();

        [Fact]
        public void EscSkipsACutsceneThroughThePlayerLoopToItsEnd()
        {
            // The first screen comes 30 frames after the click, while the cutscene is still
            // blending in. The second comes at 90 frames, once the camera runs. Escape then skips
            // to the end, which the third screen shows after 80 more frames.
            string output = Game.Run(Studio, "clickon Take", "frames 30", "screen", "frames 60", "screen", "key Escape", "frames 80", "screen");
            string[] screens = Game.Screens(output);
            // Game.Screens returns one entry per "screen" command, in the order given, so these
            // indexes follow the command list above.
            string blending = screens[0], running = screens[1], skipped = screens[2];
            Assert.Contains("state: Cutscene", blending);
            Assert.Contains("text BlendText: \"Aufnahme eins \"", blending);
            Assert.Contains("Kamera läuft.", running);
            Assert.Contains("Die Szene ist im Kasten.", skipped);
            Assert.Contains("(overall Normal)", skipped);
            // the line before the end of the cutscene was skipped
            Assert.DoesNotContain("Und ... Action!", output);
        }

        [Fact]
        public void WithoutEscTheCutscenePlaysAllItsLines()
        {
            // Same cutscene without Escape; the line the previous test skipped must appear within
            // the first 200 frames, and the last line by 400.
            string output = Game.Run(Studio, "clickon Take", "frames 200", "screen", "frames 200", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("Und ... Action!", screens[0]);
            Assert.Contains("Die Szene ist im Kasten.", screens[1]);
        }

        [Fact]
        public void SwitchCamAndSwitchCamSettingChangeTheActiveCameraAndSwitchBack()
        {
            // CraneCam is placed before the crane shot starts; the "click 200 50" comes mid-shot.
            // The Overview object is then built disabled and tagged MainCamera before Monitor is
            // clicked, so its field of view of 90 can be checked on screens[2].
            string output = Game.Run(Studio, "set CraneCam Transform.position -3.75 3 6", "clickon Crane", "frames 60", "click 200 50", "frames 2", "screen", "frames 150", "screen",
                "new Overview 0 8 0", "add Overview Camera", "set Overview Camera.fieldOfView 90", "set Overview Camera.enabled false",
                "set Overview Transform.gameObject.tag MainCamera",
                "clickon Monitor", "frames 80", "screen", "frames 120", "screen");
            string[] screens = Game.Screens(output);
            // a click on the floor during the crane shot does not end it
            Assert.Contains("camera: normal at CraneCam (-3.75, 3, 6)", screens[0]);
            // The trailing newline makes the match fail if " walking" follows, so it checks that
            // the click did not start a walk.
            Assert.Contains("player 1 at (0, 0, 6)\n", screens[0]);
            Assert.Contains("camera: normal at Cam (0, 1.6, 6)", screens[1]);
            // holdCam keeps the view where it is, the other cam setting shows from there
            Assert.Contains("camera: Overview at TempCamHandler (0, 1.6, 6) rot (0, 0, 0) fov 90", screens[2]);
            // 120 frames later the switch back is done: the player's Cam again, with fov 60
            // instead of the Overview's 90.
            Assert.Contains("camera: normal at Cam (0, 1.6, 6) rot (0, 0, 0) fov 60", screens[3]);
            Assert.Contains("state: Normal (overall Normal)", screens[3]);
        }

        [Fact]
        public void ACloseUpTurnsWithTheMouseWithinItsLimitsTakesTheFlashlightAndEndCloseUpReturns()
        {
            // the mouse goes right for 200 frames
            string output = Game.Run(Studio, "add Poster MouseRelative", "set Poster MouseRelative.rotateLimitHorizontal 40",
                "screen", "clickon Poster", "frames 100", "screen", Enumerable.Range(0, 200).Select(i => "mouse " + (640 + i * 3) + " 360"),
                "screen", "clickon Exit", "frames 60", "screen", "button Flashlight", "screen");
            string[] screens = Game.Screens(output);
            string before = screens[0], closeUp = screens[1], turned = screens[2], back = screens[3];
            // The trailing newline keeps this from matching "light FlashlightOnCam(Clone)", which
            // also starts with "light Flashlight".
            Assert.Contains("light Flashlight\n", before);
            // lookAt( turns the close-up toward the exit within its second, the mouse turns it on by at most 40 * 0.5 degrees
            Assert.Contains("state: CloseUp", closeUp);
            // The close-up camera is at rotation 90 before any mouse input, so the mouse's turn is
            // measured from 90.
            Assert.Contains("camera: normal at 135 (0.75, 1, 12) rot (0, 90, 0)", closeUp);
            Assert.Contains("light FlashlightOnCam(Clone)", closeUp);
            // During the close-up, the player's own Flashlight light is replaced by the
            // FlashlightOnCam clone.
            Assert.DoesNotContain("light Flashlight\n", closeUp);
            // The mouse steps from x 640 to 640 + 199 * 3 = 1237, far enough that only the limit
            // stops it: 90 + 40 * 0.5 = 110.
            Assert.Contains("camera: normal at 135 (0.75, 1, 12) rot (0, 110, 0)", turned);
            Assert.Contains("state: Normal (overall Normal)", back);
            Assert.Contains("camera: normal at Cam (0, 1.6, 6)", back);
            Assert.Contains("light Flashlight\n", back);
            // After the close-up the player is back at his place and still carries the Flashlight
            // item.
            Assert.Contains("character Player at (0, 0, 6) facing 0 with Flashlight\n", back);
            Assert.DoesNotContain("FlashlightOnCam", back);
            // the Flashlight button switches the player's flashlight off
            Assert.DoesNotContain("light Flashlight", screens[4]);
        }

        [Fact]
        public void ACloseUpTurnedToItsLimitTurnsBackWithTheMouse()
        {
            // Speed 20 and a limit of 1 make one small mouse step enough to reach the limit. The
            // screens at 70 and then 90 show the turn and the return, 20 degrees apart.
            string output = Game.Run(Studio, "add Poster MouseRelative", "set Poster MouseRelative.rotateLimitHorizontal 1",
                "set Poster MouseRelative.speed 20", "clickon Poster", "frames 100", "mouse 640 360", "frames 1", "screen", "mouse 650 360", "frames 1", "screen");
            string[] screens = Game.Screens(output);
            // the mouse's first step left reaches the limit at once, the next step right turns it back
            Assert.Contains("camera: normal at 135 (0.75, 1, 12) rot (0, 70, 0)", screens[0]);
            Assert.Contains("camera: normal at 135 (0.75, 1, 12) rot (0, 90, 0)", screens[1]);
        }

        [Fact]
        public void EscapeInADirectControlledCloseUpUsesItsExitButton()
        {
            // the Exit row stands in for the close-up's exit button (an additional interface named ExitButton)
            string output = Game.Run(Studio, "add Poster MouseRelative", "clickon Poster", "frames 100", "button Action", "frames 2",
                "button Escape", "frames 5", "screen", "add Exit AdditionalInterface", "set Exit AdditionalInterface.internName ExitButton",
                "frames 2", "button Escape", "frames 60", "screen");
            // The first Escape comes before any ExitButton interface exists; the second comes
            // after Exit has been given one named ExitButton.
            string[] screens = Game.Screens(output);
            // With no ExitButton to use, Escape leaves the close-up in place.
            Assert.Contains("state: CloseUp", screens[0]);
            // Once Exit carries the ExitButton interface, Escape leaves the close-up and returns
            // to the player's Cam.
            Assert.Contains("state: Normal (overall Normal)", screens[1]);
            Assert.Contains("camera: normal at Cam (0, 1.6, 6)", screens[1]);
        }

        [Fact]
        public void ZoomNarrowsTheViewOfAConstraintCameraAndZoomFalseRestoresIt()
        {
            // ZoomCamera goes on the normal camera. LensCam gets a ConstraintCamera that is free
            // to pitch and to move along z, so it can both follow and look down at the player.
            string output = Game.Run(Studio, "add normal ZoomCamera", "set LensCam Transform.position 0 2 0", "add LensCam ConstraintCamera",
                "set LensCam ConstraintCamera.xRotation.constraint Free", "set LensCam ConstraintCamera.zMovement.constraint Free",
                "clickon Lens", "frames 60", "screen", "frames 120", "screen", "frames 60", "screen");
            // The fov goes from 32.49 after 60 frames to 58.87 after 180 and 59.9 after 240, so
            // the narrowing and its undoing are gradual, not single-frame cuts.
            string[] screens = Game.Screens(output);
            // the constraint camera keeps its distance of 5 to the player and looks at him
            // zoom(2,lock): half the field of view, the camera held at its place; zoom(false): the field of view and the following back
            Assert.Contains("camera: normal at LensCam (0, 2, 0.37) rot (5, 0, 0) fov 32.49", screens[0]);
            Assert.Contains("camera: normal at LensCam (0, 2, 1.11) rot (18, 0, 0) fov 58.87", screens[1]);
            Assert.Contains("camera: normal at Cam (0, 1.6, 6) rot (0, 0, 0) fov 59.9", screens[2]);

            // within 30 degrees of its start to either side, the camera turns a little to the left, towards the player
            output = Game.Run(Studio, "add normal ZoomCamera", "set LensCam Transform.position 1 2 0", "add LensCam ConstraintCamera",
                "set LensCam ConstraintCamera.xRotation.constraint Free", "set LensCam ConstraintCamera.zMovement.constraint Free",
                "set LensCam ConstraintCamera.yRotation.minimum -30", "set LensCam ConstraintCamera.yRotation.maximum 30", "clickon Lens", "frames 180", "screen");
            // Starting one unit to the side, the yaw ends at -9, inside the -30 to 30 range set on
            // yRotation.
            Assert.Contains("camera: normal at LensCam (1, 2, 1.18) rot (17, -9, 0)", Game.Screens(output)[0]);
        }

        [Fact]
        public void TheScrollCameraZoomsToThePlayerAndZoomFalseGoesBack()
        {
            // The ScrollCam row stays inactive until its Camera, tag, ScrollCamera and plane size
            // are all set, so it first runs with that plane size. Its Camera is disabled here, so
            // the normal camera still draws the first screen.
            string output = Game.Run(Stage, "new Background 0 1 14", "new ScrollCam", "set ScrollCam GameObject.active false", "add ScrollCam Camera",
                "set ScrollCam Transform.gameObject.tag MainCamera", "set ScrollCam Camera.enabled false", "add ScrollCam ScrollCamera",
                "set ScrollCam ScrollCamera.backgroundPlane.planeWidth 2400", "set ScrollCam ScrollCamera.backgroundPlane.planeHeight 1000",
                "set ScrollCam GameObject.active true", "frames 2", "screen", "clickon Backdrop", "frames 60", "screen", "frames 100", "screen");
            string[] screens = Game.Screens(output);
            // This is the Sun's screen position under the normal camera, used as a reference. It
            // leaves while the scroll camera zooms and comes back once zoom(false) has taken
            // effect.
            Assert.Contains("object 144 Sun at (484.12, 297.65)", screens[0]);
            Assert.Contains("camera: ScrollCam at Cam", screens[1]);
            Assert.DoesNotContain("object 144 Sun at (484.12, 297.65)", screens[1]);
            Assert.Contains("object 144 Sun at (484.12, 297.65)", screens[2]);

            // the scroll camera alone shows the stage; it zooms in while the player is away from its no-zoom area, and keeps its depth
            // once he stands in it
            output = Game.Run(Stage, "new Background 0 1 14", "new ScrollCam", "set ScrollCam GameObject.active false", "add ScrollCam Camera",
                "set ScrollCam Transform.gameObject.tag MainCamera", "add ScrollCam ScrollCamera", "set ScrollCam ScrollCamera.backgroundPlane.planeWidth 2400",
                "set ScrollCam ScrollCamera.backgroundPlane.planeHeight 1000", "set ScrollCam GameObject.active true", "frames 2",
                "set normal Camera.enabled false", "set NoZoomArea Transform.position 0 0 3", "frames 40", "set NoZoomArea Transform.position 0 0 6", "frames 20", "screen", "frames 40", "screen");
            // The second run leaves ScrollCam's Camera enabled and disables the normal one. The
            // NoZoomArea moves from z 3, away from the player at z 6, onto him after 40 frames.
            screens = Game.Screens(output);
            // The printed camera line shows ScrollCam drawing the view itself, not lending its
            // settings to the normal Cam.
            Assert.Contains("camera: ScrollCam (0, 0, 0)", screens[0]);
            // The Sun's point does not change across the 40 frames between the two screens, so the
            // depth was held once the player stood in the area.
            Assert.Equal(Game.Point(screens[0], "Sun"), Game.Point(screens[1], "Sun"));
        }

        [Fact]
        public void ScriptsSwitchLightsPerspectivesRenderSettingsAndStates()
        {
            // Rig is kept inactive while its LightHandler, PerspectiveManager and
            // RenderSettingsHandler entries are filled, then switched on. SpotLamp starts disabled
            // so that Switchboard's switch can be seen, and Clapper's state 1 gets a new position.
            string output = Game.Run(Stage, "add Lamp Light", "new SpotLamp 2 3 10", "add SpotLamp Light", "set SpotLamp Light.enabled false",
                "new Rig", "set Rig GameObject.active false",
                "add Rig LightHandler", "set Rig LightHandler.lights[0].name Spot", "set Rig LightHandler.lights[0].light SpotLamp",
                "add Rig PerspectiveManager", "set Rig PerspectiveManager.perspectives[0].name Day", "set Rig PerspectiveManager.perspectives[0].objects Sun",
                "set Rig PerspectiveManager.perspectives[1].name Night", "set Rig PerspectiveManager.perspectives[1].objects Moon",
                "add Rig RenderSettingsHandler", "set Rig RenderSettingsHandler.renderSettings[0].name Night",
                "add Clapper TransformStateChange", "set Clapper TransformStateChange.states[1].position 0 3 12",
                "set Rig GameObject.active true", "frames 2", "screen", "clickon Switchboard", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            string before = screens[0], after = screens[1];
            Assert.Contains("light Lamp", before);
            Assert.DoesNotContain("light SpotLamp", before);
            Assert.Contains("object 144 Sun", before);
            Assert.Contains("object 143 Clapper at (328.23, 297.65)", before);
            Assert.DoesNotContain("light Lamp", after);
            Assert.Contains("light SpotLamp", after);
            Assert.DoesNotContain("object 144 Sun", after);
            Assert.Contains("object 145 Moon", after);
            // Clapper's screen point moves after the click, from the TransformStateChange state it
            // was switched to.
            Assert.Contains("object 143 Clapper at (640, 505.49)", after);
        }

        [Fact]
        public void ACutsceneAnimationPlaysWithItsCameraAndGameOverShowsItsText()
        {
            // The Intro row carries its own Camera and an Animation clip of length 2. It starts
            // inactive and is listed as the CutsceneManager's only cutscene, so Premiere plays it.
            string output = Game.Run(Stage, "new Intro 0 5 0", "add Intro Camera", "set Intro Transform.gameObject.tag MainCamera", "add Intro Animation", "set Intro Animation.clip.name Intro",
                "set Intro Animation.clip.length 2", "set Intro GameObject.active false", "set CutsceneManager CutsceneManager.cutscenes Intro",
                "clickon Premiere", "frames 5", "screen", "frames 100", "screen", "clickon Finale", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("camera: Intro (0, 5, 0)", screens[0]);
            Assert.Contains("state: Cutscene", screens[0]);
            // After 105 frames the clip is over and the view is back on the normal Cam.
            Assert.Contains("camera: normal at Cam", screens[1]);
            Assert.Contains("state: Normal (overall Normal)", screens[1]);
            Assert.Contains("text GameOverText: \"Game Over\"", screens[2]);
            Assert.Contains("sound GameOverJingle", screens[2]);
        }

        [Fact]
        public void TheMasterCamFollowsTheWalkingPlayer()
        {
            string output = Game.Run(Stage, "clickon Dolly", "add MasterCam A3MCScroll", "frames 100", "screen");
            string[] screens = Game.Screens(output);
            // the master cam stays behind the player, at its distance and side distance
            Assert.Contains("player 1 at (3, 0, 6) walking", screens[0]);
            // The camera sits 0.5 to the side of the player at x 3 and 4 behind him, since 6 - 2 =
            // 4.
            Assert.Contains("camera: normal at Cam (2.5, 1.6, 2)", screens[0]);
        }

        [Fact]
        public void AFixCamTriggerSwitchesToAFixCamThatFollowsThePlayer()
        {
            // the player stands in the first trigger; the second lies on his way to the Dolly, which he walks by click
            string output = Game.Run(Stage, "set DollyCam Transform.position 6 4 6", "add DollyCam ObjectFollow",
                "new FixTrigger 0 1 6", "add FixTrigger BoxCollider", "add FixTrigger FixCamTrigger", "set FixTrigger FixCamTrigger.camToSwitch1 DollyCam",
                "new PathCam 6 4 6", "add PathCam ObjectFollow",
                "new PathTrigger 2 1 6", "add PathTrigger BoxCollider", "add PathTrigger FixCamTrigger", "set PathTrigger FixCamTrigger.camToSwitch1 PathCam",
                "frames 5", "screen", "clickon Dolly", "frames 100", "screen");
            // Both cams stand at (6, 4, 6), so only their pitch tells them apart.
            string[] screens = Game.Screens(output);
            // This pitch matches looking down at the player at (0, 0, 6): atan(4 / 6) is about 34
            // degrees, and yaw -90 faces negative x.
            Assert.Contains("camera: normal at DollyCam (6, 4, 6) rot (34, -90, 0)", screens[0]);
            // Once the player is at x 3, PathCam's pitch is atan(4 / 3), about 53 degrees, so it
            // follows him from the same spot.
            Assert.Contains("camera: normal at PathCam (6, 4, 6) rot (53, -90, 0)", screens[1]);
            Assert.Contains("player 1 at (3, 0, 6) walking", screens[1]);
        }
    }
}
