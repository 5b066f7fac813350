/*
 * Exercises player movement and the world: new-game buttons, running and jumping, wall and metal
 * rules, dashes, hazards and respawns, springs and orbs, movers and doors, the coloured block
 * swap, zones and teleporters, camera behaviour and the floating-origin world shift. Small helpers
 * place the player (At), sample heights frame by frame (MaxY) and poll a condition with a frame
 * limit (Until); all of them work by calling Run with script lines of the form "frames inputs".
 * Because the world shift moves everything by FloatingOrigin's currentOrigin, tests that run past
 * the pit compare positions as Pos − Origin.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using GU = globalStats.globalUpgradeSet;

/// <summary>Boot and new game, movement, hazards and respawn, springs and orbs, movers,
/// block swap, zones and teleporters, camera and world shift.</summary>
public class MovementAndWorldTests : GameTest
{
    static Movement P => Scenes.Player;
    static Vector3 Pos => P.transform.position;
    static Vector3 CamPos => Scenes.Cam.transform.position;
    /// <summary>The world shift so far: a point placed at p in the scene is now at p + Origin.</summary>
    static Vector3 Origin => FloatingOrigin.Instance.currentOrigin;
    static GameObject Named(string n) => Scenes.Named[n];

    /// <summary>Puts the player at (x, y) and lets it settle (and the camera catch up) for the given frames.</summary>
    static void At(float x, float y, int settle = 60)
    {
        P.transform.position = new Vector3(x, y);
        // A script line holding only a frame count: the player settles with no inputs held.
        Run(settle.ToString());
    }

    /// <summary>Runs frames one at a time with the input held; returns the highest the player got.</summary>
    static float MaxY(int frames, string input = "")
    {
        // Starting at float.MinValue makes the first sample always replace it; the peak is only as
        // fine as one frame.
        float max = float.MinValue;
        for (int i = 0; i < frames; i++) { Run("1 " + input); max = Math.Max(max, Pos.y); }
        return max;
    }

    static void Until(Func<bool> done, string input = "", int max = 300)
    {
        // The condition is checked before each frame, so at most max frames run; the final assert
        // turns a timeout into a failure.
        for (int i = 0; i < max && !done(); i++) Run("1 " + input);
        Assert.True(done());
    }

    // ---- boot, main menu, new game ----

    [Theory]
    [InlineData("NormalButton", 0, "Savedata", "Savedatahard", 0f)]
    [InlineData("HardButton", 1, "Savedatahard", "Savedata", 0f)]
    [InlineData("Course2Button", 0, "Savedata", "Savedatahard", 4333f)]
    public void New_game_button_wipes_its_save_and_starts_at_its_place(string button, int difficulty, string wiped, string kept, float startX)
    {
        // Fills the wiped folder, its backup and the other difficulty's folder with a stub save,
        // so the test can check which ones the button deletes.
        foreach (string f in new[] { wiped, wiped + "backup", kept })
        {
            Directory.CreateDirectory(Path.Combine(Data, f));
            File.WriteAllText(Path.Combine(Data, f, "playerdata.txt"), "{}");
        }
        NewGame(button);
        Assert.Equal(difficulty, globalStats.difficultyLevel);
        // The start override must be back to NORMAL after it has been used.
        Assert.Equal(Movement.placesToStart.NORMAL, globalStats.placesToStartOverride);
        Assert.False(File.Exists(Path.Combine(Data, wiped, "playerdata.txt")));
        Assert.False(File.Exists(Path.Combine(Data, wiped + "backup", "playerdata.txt")));
        Assert.True(File.Exists(Path.Combine(Data, kept, "playerdata.txt")));
        Assert.Equal(startX, P.respawnPoint.x);
        Assert.Equal(startX, Pos.x, 1f);
        // Only the course 2 start (x = 4333) begins with wall jumps unlocked.
        Assert.Equal(startX > 0, P.wallJumpUnlocked);
    }

    // ---- movement ----

    [Fact]
    public void Player_runs_jumps_air_jumps_and_lands()
    {
        NewGame();
        P.doubleJumpUnlocked = true; P.maxAirJumps = 1;
        // 30 frames right must carry the player past x = 200 and leave them on the ground.
        Run("30 Move=1,0");
        Assert.True(Pos.x > 200 && P.onGround);
        Assert.True(MaxY(20, "Jump") > 200);
        // One frame without Jump releases the button, so the next press counts as a fresh (air)
        // jump.
        Run("1");
        // Holding Jump again uses the air jump and climbs higher than 350.
        Assert.True(MaxY(30, "Jump") > 350);
        Assert.Equal(0, P.airJumpsLeft);
        Run("60");
        Assert.True(P.onGround);
        Assert.Equal(Scenes.GroundY + 38, Pos.y, 0.5f);
        // Landing gives back the one air jump, and the standing height is 38 above the ground.
        Assert.Equal(1, P.airJumpsLeft);
    }

    [Theory]
    [InlineData(70f, true)]
    [InlineData(170f, false)]
    public void Jump_pressed_shortly_before_landing_is_buffered(float pressHeight, bool jumpsAgain)
    {
        NewGame();
        Run("3 Jump");
        // Jumps, then waits until the player is falling and below the press height before holding
        // Jump.
        Until(() => P.Velocity.y < 0 && Pos.y < pressHeight);
        // A press at 70 px is buffered and jumps again on landing; at 170 px it comes too soon and
        // no second jump follows.
        Assert.Equal(jumpsAgain, MaxY(40, "Jump") > 200);
    }

    [Theory]
    [InlineData(10025f, true)]
    [InlineData(10075f, false)]
    public void Jump_just_after_walking_off_a_ledge_still_counts(float pressX, bool jumps)
    {
        NewGame();
        At(9900, 38);
        // Walks until the x, measured from before any world shift, passes the press point beyond
        // the ledge.
        Until(() => Pos.x - Origin.x >= pressX, "Move=1,0");
        Run("4 Move=1,0 Jump");
        // 10025 is still inside the grace time after leaving the ledge and jumps; 10075 is past
        // it.
        Assert.Equal(jumps, P.Velocity.y > 0);
    }

    [Fact]
    public void Releasing_jump_early_cuts_the_jump_short()
    {
        NewGame();
        float full = MaxY(60, "Jump");
        Run("30");
        // The cut jump holds Jump for only 3 frames and then lets go, taking the highest point
        // over both parts.
        float cut = MaxY(3, "Jump");
        cut = Math.Max(cut, MaxY(60));
        // A full jump must clear 240 and the cut one must peak at least 50 lower.
        Assert.True(full > 240 && cut < full - 50, $"full {full} cut {cut}");
    }

    [Fact]
    public void Wall_slide_is_slow_and_wall_jumps_are_spent_on_moss_and_refilled_by_metal()
    {
        NewGame();
        P.wallJumpUnlocked = true;
        // At −640 the player jumps and holds left until they grab the wall to the west.
        At(-640, 38);
        Run("20 Move=-1,0 Jump");
        Until(() => P.OnWall, "Move=-1,0");
        Run("25 Move=-1,0");
        // After 25 frames on the wall, the fall must stay slower than −600.
        Assert.True(P.OnWall && P.Velocity.y > -600, "slides at " + P.Velocity.y);
        Run("3 Move=-1,0 Jump");
        // A wall jump off the metal wall spends one charge and pushes the player east.
        Assert.Equal(2, P.wallJumpsLeft);
        Assert.True(P.Velocity.x > 0 && Pos.x > -630);
        Until(() => P.OnWall, "Move=-1,0");
        // Grabbing the metal wall again refills wall jumps to the maximum.
        Assert.Equal(P.maxWallJumps, P.wallJumpsLeft);
        // A moss wall is built at x = −300 for the rest of the test.
        GameObject moss = Scenes.Obj("MossWall", Scenes.Zone1.transform, -300, 500, "Moss", "Ground");
        moss.AddComponent<BoxCollider2D>().size = new Vector2(60, 1000);
        At(-240, 38, 10);
        Run("8 Move=-1,0 Jump");
        // With no wall jumps left, holding onto moss drops the count to −1 and keeps the player
        // still (y within 2) instead of sliding.
        P.wallJumpsLeft = 0;
        Until(() => P.OnWall, "Move=-1,0");
        float x = Pos.x, y = Pos.y;
        Run("10 Move=-1,0");
        Assert.Equal(-1, P.wallJumpsLeft);
        Assert.Equal(y, Pos.y, 2f);
        // With none left, the jump does not move the player off the moss.
        Run("3 Move=-1,0 Jump");
        Assert.Equal(x, Pos.x, 1f);
        Until(() => P.onGround && Pos.y < 40, "Move=-1,0");
        Run("2");
        // Landing on the ground refills wall jumps to the maximum.
        Assert.Equal(P.maxWallJumps, P.wallJumpsLeft);
    }

    [Fact]
    public void Landing_from_a_wall_slide_leaves_no_wall_jump_for_a_second_press_after_a_jump()
    {
        NewGame();
        P.wallJumpUnlocked = P.doubleJumpUnlocked = true; P.maxAirJumps = 1;
        At(-640, 38);
        Run("20 Move=-1,0 Jump");
        Until(() => P.OnWall, "Move=-1,0");
        // After sliding down to the ground, the player walks 30 frames east, about 500 px from the
        // wall.
        Until(() => P.onGround, "Move=-1,0");
        Run("30 Move=1,0");
        Run("10");
        // Jump, release, jump again, then 3 frames: the second press uses the air jump, so x speed
        // stays 0.
        foreach (string line in new[] { "1 Jump", "1", "1 Jump", "3" }) Run(line);
        Assert.Equal(0, P.Velocity.x);   // not a wall jump, 500 px from the wall
    }

    [Theory]
    [InlineData(0f, 200f, true)]
    [InlineData(-1000f, 600f, false)]
    public void Only_metal_ground_refills_jumps_dashes_and_wall_jumps(float x, float y, bool refills)
    {
        NewGame();
        P.maxAirJumps = 1; P.maxAirDashes = 1;
        At(x, y, 5);
        P.airJumpsLeft = 0; P.airDashesLeft = 0; P.wallJumpsLeft = 1;
        // Checks for a y at least 30 below the start, so the player must have actually fallen and
        // landed.
        Until(() => P.onGround && Pos.y < y - 30);
        Run("5");
        Assert.Equal(refills ? 1 : 0, P.airJumpsLeft);
        Assert.Equal(refills ? 1 : 0, P.airDashesLeft);
        Assert.Equal(refills ? P.maxWallJumps : 1, P.wallJumpsLeft);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Dash_spends_a_charge_and_goes_up_only_with_omni_dash(bool omni)
    {
        NewGame();
        P.dashUnlocked = true; P.maxAirDashes = 1; P.omniDashUnlocked = omni;
        Run("12 Jump");
        Vector3 from = Pos;
        // Dashes while holding up: with omni dash the player goes up more than 150, otherwise
        // sideways more than 150.
        Run("12 Move=0,1 Dash");
        Assert.Equal(0, P.airDashesLeft);
        Assert.Equal(omni, Pos.y - from.y > 150);
        Assert.Equal(!omni, Pos.x - from.x > 150);
        // Releasing Dash for a frame lets the next hold ask for a new dash, which finds no charge
        // left.
        Run("1");
        Vector3 before = Pos;
        Run("6 Dash");
        Assert.False(P.dashActive);
        // With no charge the player must not dash and must move less than 50 px.
        Assert.True(Math.Abs(Pos.x - before.x) < 50);
        Until(() => P.onGround);
        Run("3");
        Assert.Equal(1, P.airDashesLeft);
    }

    [Fact]
    public void Running_into_a_low_step_lifts_the_player_without_a_jump()
    {
        NewGame();
        // A step 20 tall (centred at y = 10) at x = 300; walking into it must leave the player
        // standing at 20 + 38 within 40 frames.
        GameObject step = Scenes.Obj("Step", Scenes.Zone1.transform, 300, 10, "Ground", "Ground");
        step.AddComponent<BoxCollider2D>().size = new Vector2(200, 20);
        Until(() => P.onGround && Math.Abs(Pos.y - (20 + 38)) < 0.5f, "Move=1,0", 40);
    }

    // ---- hazards, checkpoints, respawn, quick reset, long falls ----

    [Fact]
    public void Spikes_kill_and_the_player_respawns_at_the_checkpoint()
    {
        NewGame();
        At(6700, 38);
        // Walking right from 6700 runs into the spikes; the death freeze is the mode checked.
        Until(() => P.cutsceneMode == Movement.cutsceneModes.deathFreeze, "Move=1,0");
        Run("45");
        // 45 frames later the freeze is over and the player stands at the checkpoint.
        Assert.Equal(Movement.cutsceneModes.none, P.cutsceneMode);
        Assert.Equal(Named("Checkpoint").transform.position.x, Pos.x, 1f);
        Assert.True(P.onGround);
    }

    [Fact]
    public void Quick_reset_during_the_death_freeze_respawns_only_once()
    {
        NewGame();
        At(6700, 38);
        Until(() => P.cutsceneMode == Movement.cutsceneModes.deathFreeze, "Move=1,0");
        // Quick reset during the freeze moves the player to the checkpoint at x = 6800 at once.
        Run("1 QuickReset");
        Assert.Equal(6800, Pos.x, 1f);
        // If a second respawn still fired after the freeze, walking left would be undone; reaching
        // x < 6600 shows that it did not.
        Run("50 Move=-1,0");
        Assert.True(Pos.x < 6600, "pulled back to " + Pos.x);
    }

    [Fact]
    public void Respawn_restores_the_block_colour_the_checkpoint_says()
    {
        NewGame();
        P.blockSwapUnlocked = true;
        // This checkpoint is set to bring the player back with the orange blocks active.
        Named("Checkpoint").GetComponent<checkpointScript>().PlayerRespawnsWithBlueBlocksActive = false;
        At(6700, 38);
        Assert.True(Singleton<colouredBlockSwapper>.Instance.isBlueActive);
        Until(() => P.cutsceneMode == Movement.cutsceneModes.deathFreeze, "Move=1,0");
        Run("45");
        Assert.False(Singleton<colouredBlockSwapper>.Instance.isBlueActive);
        // The swap is applied to the colliders: orange solid and blue passable.
        Assert.True(Named("OrangeBlocks").GetComponent<TilemapCollider2D>().enabled);
        Assert.False(Named("BlueBlocks").GetComponent<TilemapCollider2D>().enabled);
    }

    [Fact]
    public void Quick_reset_uses_the_course_reset_point_once_and_deaths_only_with_checkpoints_off()
    {
        NewGame();
        // The course's own reset point, under the parent of its start gate.
        Vector3 reset = Named("Course1 StartGate").transform.parent.Find("ResetPoint").position;
        Run("50 Move=1,0");
        // Inside the course, the first quick reset goes to the course reset point.
        Run("1 QuickReset");
        Assert.Equal(reset.x, Pos.x, 1f);
        Run("1");
        // A second quick reset, after one frame, goes to the respawn point instead.
        Run("1 QuickReset");
        Assert.Equal(P.respawnPoint.x, Pos.x, 1f);
        Run("50 Move=1,0");
        // A death with checkpoints on still respawns at the respawn point.
        P.onDeath();
        Run("45");
        Assert.Equal(P.respawnPoint.x, Pos.x, 1f);
        Run("50 Move=1,0");
        // ToggleCheckpointUse returns the new state, false here; after that a death goes to the
        // course reset point.
        Assert.False(P.ToggleCheckpointUse());
        P.onDeath();
        Run("45");
        Assert.Equal(reset.x, Pos.x, 1f);
    }

    [Fact]
    public void Falling_down_the_pit_zooms_out_locks_input_and_lands_in_zone_2()
    {
        NewGame();
        At(9900, 38);
        // Walks off the pit edge until the long fall starts.
        Until(() => P.cutsceneMode == Movement.cutsceneModes.longfall, "Move=1,0");
        float x = Pos.x, fastest = 0;
        for (int i = 0; i < 70 && !P.onGround; i++)
        {
            Run("1 Move=-1,0");
            fastest = Math.Min(fastest, P.Velocity.y);
            // Input is locked for the fall: holding left never changes x.
            Assert.Equal(x, Pos.x);
        }
        // The fall speed tops out at −1.5 × maxDownwardsSpeed × 10.
        Assert.Equal(-1.5f * P.maxDownwardsSpeed * 10, fastest, 1f);
        Until(() => P.onGround);
        // Landing puts the player at the zone 2 standing height, moved by the world shift.
        Assert.Equal(Scenes.Zone2GroundY + 38 + Origin.y, Pos.y, 0.5f);
        Assert.Equal(Movement.cutsceneModes.none, P.cutsceneMode);
        Assert.Equal(2, Singleton<ZoneLoader>.Instance.activeZone);
        Assert.True(Scenes.Zone2.activeSelf && !Scenes.Zone1.activeSelf);
        // The camera ends at size 900, zoomed out from its normal 600.
        Assert.Equal(900f, Scenes.Cam.camSize);
    }

    [Fact]
    public void World_shift_keeps_the_camera_and_respawns_at_the_checkpoint()
    {
        NewGame();
        At(6700, 38);
        // Walking past x = 6700 first makes the checkpoint the respawn point.
        Run("10 Move=1,0");
        At(9900, 38);
        Vector3 camOffset = default, bgOffset = default;
        Transform bg = GameObject.Find("FarBackground").transform;
        // The offsets are recorded before each step, so the last record is from the frame just
        // before the shift.
        for (int i = 0; i < 60 && FloatingOrigin.Instance.currentOrigin == Vector3.zero; i++) { camOffset = CamPos - Pos; bgOffset = bg.position - CamPos; Run("1 Move=1,0"); }
        Vector3 origin = FloatingOrigin.Instance.currentOrigin;
        // The shift moves the world at least 10000 to the left and brings the player back near (0,
        // 0).
        Assert.True(origin.x <= -10000 && ((Vector2)Pos).magnitude < 50);
        Assert.Equal(origin, Scenes.Zone1.transform.position);
        // The camera and the far background keep their offsets through the shift, within 10 px.
        Assert.True(Vector3.Distance(camOffset, CamPos - Pos) < 10, "camera jumped by the shift");
        Assert.True(Vector2.Distance(bgOffset, bg.position - CamPos) < 10, "background jumped by the shift");
        Vector3 checkpoint = Named("Checkpoint").transform.position;
        // The checkpoint moved with the world, from 6800 to 6800 + origin.x.
        Assert.Equal(6800 + origin.x, checkpoint.x, 1f);
        for (int death = 0; death < 2; death++)
        {
            // The first respawn comes from a quick reset and the second from a spike death; both
            // must land on the shifted checkpoint.
            if (death == 0) Run("1 QuickReset");
            else Until(() => P.cutsceneMode == Movement.cutsceneModes.deathFreeze, "Move=1,0");
            Run("45");
            Assert.Equal(checkpoint.x, Pos.x, 1f);
            Assert.True(P.onGround);
        }
        // Respawning must not shift the world again.
        Assert.Equal(origin, FloatingOrigin.Instance.currentOrigin);
    }

    // ---- springs and refresh orbs ----

    [Fact]
    public void Spring_launches_the_player_high_without_a_jump()
    {
        NewGame();
        At(7050, 38);
        // Walking right from 7050 onto the spring must lift the player above 450 without pressing
        // Jump.
        Assert.True(MaxY(60, "Move=1,0") > 450);
        Assert.True(Pos.x > Named("Spring").transform.position.x);
    }

    [Fact]
    public void Angled_spring_pushes_along_its_direction_and_locks_input()
    {
        NewGame();
        // Tilting the spring by −45° makes it push up and to the right.
        Named("Spring").transform.rotation = Quaternion.Euler(0, 0, -45);
        At(7050, 38);
        Until(() => P.cutsceneMode == Movement.cutsceneModes.spring, "Move=1,0");
        Vector3 from = Pos;
        // Input stays locked in spring mode: holding left for 12 frames still carries the player
        // up and to the right.
        Run("12 Move=-1,0");
        Assert.Equal(Movement.cutsceneModes.spring, P.cutsceneMode);
        Assert.True(Pos.x > from.x + 50 && Pos.y > from.y + 50, $"from {from} to {Pos}");
        Run("20 Move=-1,0");
        // The lock has ended 20 frames later.
        Assert.Equal(Movement.cutsceneModes.none, P.cutsceneMode);
    }

    [Fact]
    public void Refresh_orb_refills_an_air_jump_then_regrows()
    {
        NewGame();
        // The orb only exists with the unlockJiggleDrops upgrade set.
        globalStats.globalUpgradeDict[GU.unlockJiggleDrops] = 1;
        P.doubleJumpUnlocked = true; P.maxAirJumps = 1;
        Transform orb = Named("RefreshOrb").transform;
        At(orb.position.x, 38);
        Assert.True(orb.Find("Orb").gameObject.activeSelf);
        // Jump, release, then press again to spend the air jump in the air.
        Run("12 Jump");
        Run("1");
        Run("4 Jump");
        Assert.Equal(0, P.airJumpsLeft);
        // Holding Jump until the orb is touched gives back the air jump and hides the orb behind
        // its ghost.
        Until(() => P.airJumpsLeft == 1, "Jump", 30);
        Assert.False(orb.Find("Orb").gameObject.activeSelf);
        Assert.True(orb.Find("OrbGhost").gameObject.activeSelf);
        // The orb grows back within 150 frames.
        Run("150");
        Assert.True(orb.Find("Orb").gameObject.activeSelf);
    }

    // ---- moving platforms, zip movers, doors ----

    [Fact]
    public void Moving_platform_carries_the_player_to_its_next_waypoint()
    {
        NewGame();
        // Dropped onto the platform at x = 7500 and left for 150 frames, the player rides it to x
        // = 7900 and stands on it.
        At(7500, 400, 150);
        Assert.Equal(7900, Scenes.MovingPlatform.transform.position.x, 1f);
        Assert.Equal(7900, Pos.x, 5f);
        Assert.True(P.onGround && Pos.y > 290);
        Run("60");   // on its way back when the zone goes off and on again
        // Switching to zone 2 and back while the platform returns must not stop it: it still
        // arrives at 7500.
        Singleton<ZoneLoader>.Instance.LoadZone(2);
        Run("5");
        Singleton<ZoneLoader>.Instance.LoadZone(1);
        Run("60");
        Assert.Equal(7500, Scenes.MovingPlatform.transform.position.x, 1f);
    }

    [Fact]
    public void Zip_mover_stays_until_unlocked_then_zips_up_and_back()
    {
        NewGame();
        Transform zip = Named("ZipMover").transform;
        At(zip.position.x, 500);
        // While locked the zip mover stays at its rest height of 400, even with the player on it.
        Assert.Equal(400, zip.position.y);
        globalStats.globalUpgradeDict[GU.zipMoversUnlocked] = 1;
        Run("10 Jump");
        // Once unlocked, standing on it sends it up past 799 with the player carried above 840,
        // and it then returns below 401.
        Until(() => zip.position.y > 799);
        Assert.True(Pos.y > 840);
        Until(() => zip.position.y < 401);
    }

    [Fact]
    public void Door_opens_when_its_box_is_bought()
    {
        NewGame();
        globalStats.currencyLookup[globalStats.Currencies.Cash] = 100;
        // Tries to get past the shut door from the moss ledge, first by walking and then by
        // jumping; each try starts from the same place.
        foreach (string line in new[] { "60 Move=-1,0", "30 Move=-1,0 Jump" })
        {
            At(-900, 558, 10);   // on the moss ledge, beside the shut door
            Run(line);
            Run("60");
            Assert.True(Pos.x > -1280, line + " got behind the shut door");
        }
        At(-1150, 38, 10);
        // Jumping into the box at −1150 buys it for 25 of the 100 cash.
        Run("20 Jump");
        Run("60");
        Assert.Equal(75, globalStats.currencyLookup[globalStats.Currencies.Cash]);
        // Buying the box raises the door to y = 1000, so walking left now gets past −1400.
        Assert.Equal(1000, Scenes.Door.transform.position.y, 1f);
        Run("60 Move=-1,0");
        Assert.True(Pos.x < -1400);
    }

    // ---- coloured block swap ----

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Dash_swaps_the_solid_blocks_when_unlocked_and_a_course_start_restores_blue(bool unlocked)
    {
        NewGame();
        P.dashUnlocked = true; P.maxAirDashes = 1; P.blockSwapUnlocked = unlocked;
        var orange = Named("OrangeBlocks").GetComponent<TilemapCollider2D>();
        var blue = Named("BlueBlocks").GetComponent<TilemapCollider2D>();
        Assert.True(blue.enabled && !orange.enabled);
        // Dashing swaps which colour is solid only if block swap is unlocked.
        Run("12 Dash");
        Assert.Equal(unlocked, orange.enabled);
        Assert.Equal(!unlocked, blue.enabled);
        // Walking into course 1 sets a course reset point and makes blue solid again.
        Run("40 Move=1,0");
        Assert.NotEqual(Vector2.zero, P.courseResetPoint);
        Assert.True(blue.enabled && !orange.enabled);
    }

    // ---- zones, teleporters, zone 2 to 1 path ----

    [Fact]
    public void Teleporter_takes_the_player_to_a_visited_linked_teleporter()
    {
        ToTeleporter2();
        Vector3 camOffset = CamPos - Pos;
        // Pressing up on teleporter 2 goes to teleporter 1, landing on the zone 1 ground and
        // switching zones.
        Run("2 Move=0,1");
        Assert.Equal(Scenes.Teleporter1.transform.position.x, Pos.x, 100f);
        Assert.Equal(38 + Origin.y, Pos.y, 1f);
        Assert.True(Scenes.Zone1.activeSelf && !Scenes.Zone2.activeSelf);
        // The camera keeps its offset from the player, within 30 px.
        Assert.True(Vector3.Distance(camOffset, CamPos - Pos) < 30);
    }

    [Fact]
    public void Teleport_failsafe_puts_the_player_on_the_teleporter_and_snaps_the_camera()
    {
        NewGame();
        TeleporterScript tp = Scenes.Teleporter1;
        // Running the failsafe coroutine by hand must put the player on the teleporter and snap
        // the camera within 100 px in 5 frames.
        tp.StartCoroutine(tp.TeleGlitchFailsafe(P));
        Run("5");
        Assert.Equal(tp.transform.position.x, Pos.x, 1f);
        Assert.True(Math.Abs(CamPos.x - Pos.x) < 100, "camera still at " + CamPos);
    }

    [Fact]
    public void Buying_omni_dash_grows_the_zone_2_to_1_path_open()
    {
        globalStats.baseGameSpeed = 4;
        NewGame();
        // 2000 green power buys the omni dash box below.
        globalStats.currencyLookup[globalStats.Currencies.GreenPower] = 2000;
        Transform path = GameObject.Find("Zone2to1Path").transform;
        At(Scenes.Boxes["Omni dash box"].transform.position.x, 38, 10);
        Run("3 Jump");
        Run("10");
        // The purchase sets the path flag at once; the path's growth then plays out over the next
        // 150 frames.
        Assert.True(Singleton<globalStats>.Instance.Zone2toZone1PathOpen);
        Run("150");
        Assert.False(path.Find("PathClosed").gameObject.activeSelf);
        Assert.True(path.Find("PathOpen").gameObject.activeSelf);
        foreach (string t in new[] { "Trunk0", "Trunk1" })
        {
            Assert.True(path.Find(t).gameObject.activeSelf, t);
            // Both trunks end visible at full height (scale y = 1).
            Assert.Equal(1f, path.Find(t).localScale.y);
        }
        // The path back: down the pit, the lift from zone 2 up to its zone changer, west through the path and over the pit.
        Until(() => Scenes.Zone2.activeSelf && P.onGround, "Move=1,0");
        Transform lift = Named("PathLift").transform;
        // Waits for the lift to come down to the zone 2 ground, then rides it east past x = 11150.
        Until(() => lift.position.y - Origin.y < Scenes.Zone2GroundY + 20);
        Until(() => Pos.x - Origin.x > 11150, "Move=1,0");
        Until(() => Singleton<ZoneLoader>.Instance.activeZone == 1 && P.onGround);
        // Walks west along the path and jumps over the pit to land back on zone 1 ground.
        Until(() => Pos.x - Origin.x < 10480, "Move=-1,0");
        Run("8 Move=-1,0 Jump");
        Until(() => P.onGround, "Move=-1,0");
        Assert.True(Pos.x - Origin.x < 10000 && Scenes.Zone1.activeSelf);
        Assert.Equal(38, Pos.y - Origin.y, 1f);
        Run("1 QuickReset");   // respawns in zone 1, at the checkpoint where the path came up
        Until(() => P.onGround);
        // The quick reset respawns at the checkpoint where the path came up, at x = 11185.
        Assert.Equal(11185, Pos.x - Origin.x, 10f);
    }

    /// <summary>Stands the player in zone 2 at its teleporter, both teleporters visited (down from the first does
    /// nothing before the second is visited).</summary>
    void ToTeleporter2()
    {
        NewGame();
        // Teleporters need the unlockTeleporters upgrade.
        globalStats.globalUpgradeDict[GU.unlockTeleporters] = 1;
        At(Scenes.Teleporter1.transform.position.x, 38, 10);
        // Down on teleporter 1 does nothing yet, because teleporter 2 has not been visited: the
        // zone stays 1.
        Run("3 Move=0,-1");
        Assert.Equal(1, Singleton<ZoneLoader>.Instance.activeZone);
        // Dropping the player at (10200, −2300) lands them in zone 2.
        At(10200, -2300);
        Assert.Equal(2, Singleton<ZoneLoader>.Instance.activeZone);
        // Walks west until teleporter 2 is recorded as visited.
        Until(() => Singleton<globalStats>.Instance.visitedTeleporters.Contains(2), "Move=-1,0");
        Run("10");
    }

    [Fact]
    public void After_a_teleport_or_the_lift_a_respawn_or_continue_stands_in_the_active_zone()
    {
        ToTeleporter2();
        // "0,1" teleports up to zone 1 and "0,−1" back down to zone 2; after each, a quick reset
        // must leave the player standing in the zone they arrived in.
        foreach (string stick in new[] { "0,1", "0,-1" })
        {
            Run("2 Move=" + stick);
            Run("30");
            Run("1 QuickReset");
            Run("60");
            Assert.True(P.onGround && Scenes.Zone1.activeSelf == (stick == "0,1"), "after teleport " + stick + " at " + Pos);
            Run("10");
        }
        // Rides the lift route into zone 1; a death there must respawn in zone 1 as well.
        Until(() => Pos.x - Origin.x > 11150, "Move=1,0");
        Until(() => Singleton<ZoneLoader>.Instance.activeZone == 1 && P.onGround);
        P.onDeath();
        Run("60");
        Assert.True(P.onGround && Scenes.Zone1.activeSelf, "after the lift at " + Pos);
        Saveloader.Instance.manualSave();
        // A save made here and continued in a fresh program must start with the player standing:
        // the first field of the last status line ends with "ground".
        Assert.EndsWith("ground", NewRun("20", "click MenuCanvas changeScene", "100")[^1].Split(" | ")[0]);
    }

    [Fact]
    public void A_round_trip_between_teleporters_teleports_once_a_use()
    {
        ToTeleporter2();
        for (int i = 0; i < 4; i++)
        {
            // Even uses go up to teleporter 1 and odd uses go down to teleporter 2, two round
            // trips in all.
            TeleporterScript to = i % 2 == 0 ? Scenes.Teleporter1 : Scenes.Teleporter2;
            Run("2 Move=0," + (i % 2 == 0 ? "1" : "-1"));
            Run("30");
            Assert.True(P.onGround && to.gameObject.activeInHierarchy, "use " + i + " at " + Pos);
            // Each use must land on the target teleporter within 100 px, not bounce back.
            Assert.Equal(to.transform.position.x, Pos.x, 100f);
        }
    }

    // ---- camera ----

    [Fact]
    public void Camera_follows_ahead_of_the_player_and_frames_above_them()
    {
        NewGame();
        Run("40 Move=1,0");
        // While the player runs, the camera leads ahead of them.
        Assert.True(CamPos.x > Pos.x);
        Run("90");
        // After 90 still frames it centres on x, holds its vertical offset and keeps size 600.
        Assert.Equal(Pos.x, CamPos.x, 1f);
        Assert.Equal(Pos.y + Scenes.Cam.defaultoffset.y, CamPos.y, 1f);
        Assert.Equal(600f, Camera.main.orthographicSize, 1f);
    }

    [Fact]
    public void Cam_zone_frames_its_area_and_hands_back_to_the_player_on_exit()
    {
        NewGame();
        GameObject zone = Named("CamZone VMAN");
        At(zone.transform.position.x, 38);
        Assert.False(Scenes.Cam.isAutoMode);
        // Inside the zone the camera leaves auto mode and centres 100 above the zone.
        Assert.True(Vector2.Distance(CamPos, zone.transform.position + new Vector3(0, 100)) < 10);
        At(0, 38, 10);
        Assert.True(Scenes.Cam.isAutoMode);
        // Once the player leaves, auto mode and the player as target come back.
        Assert.Same(P.gameObject, Scenes.Cam.target);
    }

    [Fact]
    public void Dash_shakes_the_camera_and_the_shake_dies_down()
    {
        NewGame();
        P.dashUnlocked = true; P.maxAirDashes = 1;
        Run("60");
        float rest = CamPos.y, most = 0;
        // Holding Dash for 20 frames, one dash fires and the camera's largest offset from rest is
        // recorded.
        for (int i = 0; i < 20; i++) { Run("1 Dash"); most = Math.Max(most, Math.Abs(CamPos.y - rest)); }
        Assert.InRange(most, 2, 4); // the dash's shake reaches 1.9² px; the player's y stays put
        // The shake must be fully gone after 20 more frames: y exactly back at rest.
        for (int i = 0; i < 30; i++) { Run("1"); if (i >= 20) Assert.Equal(rest, CamPos.y); }
    }

    [Fact]
    public void Parallax_layers_move_by_their_factors_of_the_camera()
    {
        NewGame();
        Run("60 Move=1,0");
        Assert.True(CamPos.x > 300);
        // Horizontal factors are 0.5 for the parallax layer and 0.9 for the far background, which
        // also uses 0.9 vertically.
        Assert.Equal(CamPos.x * 0.5f, GameObject.Find("Parallax").transform.position.x, 1f);
        Assert.Equal(CamPos.x * 0.9f, GameObject.Find("FarBackground").transform.position.x, 1f);
        Assert.Equal(CamPos.y * 0.9f, GameObject.Find("FarBackground").transform.position.y, 1f);
        Transform layer = GameObject.Find("Parallax").transform;
        // A z set on the layer must stay after a frame, so only x and y are driven.
        layer.position += new Vector3(0, 0, 5);   // a layer behind its parent
        Run("1");
        Assert.Equal(5, layer.position.z);
    }

    [Fact]
    public void Aspect_ratio_handler_letterboxes_or_pillarboxes_to_16_by_9()
    {
        NewGame();
        try
        {
            // 1920×1200 (16:10) needs a height of 1080, so 1080/1200 = 0.9 with bars of 0.05;
            // 2560×1080 needs a width of 1920, so 0.75 with side bars of 0.125; 1920×1080 fills
            // the screen.
            foreach (var (w, h, rect) in new[] { (1920, 1200, new Rect(0, 0.05f, 1, 0.9f)), (2560, 1080, new Rect(0.125f, 0, 0.75f, 1)), (1920, 1080, new Rect(0, 0, 1, 1)) })
            {
                Screen.SetResolution(w, h, true);
                Run("1");
                Rect r = Camera.main.rect;
                Assert.True(Math.Abs(r.x - rect.x) + Math.Abs(r.y - rect.y) + Math.Abs(r.width - rect.width) + Math.Abs(r.height - rect.height) < 0.01f, $"{w}x{h}: {r.x} {r.y} {r.width} {r.height}");
            }
        }
        finally { Screen.SetResolution(1920, 1080, true); }
    }
}
