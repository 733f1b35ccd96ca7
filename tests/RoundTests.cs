/*
 * Plays whole rounds of the two-player game through Play's typed input lines and checks the
 * scene's state afterwards. Each test boots a fresh scene with its own prefs file, picks
 * characters with action keys, and then moves, taps or holds keys for counted frames; sixty frames
 * pass about one second of game clock, as the countdown test shows. Some tests set director fields
 * such as gameTime or difficulty directly to reach late events quickly. Give puts items in hands
 * without a catch, so those checks do not wait on the line.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RoundTests
{
    /// <summary>
    /// Action n on the menu claims character n-1. Both players press action 3, so player 0 gets
    /// character 2 and its button hides. Player 1's identical pick is refused and the game stays in
    /// NoGame until action 4 gives player 1 character 3.
    /// </summary>
    [Fact]
    public void Menu_EachPlayerClaimsAFreeCharacterThenTheRoundStarts()
    {
        Start();
        Tap(0, 3);
        Tap(1, 3);
        Run("60");
        PanelMenu menu = GameManager.instance.menuDirector.panelMenu;
        Assert.False(menu.listButtons[2].activeSelf);
        Assert.Equal(GameDirector.GameState.NoGame, Director.gameState);

        Tap(1, 4);
        Run("60");
        Assert.Equal(GameDirector.GameState.Game, Director.gameState);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(new[] { 2, 3 }, new[] { P(0).idPlayerSelected, P(1).idPlayerSelected });
    }

    [Fact]
    public void Menu_Action5Quits()
    {
        Start();
        // Action 5 on the menu quits, which shows through Host.quit.
        Tap(1, 5);
        Run("60");
        Assert.True(Host.quit);
    }

    [Fact]
    public void RoundStart_PlayersAtSpawnFourOrdersNoPointsFullClock()
    {
        // Round(2, 4) claims characters 1 and 3, so the second player's animator is the spine3
        // clone; the players spawn four units either side of the origin.
        Round(2, 4);
        Assert.Equal("(-4.00, 0.00, 0.00) (4.00, 0.00, 0.00)", P(0).transform.position + " " + P(1).transform.position);
        Assert.Equal("spine3(Clone)", P(1).playerAnimator.animator.gameObject.name);
        PanelGame panel = Director.panelGame;
        Assert.All(Scene.orderZones, zone => Assert.True(zone.order));
        Assert.All(panel.gameNames, name => Assert.Contains(name.text, GameManager.instance.gameInfo.gameNames));
        Assert.Equal("0", panel.points.text);
        Assert.Equal("02:00", panel.time.text);
    }

    [Fact]
    public void Clock_CountsDownAlertsInTheLastTenSecondsAndEndsTheGame()
    {
        Round();
        // Starts from the last difficulty phase, which the quake test reaches only after its
        // second quake.
        Director.difficulty = GameDirector.Difficulty.PhaseHard;
        // A clock of 71 less one second of frames shows as 01:10; 10.5 drops to 9.5 and shows
        // 00:09, inside the last ten seconds where the alert appears.
        Director.gameTime = 71;
        Run("60");
        GameObject alert = Director.panelGame.endTurnAlert.gameObject;
        Assert.Equal("01:10", Director.panelGame.time.text);
        Assert.False(alert.activeSelf);

        Director.gameTime = 10.5f;
        Run("60");
        Assert.Equal("00:09", Director.panelGame.time.text);
        Assert.True(alert.activeSelf);

        // 600 frames run the rest of the clock out, and at GameOver the alert is hidden again.
        Run("600");
        Assert.Equal(GameDirector.GameState.GameOver, Director.gameState);
        Assert.False(alert.activeSelf);
    }

    [Fact]
    public void Move_TheStickMovesAndTurnsThePlayer()
    {
        Round();
        // Each frame moves 0.1 per held axis, so ten frames of left and up take player 0 from (-4,
        // 0) to (-5, 1). Facing left is a y rotation of 0 and facing right is 180.
        Run("10 A W");
        Assert.Equal("(-5.00, 1.00, 0.00)", P(0).transform.position.ToString());
        Assert.Equal(PlayerManager.Direction.Left, P(0).direction);
        Assert.Equal(0, P(0).transform.localEulerAngles.y);

        Run("10 D");
        Assert.Equal(PlayerManager.Direction.Right, P(0).direction);
        Assert.Equal(180, P(0).transform.localEulerAngles.y);
    }

    [Fact]
    public void Carry_FromTheLineToTheFloorAndBackToTheLineWhichEndsIt()
    {
        Round();
        // At y 3.2 the player can catch from the line, while the next test shows y 1 is too far.
        // Waiting until an item passes x = -4 lets the tap with action 1 catch it.
        Walk(0, -4, 3.2f);
        WaitForLineItemAt(-4);
        Tap(0);
        Item taken = P(0).itemTaked;
        Assert.Equal(PlayerManager.StatePlayer.WithItem, P(0).statePlayer);
        Assert.DoesNotContain(taken, OnLine());

        Walk(0, -4, 0);
        Tap(0);
        Assert.True(taken.onFloor);
        Assert.Contains(taken, Scene.listItemsOnFloor);
        Tap(0);
        Assert.Same(taken, P(0).itemTaked);
        Assert.DoesNotContain(taken, Scene.listItemsOnFloor);

        Walk(0, -4, 3.2f);
        // Tapping at the line hands the item back to it at y 5. Sixty frames later it has moved
        // right past -3.5, and within ten more seconds it is destroyed, which Unity's null
        // comparison detects.
        Tap(0);
        Assert.Equal(PlayerManager.StatePlayer.Normal, P(0).statePlayer);
        Assert.Equal(5, taken.transform.position.y);
        Run("60");
        Assert.True(taken.transform.position.x > -3.5f);
        Run("600");
        Assert.True(taken == null);
    }

    [Fact]
    public void Carry_NothingIsPickedUpOnceTheLineIsLeftOrTheOtherPlayerTookTheItem()
    {
        Round();
        Walk(0, -4, 3.2f);
        WaitForLineItemAt(-4);
        // Leaving the line after an item arrives means the tap catches nothing.
        Walk(0, -4, 1);
        Tap(0);
        Assert.Equal(PlayerManager.StatePlayer.Normal, P(0).statePlayer);

        Walk(0, -4, 0);
        // The tap at y 0 drops the given item on the floor, and player 1 walking to x -3.5 picks
        // it up from there.
        Item dropped = Give(0, Item.ItemType.DESIGN);
        Tap(0);
        Walk(1, -3.5f, 0);
        Tap(1);
        Assert.Same(dropped, P(1).itemTaked);
        Walk(1, 0, 0);
        // Once player 1 has walked off with the item, player 0's tap at the old spot finds nothing
        // and the player stays Normal.
        Tap(0);
        Assert.Same(dropped, P(1).itemTaked);
        Assert.Equal(PlayerManager.StatePlayer.Normal, P(0).statePlayer);
    }

    [Fact]
    public void Throw_TheOtherPlayerCatchesAndABorderRemovesIt()
    {
        Round();
        Item item = Give(0, Item.ItemType.DESIGN);
        // Action 2 throws; from the left spawn the item reaches player 1, who holds it within
        // sixty frames.
        Tap(0, 2);
        Run("60");
        Assert.Same(item, P(1).itemTaked);
        Assert.Equal(PlayerManager.StatePlayer.Normal, P(0).statePlayer);

        // One frame of L turns player 1 to face right, away from player 0, so the throw leaves by
        // the border, which destroys the item within two seconds.
        Run("1 L");
        Tap(1, 2);
        Run("120");
        Assert.True(item == null);
    }

    [Fact]
    public void Zones_HoldZoneAdvancesOnlyWhileHeldWaitZoneByItself()
    {
        Round();
        Item item = Give(0, Item.ItemType.CONCEPTS);
        Walk(0, -8, 2);
        // At (-8, 2) the tap places the concepts item in its zone. Two idle seconds leave its type
        // unchanged, because this zone only advances while action 1 is held.
        Tap(0);
        Zone concepts = ZoneOf(Item.ItemType.CONCEPTS);
        Assert.Same(item, concepts.item);
        Assert.Same(concepts.geoItem, item.transform.parent);
        Run("120");
        Assert.Equal(Item.ItemType.CONCEPTS, item.itemType);

        // 110 frames of holding turn it into FINAL_ART, still RAW with the concepts1 skin; a tap
        // then takes it out and empties the zone.
        Hold(0, 1, 110);
        Assert.Equal(Item.ItemType.FINAL_ART, item.itemType);
        Assert.Equal(Item.State.RAW, item.itemState);
        Assert.Equal("concepts1", Skin(item));
        Tap(0);
        Assert.Same(item, P(0).itemTaked);
        Assert.True(concepts.item == null);

        Walk(0, 8, 2);
        // The zone at (8, 2) advances by itself: 150 frames after placing, the item is COOCKED
        // with the concepts2 skin and can be picked up again.
        Tap(0);
        Run("150");
        Assert.Equal(Item.State.COOCKED, item.itemState);
        Assert.Equal("concepts2", Skin(item));
        Tap(0);
        Assert.Same(item, P(0).itemTaked);
    }

    [Fact]
    public void Zones_RefuseAnotherTypeAndTurnProgrammingIntoBugs()
    {
        Round();
        Item design = Give(0, Item.ItemType.DESIGN);
        // The zone at (-8, -1) takes programming items, so a design item is refused and stays in
        // hand.
        Walk(0, -8, -1);
        Tap(0);
        Assert.Same(design, P(0).itemTaked);
        Assert.True(ZoneOf(Item.ItemType.PROGRAMMING).item == null);

        // Action 2 throws the design away to free the hands for the programming item, which the
        // zone turns into BUGS within 150 frames.
        Tap(0, 2);
        Item item = Give(0, Item.ItemType.PROGRAMMING);
        Tap(0);
        Run("150");
        Assert.Equal(Item.ItemType.BUGS, item.itemType);
        Assert.Equal(Item.State.RAW, item.itemState);
        Assert.Equal("programming1", Skin(item));
    }

    [Fact]
    public void Orders_CookedDeliveriesTickOffAndAFullOrderScoresAndIsReplaced()
    {
        Round();
        OrderZone zone = Scene.orderZones[0];
        Order order = zone.order;
        // Keeps only the order's types that are not yet completed, in their order.
        var needed = order.itemOrder.types.Where((type, i) => !order.itemOrder.completed[i]).ToList();
        Walk(0, -6, -7.5f);
        Item raw = Give(0, needed[0]);
        // A raw item is refused at the order zone at (-6, -7.5), so player 0 still holds it.
        Tap(0);
        Assert.Same(raw, P(0).itemTaked);

        // Marking the held item COOCKED lets the loop deliver it as the first needed type, then
        // give and deliver each further cooked type; every delivery clears that type from
        // HasItemOrder.
        raw.itemState = Item.State.COOCKED;
        foreach (Item.ItemType type in needed)
        {
            if (type != needed[0]) Give(0, type, Item.State.COOCKED);
            Tap(0);
            Assert.False(order.HasItemOrder(type));
        }
        // scores is indexed by difficulty - 1. The expected total is score + lifetime / score +
        // score, rounded: a score of 10 and a lifetime of 30 give 10 + 3 + 10 = 23. The zone then
        // holds a new order.
        int score = Director.scores[order.difficulty - 1];
        Assert.Equal(Mathf.RoundToInt(score + order.lifetime / score + score).ToString(), Director.panelGame.points.text);
        Assert.True(zone.order && zone.order != order);
    }

    [Fact]
    public void Orders_AnExpiredOrderCostsPointsAndIsReplaced()
    {
        Round();
        OrderZone zone = Scene.orderZones[1];
        Order order = zone.order;
        // A lifetime of 0.1 runs out within 30 frames. The penalty is score * 0.2 + score * 0.5,
        // negated and rounded, so a score of 10 gives -7.
        order.lifetime = 0.1f;
        Run("30");
        int score = Director.scores[order.difficulty - 1];
        Assert.Equal(Mathf.RoundToInt(-(score * 0.2f + score * 0.5f)).ToString(), Director.panelGame.points.text);
        Assert.True(zone.order && zone.order != order);
    }

    [Fact]
    public void Quakes_StunMoveBackCutTheLineThenResume()
    {
        Round();
        Item thrown = Give(0, Item.ItemType.MUSIC);
        // Forty frames down put player 0 at y -4 for the throw, and ten frames up then move it to
        // y -3, so the later check shows the quake moving it back to y 0.
        Run("40 S");
        Tap(0, 2);
        Run("60");
        Assert.True(thrown.onFloor);
        Run("10 W");
        // Crossing 80 seconds starts the first quake: the Prelude state and a stunned player 0.
        Director.gameTime = 80.5f;
        Run("60");
        Assert.Equal(GameDirector.GameState.Prelude, Director.gameState);
        Assert.Equal(PlayerManager.StatePlayer.Stun, P(0).statePlayer);
        // Three seconds in, the floor item is gone, player 0 is back at y 0, and the line's hard
        // dead zone and cut images show.
        Run("180");
        Assert.True(thrown == null);
        Assert.Equal(0, P(0).transform.position.y, 2);
        Assert.True(Scene.itemLineManager.deadZoneHard.activeSelf);
        Assert.True(Scene.imageLeftCut.activeSelf && Scene.imageRightCut.activeSelf);
        Assert.False(Scene.imageLeft.activeSelf || Scene.imageRight.activeSelf);

        // After seven more seconds play resumes, and ten seconds later every item on the line sits
        // left of x 1.
        Run("420");
        Assert.Equal(GameDirector.GameState.Game, Director.gameState);
        Assert.Equal(PlayerManager.StatePlayer.Normal, P(0).statePlayer);
        Assert.True(Scene.firstPlane2.activeSelf);
        Run("600");
        Assert.NotEmpty(OnLine());
        Assert.All(OnLine(), item => Assert.True(item.transform.position.x < 1));

        // Crossing 40 seconds starts the second quake, which stuns player 1 and ends with the
        // maelstrom and the PhaseHard difficulty.
        Director.gameTime = 40.5f;
        Run("60");
        Assert.Equal(GameDirector.GameState.Prelude, Director.gameState);
        Assert.Equal(PlayerManager.StatePlayer.Stun, P(1).statePlayer);
        Run("330");
        Assert.Equal(GameDirector.GameState.Game, Director.gameState);
        Assert.True(Scene.spineMaelstorm.activeSelf);
        Assert.Equal(GameDirector.Difficulty.PhaseHard, Director.difficulty);
    }

    /// <summary>
    /// Adds the score and leaves half a second on the clock in the last phase, so 200 frames reach
    /// the game over panel.
    /// </summary>
    static void EndRound(int score)
    {
        Director.difficulty = GameDirector.Difficulty.PhaseHard;
        Director.UpdateScore(score);
        Director.gameTime = 0.5f;
        Run("200");
    }

    [Fact]
    public void GameOver_ShowsAndKeepsTheBestScoreThenAction1Replays()
    {
        // A temporary prefs file shared by both Start calls lets the best score survive a restart.
        string prefs = System.IO.Path.GetTempFileName();
        Start(prefs);
        Tap(0, 1);
        Tap(1, 2);
        Run("40");
        EndRound(250);
        PanelGameover panel = GameManager.instance.menuDirector.panelGameover;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("250 250", panel.points.text + " " + panel.bestPoints.text);
        // players1[0] and players2[1] show the characters chosen with actions 1 and 2.
        Assert.True(panel.players1[0].activeSelf && panel.players2[1].activeSelf);

        // Action 1 on this panel destroys it and brings back the menu for the next round.
        Tap(0, 1);
        Run("150");
        Assert.True(panel == null);
        Assert.True(GameManager.instance.menuDirector.panelMenu.gameObject.activeSelf);
        Tap(0, 1);
        Tap(1, 2);
        Run("40");
        // A lower score of 100 leaves the best at 250.
        EndRound(100);
        Assert.Equal("100 250", GameManager.instance.menuDirector.panelGameover.points.text + " " + GameManager.instance.menuDirector.panelGameover.bestPoints.text);

        // A fresh start on the same file reads 250 back after one frame.
        Start(prefs);
        Run("1");
        Assert.Equal(250, GameManager.instance.bestScore);
    }

    [Fact]
    public void GameOver_Action2Quits()
    {
        Round();
        EndRound(0);
        // Action 2 on the game over panel quits.
        Tap(0, 2);
        Run("150");
        Assert.True(Host.quit);
    }
}
