using DorvoTec.Scripting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 5 (in part): the soldiers' walk to their points, which level 4 rests on.
    public class Level4Tests : LevelTest
    {
        [Fact]
        public void Soldier_WalksToAPointOnTheRightThenToOneOnTheLeftAndReportsEachOnArrival()
        {
            var manager = Camera.main.gameObject.AddComponent<HealingTests.Probe>();
            var soldier = HealingTests.Hero("Untagged");
            var none = new GesturesController.GestureEvent[0];
            soldier.SetActive(false);
            var go = soldier.AddComponent<SoliderGoPoint>();
            Set(go, "sceneManager", manager);
            Set(go, "positionsDatas", new[]
            {
                new SoliderGoPoint.PositionToAchieveByAiMovement { positionX = 3, eventNumOnPositionAchieved = 1, gestureEvents = none },
                new SoliderGoPoint.PositionToAchieveByAiMovement { positionX = -2, eventNumOnPositionAchieved = 2, gestureEvents = none, sitOnPosition = true },
            });
            Set(go, "autoStart", true);
            soldier.SetActive(true);
            Run(0.5f);
            Assert.Empty(manager.events);
            // The walk animation carries the soldier while he moves.
            for (int i = 0; i < 40 && manager.events.Count == 0; i++) { soldier.transform.position += Vector3.right * 0.1f; Engine.Step(0.02f); }
            Assert.Equal(new[] { 1 }, manager.events);
            Assert.True(soldier.transform.position.x >= 3f);

            go.GoNextPosition();
            HealingTests.EndTurn(soldier);
            Assert.True(soldier.GetComponent<MovementController>().IsTurnedLeft());
            Run(0.5f);
            Assert.Equal(new[] { 1 }, manager.events);
            for (int i = 0; i < 80 && manager.events.Count == 1; i++) { soldier.transform.position += Vector3.left * 0.1f; Engine.Step(0.02f); }
            Assert.Equal(new[] { 1, 2 }, manager.events);
            Assert.True(soldier.transform.position.x <= -2f);
            Assert.True(soldier.GetComponent<Animator>().GetBool("Sit"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
