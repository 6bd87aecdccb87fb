/*
 * Checks the edge cases behind the jobs on a fresh level. These are which touches zoom and where
 * zooming stops for orthographic and perspective cameras, a mouse press at world x 0, a coral
 * between Jami and a baby, and the limits of the shark's sight.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : LevelTest
{
    [Fact]
    public void OnlyTwoFingersZoomWithinTheLimitsAndAPerspectiveCameraUsesItsFieldOfView()
    {
        Camera camera = Camera.main;
        level.Run(1);
        Input.touches.Add(new Touch { position = new Vector2(300, 300), deltaPosition = new Vector2(50, 0) });
        level.Run(1);
        // Three touches are now down; neither one nor three fingers zoom, so the size stays 15.
        Input.touches.AddRange(Enumerable.Repeat(new Touch { position = new Vector2(500, 300) }, 2));
        level.Run(1);
        Input.Release();
        Assert.Equal(15, camera.orthographicSize);

        level.Pinch(-500);
        level.Run(1);
        // 15 + 500 / 10 = 65 is held at the upper limit of 30.
        Assert.Equal(30, camera.orthographicSize);
        level.Pinch(1000);
        level.Run(1);
        // 30 − 1000 / 10 = −70 is held at the lower limit of 14.
        Assert.Equal(14, camera.orthographicSize);

        camera.orthographic = false;
        level.Pinch(-100);
        level.Run(1);
        // A perspective camera changes fieldOfView instead, and pauses and resumes with it.
        Assert.Equal((70f, true), (camera.fieldOfView, Paused));
        level.Pinch(300);
        level.Run(1);
        Assert.Equal((40f, false), (camera.fieldOfView, Paused));
    }

    [Fact]
    public void APressAtWorldXZeroIsIgnored()
    {
        Input.leftMouseButtonHeld = true;
        // This screen point maps to world x 0, so after thirty frames Jami is unturned at her
        // start (2, 2).
        Input.mousePosition = new Vector3(360, 340, 0);
        level.Run(30);
        Assert.Equal(0, level.jami.transform.eulerAngles.z);
        Assert.Equal(new Vector3(2, 2, 0), level.jami.transform.position);
    }

    [Fact]
    public void ACoralBetweenUpsetsTheBabyUntilJamiIsWithinFourUnits()
    {
        SD_Script_FollowTheJellyFish baby = level.greenBaby.GetComponent<SD_Script_FollowTheJellyFish>();
        SD_Script_KeepRecordOfBabies record = level.jami.GetComponent<SD_Script_KeepRecordOfBabies>();
        level.Run(1);
        MoveJami(10, 2);
        level.Run(1);
        MoveJami(23, 7);
        // The baby is six units left of Jami with the coral between them, so it stays upset and
        // does not follow.
        baby.transform.position = new Vector3(17, 7, 0);
        level.Run(1);
        Assert.False(baby.babyIsCalmed);
        Assert.DoesNotContain(level.greenBaby, record.babiesFollowingRightNow);

        // 4.5 units above is still too far, while 2.5 units calms the baby.
        MoveJami(17, 11.5f);
        level.Run(1);
        Assert.False(baby.babyIsCalmed);
        MoveJami(17, 9.5f);
        level.Run(1);
        Assert.True(baby.babyIsCalmed);
        // Following starts the frame after calming.
        level.Run(1);
        Assert.Contains(level.greenBaby, record.babiesFollowingRightNow);
    }

    [Fact]
    public void TheSharkIgnoresAPlayerBeyondRangeOfVisionOrBehindIt()
    {
        MoveJami(80, 9);
        for (int frame = 0; frame < 150; frame++)
        {
            // Once the shark faces 180, Jami sits at x 70 behind it; before that, x 80 lies beyond
            // its range of vision.
            if (level.shark.transform.eulerAngles.y == 180)
                MoveJami(70, 9);
            level.Run(1);
            Assert.Equal(0, level.shark.transform.eulerAngles.z);
            // Neither position tilts the shark or draws it out of x 57 to 67.
            Assert.InRange(level.shark.transform.position.x, 56.9f, 67.1f);
        }
        // These confirm the turn happened, so both cases were tried.
        Assert.Equal(180, level.shark.transform.eulerAngles.y);
        Assert.Equal(70, level.jami.transform.position.x);
    }
}
