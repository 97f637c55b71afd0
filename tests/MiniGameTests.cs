/*
 * Checks mini-games, draggable interaction objects, trigger volumes and a ferry scene in the
 * Playroom by running command scripts through Game.Run. Each test starts from Toybox or Workbench,
 * which enter the scene. It then uses new/add/set lines to create objects, attach components and
 * set their fields, and finally plays input and captures screens. Shared setups such as Lamps,
 * Picture, Morse and KnobAndRail go in first, so a test can override one of their fields by
 * setting it again after them. Assertions read state lines, texts, sounds, the Result: lines in
 * the output, and object positions through Game.Point.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // Mini-games, dynamic interaction objects, trigger volumes and the ferry test in the Playroom's Toybox and
    // Workbench; the components a scene would hold are put on its placeholders with the host's new/add/set lines
    public class MiniGameTests
    {
        /// <summary>
        /// Append and ToArray build a new array, so the array Game.Enter returns is left as it is.
        /// Both arrays are built once and shared by every test.
        /// </summary>
        static readonly string[] Toybox = Game.Enter("PlayroomButton").Append("clickon ToyboxButton").Append("frames 150").ToArray();
        static readonly string[] Workbench = Game.Enter("PlayroomButton").Append("clickon WorkbenchButton").Append("frames 150").ToArray();

        // two lamps: switching the first one on switches the second one off
        static readonly string[] Lamps =
        {
            "new Lamp1 -1 2 9", "add Lamp1 BoxCollider", "set Lamp1 Transform.tag IObject_Close", "add Lamp1 CrossRelatedObject",
            "set Lamp1 CrossRelatedObject.state Wrong", "set Lamp1 CrossRelatedObject.crossEffectWhen ToRight",
            "set Lamp1 CrossRelatedObject.effectedObjects[0]._effect ToWrong",
            "new Lamp2 1 2 9", "add Lamp2 BoxCollider", "set Lamp2 Transform.tag IObject_Close", "add Lamp2 CrossRelatedObject",
            "set Lamp2 CrossRelatedObject.index 1", "set Lamp1 CrossRelatedObject.effectedObjects[0]._object Lamp2",
            "add CrossGame CrossRelationGame", "set CrossGame CrossRelationGame.possibleObjects Lamp1,Lamp2",
            "set CrossGame CrossRelationGame.objectLayers -1", "set CrossGame CrossRelationGame.selectionLayer 21",
            "set CrossGame CrossRelationGame.abortInput true"
        };

        [Fact]
        public void AMiniGameIsPlayedToSuccessThroughThePlayerLoop()
        {
            // Clicking Lamp1 first and then Lamp2 is the order this setup solves. The next test
            // takes the reversed order as its failing case.
            string output = Game.Run(Toybox, Lamps, "clickon CrossButton", "frames 5", "screen",
                "clickon Lamp1", "frames 5", "clickon Lamp2", "frames 30", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: MiniGame", screens[0]);
            Assert.Contains("Alle Lampen brennen!", screens[1]);
            // "overall Normal" next to the success text shows the game state went back after the
            // win.
            Assert.Contains("overall Normal", screens[1]);
        }

        [Fact]
        public void AToggleThatLeavesALampWrongSolvesNothingAndTheAbortInputLeavesTheGame()
        {
            // the abort input is direct control's: the Action button switches to the gamepad, its Look button aborts
            string output = Game.Run(Toybox, Lamps, "clickon CrossButton", "frames 5",
                "clickon Lamp2", "frames 5", "clickon Lamp1", "frames 30", "screen", "button Action", "button Look", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: MiniGame", screens[0]);
            // The state after the Look press is Normal both locally and overall, so the abort left
            // the mini-game without solving it.
            Assert.Contains("state: Normal (overall Normal)", screens[1]);
            Assert.DoesNotContain("Alle Lampen brennen!", output);
        }

        [Fact]
        public void WithTheGamepadTheStickChoosesTheLampsAndNoCursorShows()
        {
            // a cursor picture for the aim cross; the Action button switches to the gamepad, which chooses the first object
            // in the player's view (the CrossButton, put where the Crow stands) and starts the game with its Action button
            string output = Game.Run(Toybox, Lamps, "new Cursor 0.5 0.5 0", "add Cursor GUITexture", "set Cursor GUITexture.pixelInset -16 -16 32 32",
                "set VirtualMouse VirtualMouse.cursorTexture Cursor", "set VirtualMouse VirtualMouse.cursors[0].name Cross",
                "set VirtualMouse VirtualMouse.cursors[0].texture Images/Interface/LookAt", "set Crow Transform.position -3 1 12",
                "set CrossButton Transform.position 3 1 12", "button Action", "frames 5", "button Action", "frames 5", "screen",
                "axis HorizontalGamePad 1", "frames 3", "axis HorizontalGamePad 0", "frames 30", "button Action", "frames 5",
                "axis HorizontalGamePad 1", "frames 3", "axis HorizontalGamePad 0", "frames 30", "button Action", "frames 30", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: MiniGame", screens[0]);
            // The capture has no Cursor under gamepad control, though the aim-cross picture was
            // set up above.
            Assert.DoesNotContain("Cursor", screens[0]);
            Assert.Contains("Alle Lampen brennen!", screens[1]);
        }

        [Fact]
        public void TheControllerPanelRunsItsConfirmScriptAndIsLeftByItsAbortInput()
        {
            // a controller game (direct control only): after the click on its button the Action button switches to the gamepad
            string output = Game.Run(Toybox, "new PanelScreen 0.5 0.5 0", "add PanelScreen GUITexture", "set PanelScreen GUITexture.texture Images/Minigames/Panel",
                "set PanelScreen GameObject.active false", "add PanelGame SimpleControllerMiniGame", "set PanelGame SimpleControllerMiniGame.display PanelScreen",
                "set PanelGame SimpleControllerMiniGame.abortInput true", "screen",
                "clickon PanelButton", "button Action", "frames 10", "screen", "button Action", "frames 10", "screen", "frames 200",
                "clickon PanelButton", "button Action", "frames 10", "button Look", "frames 10", "screen");
            // Screen 0 comes before any click, and the display starts inactive. Screen 1 shows it
            // while the game runs. Screen 2 follows the second Action press. Screen 3 follows the
            // restart and the Look press.
            string[] screens = Game.Screens(output);
            Assert.DoesNotContain("PanelScreen", screens[0]);
            Assert.Contains("state: MiniGame", screens[1]);
            Assert.Contains("picture PanelScreen: Panel", screens[1]);
            Assert.Contains("Geschafft!", screens[2]);
            Assert.DoesNotContain("PanelScreen", screens[2]);
            Assert.Contains("Abgebrochen.", screens[3]);
            Assert.DoesNotContain("PanelScreen", screens[3]);
        }

        [Fact]
        public void TheLedgeMovesThePlayerAlongItsAxisUpToItsStopCollider()
        {
            // SlideStop at x 1.5 carries the collider given as stopCollider. D is held from the
            // first capture through the second.
            string output = Game.Run(Toybox, "new SlideDummy 0 0 6", "new SlideStop 1.5 0 6", "add SlideStop BoxCollider",
                "add SlideGame DirectConstraintMovement", "set SlideGame DirectConstraintMovement.dummy SlideDummy",
                "set SlideGame DirectConstraintMovement.inputRight true", "set SlideGame DirectConstraintMovement.stopCollider SlideStop",
                "set SlideGame DirectConstraintMovement.moveSound Sounds/Atmos/Push",
                "clickon SlideButton", "frames 5", "hold D", "frames 50", "screen", "frames 150", "screen", "release D", "clickon SlideButton", "frames 20", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: MiniGame", screens[0]);
            // The player reaches x 0.51 in the first 50 frames but only 0.91 after 150 more, so
            // the movement has stopped short of the stop object's x 1.5.
            Assert.Contains("player 1 at (0.51, 0, 6)", screens[0]);
            Assert.Contains("sound Push on SoundObject (loop)", screens[0]);
            Assert.Contains("player 1 at (0.91, 0, 6)", screens[1]);
            // After D is released, clicking the button again ends the game with the success text
            // and the normal overall state.
            Assert.Contains("Geschafft!", screens[2]);
            Assert.Contains("overall Normal", screens[2]);
        }

        /// <summary>
        /// Places WipeGame as a 3 by 3 unit picture at x 0, y 3, z 12 that shows its own dirt
        /// texture. The file Picture.my that the test looks for carries the name set as game_tag.
        /// </summary>
        static readonly string[] Picture =
        {
            "set WipeGame Transform.position 0 3 12", "set WipeGame Transform.localScale 3 3 0.1", "add WipeGame WipeMiniGame",
            "set WipeGame WipeMiniGame.texture0 Images/Minigames/Dirt", "set WipeGame WipeMiniGame.game_tag Picture",
            "set WipeGame WipeMiniGame.display WipeGame", "set WipeGame WipeMiniGame.eraser.width 10", "set WipeGame WipeMiniGame.eraser.sharpness 1"
        };

        [Fact]
        public void TheWipedPictureIsSavedInTheDataFolderAndLoadedBack()
        {
            Game.InFolder(data =>
            {
                // Four horizontal strokes from x 490 to 790, 78 pixels apart, are split over two
                // visits: two before leaving through the door and two after coming back.
                string output = Game.RunIn(data, Toybox, Picture, "clickon WipeButton", "frames 5",
                    "drag 490 388 790 388 20", "drag 490 466 790 466 20", "frames 5", "screen",
                    "clickon PlayroomDoor", "frames 150", "clickon ToyboxButton", "frames 150", "clickon WipeButton", "frames 5",
                    "drag 490 544 790 544 20", "drag 490 622 790 622 20", "frames 5", "screen");
                string[] screens = Game.Screens(output);
                // The first two strokes alone leave the picture dirty.
                Assert.DoesNotContain("sauber", screens[0]);
                Assert.Contains("Das Bild ist wieder sauber.", screens[1]);
                // The check runs inside InFolder, so data is the folder that RunIn was given.
                Assert.True(File.Exists(Path.Combine(data, "SampleGame", "SaveGames", "Temp", "Picture.my")));
            });
            // the last two strokes alone do not clean a fresh picture
            string fresh = Game.Run(Toybox, Picture, "clickon WipeButton", "frames 5",
                "drag 490 544 790 544 20", "drag 490 622 790 622 20", "frames 5", "screen");
            // Without the saved state, the same last two strokes leave the picture dirty. So the
            // clean result above needed the first two strokes to be loaded back.
            Assert.DoesNotContain("sauber", fresh);
        }

        [Fact]
        public void APressHeldStillWipesUnderThePointer()
        {
            // a wide eraser pressed in the middle of the picture for 40 frames without moving
            string output = Game.Run(Toybox, Picture, "set WipeGame WipeMiniGame.eraser.width 30", "clickon WipeButton", "frames 5",
                "drag 640 505 640 505 40", "frames 5", "screen");
            // A drag from a point to itself over 40 steps keeps the button down without moving.
            // With the eraser widened from 10 to 30, that alone cleans the picture.
            Assert.Contains("Das Bild ist wieder sauber.", Game.LastScreen(output));
        }

        /// <summary>
        /// HeroBoard, given as heroPrefab, holds the layer sprite, the mask collider and the press
        /// line as children. The blink and life objects are handed to LikeAHeroScr, and
        /// acceptedFails 2 is the default that a test may set again.
        /// </summary>
        static readonly string[] Morse =
        {
            "new HeroBoard 0 0 20", "new morse_layer 0 0 20", "set morse_layer Transform.parent HeroBoard", "add morse_layer SpriteRenderer",
            "set morse_layer SpriteRenderer.sprite Images/Minigames/MorseLayer", "new morsermask 2 0 20", "set morsermask Transform.parent HeroBoard",
            "add morsermask BoxCollider", "new pressLine -1 0 20", "set pressLine Transform.parent HeroBoard", "add pressLine SpriteRenderer",
            "set pressLine SpriteRenderer.sprite Images/Minigames/PressLine", "new BlinkTrue", "add BlinkTrue SpriteRenderer",
            "new BlinkFalse", "add BlinkFalse SpriteRenderer", "new Life", "new NoLife", "add Hero GUITexture", "add Hero LikeAHeroScr",
            "set Hero LikeAHeroScr.morseCode Minigames/Morse", "set Hero LikeAHeroScr.heroPrefab HeroBoard", "set Hero LikeAHeroScr.blinkTrue BlinkTrue",
            "set Hero LikeAHeroScr.blinkFalse BlinkFalse", "set Hero LikeAHeroScr.liveDisplay Life", "set Hero LikeAHeroScr.noLiveDisplay NoLife",
            "set Hero LikeAHeroScr.activeCam normal", "set Hero LikeAHeroScr.acceptedFails 2"
        };

        [Fact]
        public void TheMorseGameFromItsTextAssetIsWonInRhythmAndLostWithout()
        {
            // the text asset "0,1" ends with a newline: a dot and a dash reach the press line after about 2 s and 2.3 s
            string output = Game.Run(Toybox, Morse, "clickon HeroButton", "frames 95", "hold 1", "frames 4", "release 1",
                "frames 10", "hold 1", "frames 12", "release 1", "frames 20", "screen");
            // Two timed presses of key 1 give two hits and no fails.
            Assert.Contains("Geschafft!", Game.Screens(output)[0]);
            Assert.Contains("Gewonnen mit 2 Treffern und 0 Fehlern", output);
            // With no key pressed for 140 frames, the notes pass the press line unhit.
            string lost = Game.Run(Toybox, Morse, "clickon HeroButton", "frames 140", "screen");
            Assert.Contains("Daneben!", Game.Screens(lost)[0]);
            // two lanes of a dot each ("0" twice), both missed in the same frame with one life left
            string both = Game.Run(Toybox, Morse, "set Hero LikeAHeroScr.morseCode Minigames/Morse2", "set Hero LikeAHeroScr.acceptedFails 1",
                "clickon HeroButton", "frames 140", "screen");
            // With acceptedFails 1, the two misses in the same frame lose the game, and the end
            // line counts both fails.
            Assert.Contains("Daneben!", Game.Screens(both)[0]);
            Assert.Contains("Verloren mit 0 Treffern und 2 Fehlern", both);
        }

        /// <summary>
        /// Knob and Rail are tagged DIO and get the scripted interaction component. The knob's
        /// limits are -10 to -2 and the rail's are -10 to -1.8. The knob's action value -2.6 lies
        /// inside its range. interferences[0].obj2 1 points at Rail, the second entry in objects.
        /// </summary>
        static readonly string[] KnobAndRail =
        {
            "set Knob Transform.tag DIO", "add Knob DynamicInteraction_ScriptObject", "set Knob DynamicInteraction_ScriptObject.objectMass 0.016",
            "set Knob DynamicInteraction_ScriptObject.xAxisDirection Right", "set Knob DynamicInteraction_ScriptObject.motionLimitMin -10",
            "set Knob DynamicInteraction_ScriptObject.motionLimitMax -2", "set Knob DynamicInteraction_ScriptObject.maxActionValue -2.6",
            "set Rail Transform.tag DIO", "add Rail DynamicInteraction_ScriptObject", "set Rail DynamicInteraction_ScriptObject.motionLimitMin -10",
            "set Rail DynamicInteraction_ScriptObject.motionLimitMax -1.8", "add Rail DynInteractionInterference",
            "set Rail DynInteractionInterference.objects Knob,Rail", "set Rail DynInteractionInterference.interferences[0].obj2 1"
        };

        // a dial turned by the mouse around its centre
        static string[] Dial(string name, string type) => new[] { "set " + name + " Transform.tag DIO", "add " + name + " " + type,
            "set " + name + " " + type + ".objectType Screw", "set " + name + " " + type + ".interactiveAxis Z",
            "set " + name + " " + type + ".freeRotation true", "set " + name + " " + type + ".minActionDistance 0.05" };

        [Fact]
        public void ADioDraggedPastItsValueRunsItsScriptAndKeepsItsValueWhenTheSceneIsLoadedAgain()
        {
            // mouseon Knob hovers the knob and the move to 640 650 leaves it. The drag from x 172
            // to 422 carries it right. The click at 640 650 and the trip through the door reload
            // the scene.
            string output = Game.Run(Workbench, KnobAndRail, "clickon CloseUpButton", "frames 5", "mouseon Knob", "frames 2", "screen",
                "mouse 640 650", "frames 2", "screen", "drag 172 297 422 297 25", "frames 5", "screen", "frames 100", "click 640 650", "frames 5",
                "clickon WorkbenchDoor", "frames 150", "clickon WorkbenchButton", "frames 150", "screen");
            string[] screens = Game.Screens(output);
            // the cursor highlights the knob, and the highlight goes with the cursor
            Assert.Contains("Knob (highlighted) at (172.35, 297.65)", screens[0]);
            // The second capture lists the knob without the highlight, since the cursor has moved
            // off it.
            Assert.Contains("object 201 Knob at (172.35, 297.65)", screens[1]);
            // dragged past its action value it runs its script; the coupled rail follows it up to its limit (x -1.8, seen at 452.8)
            Assert.Contains("Es klickt.", screens[2]);
            // Game.Point is read as the named object's screen x and y. The rail's upper bound
            // 452.8 is its limit x -1.8 on screen.
            float knob = Game.Point(screens[2], "Knob")[0], rail = Game.Point(screens[2], "Rail")[0];
            Assert.InRange(knob, 360f, 390f);
            Assert.InRange(rail, 440f, 452.8f);
            // loaded again, both stand at their kept values (whole units): the knob two right of its place, the rail one
            Assert.Contains("object 201 Knob at (380.19, 297.65)", screens[3]);
            Assert.Contains("object 202 Rail at (432.15, 297.65)", screens[3]);
        }

        [Fact]
        public void ACouplingBothWaysMovesTheFirstObjectBackWithItsDirectionAndFactor()
        {
            // The rail gets the knob's mass and axis so it can be dragged itself. Its interference
            // is made two-way, inverse, with factor 2.
            string output = Game.Run(Workbench, KnobAndRail, "set Rail DynamicInteraction_ScriptObject.objectMass 0.016",
                "set Rail DynamicInteraction_ScriptObject.xAxisDirection Right", "set Rail DynInteractionInterference.interferences[0].bothWays true",
                "set Rail DynInteractionInterference.interferences[0].inverse true", "set Rail DynInteractionInterference.interferences[0].factor 2",
                "clickon CloseUpButton", "frames 5", "drag 328 297 228 297 10", "frames 5", "screen");
            // the knob moves the rail twice as far the other way, so the rail dragged left by 91.34 moves the knob right by half of that
            string screen = Game.Screens(output)[0];
            // The rail starts near 328.23 and is dragged left to 236.89, a move of 91.34. The knob
            // goes from 172.35 by half of that to 218.02. Exact equality works because both sides
            // come from two-decimal values.
            Assert.Equal(236.89f, Game.Point(screen, "Rail")[0]);
            Assert.Equal(218.02f, Game.Point(screen, "Knob")[0]);
        }

        [Fact]
        public void AParentedDioIsDraggedWhereTheMouseTakesItAndMovesItsParentToItsValueWhenTheSceneIsLoadedAgain()
        {
            // Parented to Holder and given a Rigidbody, the knob is dragged 100 pixels from x 172
            // and shows at 263.68, still highlighted.
            string output = Game.Run(Workbench, KnobAndRail, "new Holder 1 0 6", "set Knob Transform.parent Holder", "add Knob Rigidbody",
                "clickon CloseUpButton", "frames 5", "drag 172 297 272 297 10", "frames 5", "screen");
            Assert.Contains("object 201 Knob (highlighted) at (263.68, 297.65)", Game.Screens(output)[0]);

            // the knob moves its holder, the dial turns its pivot (the dial's collider, half a unit right of it, shows the turn)
            output = Game.Run(Workbench, KnobAndRail, "new Holder 0 0 6", "set Knob Transform.parent Holder",
                "set Knob DynamicInteraction_ScriptObject.influenceParentObject true", "new Pivot 1.5 1 12", "set Pivot Transform.localEulerAngles 0 0 30",
                "set Dial1 Transform.parent Pivot", "set Dial1 BoxCollider.center 0.5 0 0", Dial("Dial1", "DynamicInteraction_ScriptObject"),
                "set Dial1 DynamicInteraction_ScriptObject.influenceParentObject true", "clickon CloseUpButton", "frames 5", "drag 172 297 272 297 10", "frames 5",
                "click 640 650", "frames 5", "drag 841 252 841 342 40", "frames 5", "screen", "click 640 650", "frames 5",
                "clickon WorkbenchDoor", "frames 150", "clickon WorkbenchButton", "frames 150", "screen");
            string[] screens = Game.Screens(output);
            // loaded again: the knob one unit right of its place, the dial turned by its whole degrees
            Assert.Contains("object 201 Knob at (276.27, 297.65)", screens[1]);
            Assert.InRange(Game.Point(screens[1], "Dial1")[0], Game.Point(screens[0], "Dial1")[0] - 1f, Game.Point(screens[0], "Dial1")[0] + 1f);
            Assert.InRange(Game.Point(screens[1], "Dial1")[1], Game.Point(screens[0], "Dial1")[1] - 1f, Game.Point(screens[0], "Dial1")[1] + 1f);
        }

        [Fact]
        public void ATurnedDialTurnsTheCoupledDialByItsFactorAlsoPastZero()
        {
            // Dial1 drives Dial2 through the interference with factor 0.5. The three vertical
            // 90-pixel drags at x 841 go down first, then up from the lower point twice.
            string output = Game.Run(Workbench, Dial("Dial1", "DynamicInteraction_Object"), Dial("Dial2", "DynamicInteraction_ScriptObject"),
                "add Dial1 DynInteractionInterference", "set Dial1 DynInteractionInterference.objects Dial1,Dial2",
                "set Dial1 DynInteractionInterference.interferences[0].obj2 1", "set Dial1 DynInteractionInterference.interferences[0].factor 0.5",
                "clickon CloseUpButton", "frames 5", "drag 841 252 841 342 40", "frames 5", "drag 841 342 841 252 40", "frames 5", "drag 841 342 841 252 40", "frames 5");
            // a quarter turn, back, and a quarter turn the other way: the coupled dial (its result when the mouse lets go) at 45, 0 and -45
            float[] results = output.Split('\n').Where(l => l.StartsWith("Result:")).Select(l => float.Parse(l.Substring(7), CultureInfo.InvariantCulture)).ToArray();
            // A quarter turn of 90 degrees times 0.5 gives 45. The third result, -45, is expected
            // as a value near 315, hence the range 310 to 316; results[1] is not checked.
            Assert.InRange(results[0], 40f, 46f);
            Assert.InRange(results[2], 310f, 316f);
        }

        [Fact]
        public void TheFrequencyPuzzleIsSolvedWithThreeDials()
        {
            // Dial3's raster fields snap 0–90 to 45, 90–180 to 135, 180–270 to 225 and 270–360 to
            // 315. The lamps list repeats the one Lamp object nine times.
            string[] setup = Dial("Dial1", "DynamicInteraction_Object").Concat(Dial("Dial2", "DynamicInteraction_Object"))
                .Concat(Dial("Dial3", "DynamicInteraction_ScriptObject")).Concat(new[] {
                "add Dial3 DynamicInteraction_Rasterization", "set Dial3 DynamicInteraction_Rasterization.rasterFields 0 90 45,90 180 135,180 270 225,270 360 315",
                "new Wave0", "add Wave0 MeshRenderer", "new Wave1", "add Wave1 MeshRenderer", "new Wave2", "add Wave2 MeshRenderer", "new Wave3", "add Wave3 MeshRenderer",
                "new Lamp", "add Lamp MeshRenderer", "add Radio frequencyGame", "set Radio frequencyGame.frequences Wave0,Wave1,Wave2,Wave3",
                "set Radio frequencyGame.lamps Lamp,Lamp,Lamp,Lamp,Lamp,Lamp,Lamp,Lamp,Lamp", "set Radio frequencyGame.finalFrequency 1",
                "set Radio frequencyGame.finalHorizontal 180", "set Radio frequencyGame.finalVertical 60", "set Radio frequencyGame.degreeDifference 20",
                "add Radio frequencyConnect", "set Radio frequencyConnect.button01 Dial1", "set Radio frequencyConnect.button02 Dial2",
                "set Radio frequencyConnect.button03 Dial3", "set Radio frequencyConnect.gameScript Radio" }).ToArray();
            // a quarter turn on the first dial, a sixth on the second; the third snaps to 45 and then to 135 (frequency 1)
            string output = Game.Run(Workbench, setup, "clickon CloseUpButton", "frames 5",
                "drag 841 252 841 342 40", "frames 5", "drag 997 271 997 323 40", "frames 5", "drag 1153 252 1153 342 40", "frames 5", "screen",
                "drag 1153 252 1153 342 40", "frames 20", "screen");
            string[] screens = Game.Screens(output);
            Assert.DoesNotContain("Sender", screens[0]);
            // The first drag on the third dial prints 45 with no Sender text. The second moves it
            // on to 135 before the clear-voice text shows.
            Assert.Contains("Result:45", output);
            Assert.Contains("Result:135", output);
            Assert.Contains("Ein Sender, die Stimme ist klar.", screens[1]);
        }

        [Fact]
        public void ThePlayerWalkingIntoATriggerStartsItsAction()
        {
            // Trap is moved to z 6.8 and given a 2 by 2 by 0.5 box. Holding W for 45 frames walks
            // the player into it.
            string trap = Game.Run(Workbench, "set Trap Transform.position 0 1 6.8", "set Trap BoxCollider.size 2 2 0.5", "add Trap DirectMovementTrigger",
                "frames 2", "screen", "hold W", "frames 45", "release W", "frames 5", "screen");
            string[] screens = Game.Screens(trap);
            Assert.Contains("object 199 Trap", screens[0]);
            Assert.Contains("Es klickt.", screens[1]);
            // After firing, Trap is no longer listed in the capture.
            Assert.DoesNotContain("Trap", screens[1]);

            // a trap for another game state: walking in does not spend it, and it works once its state is the game's
            string early = Game.Run(Workbench, "set Trap Transform.position 0 1 6.8", "set Trap BoxCollider.size 2 2 0.5", "add Trap DirectMovementTrigger",
                "set Trap DirectMovementTrigger.activeInGameState Push", "frames 2", "hold W", "frames 45", "release W", "frames 5", "screen",
                "set Trap DirectMovementTrigger.activeInGameState Normal", "hold S", "frames 60", "release S", "hold W", "frames 60", "release W", "frames 5", "screen");
            // The first capture follows the walk-in under the Push state: the trap is still listed
            // and has no click text. Once its state is set to Normal, holding S backs out and
            // holding W walks in again.
            screens = Game.Screens(early);
            Assert.Contains("object 199 Trap", screens[0]);
            Assert.DoesNotContain("klickt", screens[0]);
            Assert.Contains("Es klickt.", screens[1]);

            // The balance zone is a trigger box at the trap's place, with the Beam as its balance
            // object and BalanceCam as its camera handler.
            string balance = Game.Run(Workbench, "set Beam Transform.position 0 0.5 9", "new BalanceCam 0 2 4", "new BalanceZone 0 1 6.8",
                "add BalanceZone BoxCollider", "set BalanceZone BoxCollider.size 2 2 0.5", "set BalanceZone BoxCollider.isTrigger true",
                "add BalanceZone BalanceTrigger", "set BalanceZone BalanceTrigger.BalanceObj Beam", "set BalanceZone BalanceTrigger.CameraHandler BalanceCam",
                "hold W", "frames 45", "release W", "frames 5", "screen");
            // Both the local and the overall state must read Balance after walking in.
            Assert.Contains("state: Balance (overall Balance)", Game.Screens(balance)[0]);

            // The guard gets a NavMeshAgent, Animator, CharacterController and the four behaviour
            // components that CharacterBehavior_v2 is pointed at. The Alarm box at z 6.8 carries
            // the DistractionTrigger, with AlarmPoint as its way point.
            string alarm = Game.Run(Workbench, "set Guard Transform.position 3 0 9", "new GuardRoot 3 0 9", "set GuardRoot Transform.parent Guard",
                "add Guard NavMeshAgent", "add Guard Animator", "add Guard CharacterController", "add Guard WalkingBehavior", "add Guard InteractionBehavior",
                "add Guard GesticBehavior", "add Guard FacialBehavior", "add Guard CharacterBehavior_v2", "set Guard CharacterBehavior_v2.skeletonRoot GuardRoot",
                "set Guard CharacterBehavior_v2.walkingBeh Guard", "set Guard CharacterBehavior_v2.interactBeh Guard", "set Guard CharacterBehavior_v2.gesticBeh Guard",
                "set Guard CharacterBehavior_v2.facialBeh Guard", "new AlarmPoint", "new Alarm 0 1 6.8", "add Alarm BoxCollider", "set Alarm BoxCollider.size 2 2 0.5",
                "add Alarm DistractionTrigger", "set Alarm DistractionTrigger.influencedCharacters Guard", "set Alarm DistractionTrigger.wayPointToCreate AlarmPoint",
                "frames 30", "screen", "hold W", "frames 45", "release W", "frames 30", "screen");
            screens = Game.Screens(alarm);
            // the guard, sent to where the player stepped in, walks towards the camera
            Assert.Contains("object 209 Guard at (1263.54, 27.45)", screens[0]);
            // The guard starts at screen y 27.45, 30 frames in. A y below 0 after the walk-in is
            // the sign that it moved.
            Assert.True(Game.Point(screens[1], "Guard")[1] < 0f);
        }

        [Fact]
        public void TheFerryBoardsMovesToTheTargetAndWins()
        {
            // Ferry, Dock and Target stand at z 10, with the four arrows further back at z 16.
            // Main gets the arrows, player 1, and Ferry and Dock as its panel and target panel
            // before Interface is added.
            string output = Game.Run(Workbench, "new Ferry -2 0 10", "new Dock 4 0 10", "new Target 3 0 10", "add Target BoxCollider",
                "new ArrowForward -3.5 2 16", "new ArrowBack -2.5 2 16", "new ArrowLeft -1.5 2 16", "new ArrowRight -0.5 2 16",
                "add ArrowForward BoxCollider", "add ArrowBack BoxCollider", "add ArrowLeft BoxCollider", "add ArrowRight BoxCollider",
                "add ArrowForward MeshRenderer", "add ArrowBack MeshRenderer", "add ArrowLeft MeshRenderer", "add ArrowRight MeshRenderer",
                "add Ferry Main", "set Ferry Main.arrowForward ArrowForward", "set Ferry Main.arrowBack ArrowBack", "set Ferry Main.arrowLeft ArrowLeft",
                "set Ferry Main.arrowRight ArrowRight", "set Ferry Main.player 1", "set Ferry Main.panel Ferry", "set Ferry Main.targetPanel Dock",
                "add Ferry Interface", "frames 2", "screen",
                // a click in point-and-click also walks the player: each click comes in direct control, which the click leaves again
                "button Action", "click 70 670", "frames 60", "screen", "button Action", "click 70 610", "frames 2", "button Action", "clickon ArrowRight",
                "frames 60", "screen", "button Action", "click 70 640", "frames 2", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("gui Box: \"Pokemon Test\"", screens[0]);
            // The first capture, before any input, holds the GUI box and its Start button.
            Assert.Contains("gui Button: \"Start\"", screens[0]);
            // boarded: the player stands on the ferry
            Assert.Contains("player 1 at (-2, 1.2, 10)", screens[1]);
            // the ferry took the player to the target: "win", and the player steps onto the dock
            Assert.Contains("\nwin\n", output);
            Assert.Contains("player 1 at (4, 1.2, 10)", screens[2]);
            // loaded from the player prefs saved on board
            Assert.Contains("player 1 at (-2, 1.2, 10)", screens[3]);
        }
    }
}
