/*
 * Drives the inventory bar through scripted input and checks the text screens the game captures.
 * Each test starts with Workshop, which enters the scene, and usually adds BarOpen, which collects
 * the toolbox items and opens the bar. It then appends mouse, drag, click, key or gamepad commands
 * and "screen" captures. Game.Screens splits the output so that each capture is indexed in the
 * order of its "screen" command. Assertions match picture, text, sound and state lines, with icon
 * positions in screen pixels.
 */
using Xunit;

namespace Tests
{
    // The inventory in the Workshop (rows 60-81): the toolbox gives a battery and a flashlight, the workbench a
    // screw; battery + flashlight make the shining flashlight, which lights the cupboard
    public class InventoryTests
    {
        /// <summary>
        /// This is the shared first part of every test here, so all later commands run in the scene
        /// it enters.
        /// </summary>
        static readonly string[] Workshop = Game.Enter("WorkshopButton");
        // in the Workshop: the toolbox's two items, the point-and-click inventory bar open at the top
        static readonly string[] BarOpen = { "clickon Toolbox", "frames 200", "mouse 640 700", "clickon InventarButton", "frames 2" };

        [Fact]
        public void ACombinationRunsThroughThePlayerLoopAndItsItemReplacesThePair()
        {
            // The drag starts on the Battery icon at x 640 and ends on the Flashlight at x 742.
            // The five frames let the result appear before the second capture.
            string output = Game.Run(Workshop, BarOpen, "screen", "drag 640 648 742 648", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            // The two icons sit 102.4 pixels apart, at 640 and 742.4. The combined item takes the
            // first slot at 640.
            Assert.Contains("picture IconPanel(Clone): Battery at (640, 648)", screens[0]);
            Assert.Contains("picture IconPanel(Clone): Flashlight at (742.4, 648)", screens[0]);
            Assert.Contains("Die Taschenlampe leuchtet jetzt.", screens[1]);
            Assert.Contains("picture IconPanel(Clone): FlashlightOn at (640, 648)", screens[1]);
            Assert.DoesNotContain("IconPanel(Clone): Battery", screens[1]);
            // The trailing space keeps this check from matching FlashlightOn, so it fails only if
            // the plain Flashlight icon remains.
            Assert.DoesNotContain("IconPanel(Clone): Flashlight ", screens[1]);
            // the new item pops up with its sound
            Assert.Contains("picture AddPlane: FlashlightOn", screens[1]);
            Assert.Contains("sound InvAdd", screens[1]);
        }

        [Fact]
        public void TheBarClosesWhenTheMouseLeavesIt()
        {
            // Moving the mouse up to y 300, away from the icon row at y 648, is the only step
            // between the two captures.
            string output = Game.Run(Workshop, BarOpen, "screen", "mouse 640 300", "frames 2", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Inventar", screens[0]);
            Assert.Contains("state: Normal", screens[1]);
            Assert.DoesNotContain("IconPanel", screens[1]);
        }

        // the mouse over an item and off it again, with no button held, carries nothing away
        [Fact]
        public void TheMouseMovingOverAnItemStartsNoDrag()
        {
            // x 691 lies between the battery at 640 and the flashlight at 742.4, so the mouse
            // leaves the icon with no button held, and the flashlight must still be in its slot.
            string output = Game.Run(Workshop, BarOpen, "mouse 742 648", "frames 2", "mouse 691 640", "frames 2", "screen");
            Assert.Contains("picture IconPanel(Clone): Flashlight at (742.4, 648)", Game.LastScreen(output));
        }

        [Fact]
        public void AWrongPairPlaysTheFailSoundAndChangesNothing()
        {
            // The workbench adds a Screw, so the bar holds three items: Battery 537.6, Flashlight
            // 640 and Screw 742.4, still 102.4 apart around the centre. The drag takes the screw
            // onto the battery.
            string output = Game.Run(Workshop, "clickon Toolbox", "frames 150",
                "clickon Workbench", "frames 250", "mouse 640 700", "clickon InventarButton", "frames 2",
                "drag 742 648 537 648", "frames 5", "screen");
            string screen = Game.LastScreen(output);
            Assert.Contains("sound Fail", screen);
            Assert.Contains("picture IconPanel(Clone): Battery at (537.6, 648)", screen);
            Assert.Contains("picture IconPanel(Clone): Flashlight at (640, 648)", screen);
            Assert.Contains("picture IconPanel(Clone): Screw at (742.4, 648)", screen);
            // No subtitle shows the failed pair produced no spoken line, only the sound.
            Assert.DoesNotContain("SubtitleText", screen);
        }

        [Fact]
        public void AnItemUsedOnASceneObjectWalksThereAndRunsTheObjectsCombination()
        {
            // After combining, the click at 640 takes up FlashlightOn and the mouse carries it to
            // y 200, out of the bar. The click on the Cupboard then uses it there.
            string output = Game.Run(Workshop, BarOpen, "drag 640 648 742 648", "frames 150", "click 640 648", "mouse 640 200", "frames 3", "screen",
                "clickon Cupboard", "frames 20", "screen", "frames 120", "screen");
            string[] screens = Game.Screens(output);
            // picked up and carried out of the bar, the item is in the hand in the scene
            Assert.Contains("state: Normal", screens[0]);
            Assert.Contains("picture IconPanel(Clone): FlashlightOn at (640, 200)", screens[0]);
            // The second capture, 20 frames after the click, catches the walk; the third catches
            // the arrival and the text that needs the light.
            Assert.Contains(" walking", screens[1]);
            Assert.Contains("player 1 at (1.41, 0, 6)", screens[2]);
            Assert.Contains("Im Licht siehst du einen Schlüssel im Schrank.", screens[2]);
            Assert.DoesNotContain("Es ist zu dunkel", output);
        }

        // the hovered item's tooltip; a right click looks at it; beside the icons it closes the bar (not the last item again)
        [Fact]
        public void ARightClickOnAnItemLooksAtItAndBesideTheIconsClosesTheBar()
        {
            // The 150 frames let the look text run out before the last part. The right click at
            // 691 falls between the icons at 640 and 742.4.
            string output = Game.Run(Workshop, BarOpen, "mouse 742 648", "frames 2", "screen", "rclick", "frames 5", "screen", "frames 150",
                "click 742 648", "click 691 640", "rclick 691 640", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("text TooltipText(Clone): \"Taschenlampe\"", screens[0]);
            Assert.Contains("Eine Taschenlampe ohne Batterie.", screens[1]);
            Assert.Contains("state: Normal", screens[2]);
            Assert.DoesNotContain("IconPanel", screens[2]);
            Assert.DoesNotContain("SubtitleText", screens[2]);
        }

        // the gamepad's Action button switches to it; the bar's action menu: Look, then Combine with an empty second slot and
        // with the second item
        [Fact]
        public void TheGamepadActionMenuLooksAndCombines()
        {
            // The stick is put back to 0 after each tilt, so every move is a separate step. The
            // three captures follow the Look step, Combine with an empty slot, and Combine with
            // the second item.
            string output = Game.Run(Workshop, "clickon Toolbox", "frames 200",
                "button Action", "frames 2", "button Inventar", "frames 2", "button Action", "frames 2",
                "axis HorizontalGamePad -1", "frames 3", "axis HorizontalGamePad 0", "frames 2", "button Action", "frames 5", "screen",
                "frames 150", "axis HorizontalGamePad 1", "frames 3", "axis HorizontalGamePad 0", "frames 2",
                "axis HorizontalGamePad 1", "frames 3", "axis HorizontalGamePad 0", "frames 2", "button Action", "frames 2",
                "button Action", "frames 2", "screen",
                "axis HorizontalGamePad 1", "frames 3", "axis HorizontalGamePad 0", "frames 2", "button Action", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("picture LookAtButton: LookAtSelected", screens[0]);
            Assert.Contains("Eine volle Batterie.", screens[0]);
            Assert.Contains("picture CombineButton: CombineSelected", screens[1]);
            // FreeSlot is the picture shown for the still empty second slot.
            Assert.Contains("picture IconPanel(Clone): FreeSlot", screens[1]);
            Assert.Contains("Die Taschenlampe leuchtet jetzt.", screens[2]);
            Assert.Contains("IconPanel(Clone): FlashlightOn", screens[2]);
        }

        [Fact]
        public void TheGridInventoryOpensUnderTouchControlWithTheSameItems()
        {
            // The B key comes before the bar is opened. The click at 458 576 hits the Flashlight
            // cell of the grid, and the click at y 200 lies outside it.
            string output = Game.Run(Workshop, "clickon Toolbox", "frames 200",
                "key B", "mouse 640 700", "clickon InventarButton", "frames 2", "screen", "click 458 576", "frames 5", "screen",
                "frames 150", "click 640 200", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Inventar", screens[0]);
            Assert.Contains("picture GridPanel(Clone): Battery", screens[0]);
            Assert.Contains("picture GridPanel(Clone): Flashlight at (458.11, 576)", screens[0]);
            // No IconPanel clone shows the grid took the bar's place rather than appearing beside
            // it.
            Assert.DoesNotContain("IconPanel(Clone)", screens[0]);
            Assert.Contains("Eine Taschenlampe ohne Batterie.", screens[1]);
            Assert.Contains("state: Normal", screens[2]);
            Assert.DoesNotContain("GridPanel(Clone)", screens[2]);
        }
    }
}
