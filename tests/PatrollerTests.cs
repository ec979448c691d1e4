/*
 * Checks the two patrol components on bare GameObjects. Time is advanced with Seconds, and the
 * resulting transforms are compared with the expected motion at fixed moments of a period.
 */
using Assets.Scripts.Helpers.Patrol;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PatrollerTests : EngineTest
    {
        [Fact]
        public void PositionalPatrollerGoesOutAndBackOncePerPeriod()
        {
            var platform = new GameObject("Platform");
            platform.transform.position = new Vector3(1f, 2f, 0f);
            var patroller = platform.AddComponent<PositionalPatroller>();
            // An offset of 4 over a period of 2 goes out in the first half and back in the second.
            // So x goes from 1 to 3 at 0.5 s, to 5 at 1 s, and back to 1 at 2 s, while y stays at
            // 2.
            patroller.TargetOffset = new Vector2(4f, 0f);
            patroller.Period = 2f;

            Seconds(0.5f);
            Assert.Equal(3f, platform.transform.position.x, 2);
            Seconds(0.5f);
            Assert.Equal(5f, platform.transform.position.x, 2);
            Seconds(1f);
            Assert.Equal(1f, platform.transform.position.x, 2);
            Assert.Equal(2f, platform.transform.position.y, 3);
        }

        [Fact]
        public void RotationalPatrollerTurnsOnceAPeriodEitherWay()
        {
            var wheel = new GameObject("Wheel").AddComponent<RotationalPatroller>();
            wheel.Period = 4f;
            var inverted = new GameObject("Inverted").AddComponent<RotationalPatroller>();
            inverted.Period = 4f;
            inverted.Inverted = true;

            // After a quarter of a 4-second period, the wheel is at 90 degrees. The inverted one
            // is at 270, which is -90 wrapped into the 0 to 360 range.
            Seconds(1f);
            Assert.Equal(90f, wheel.transform.localEulerAngles.z, 0);
            Assert.Equal(270f, inverted.transform.localEulerAngles.z, 0);
        }
    }
}
